// Stand-in for the trading core's display helpers (TCoreAPI), which no registry serves here.
using System.Globalization;

namespace TCoreAPI
{
    public static class Util
    {
        /// <summary>
        /// Display text of a price held as a long times 10^10, trailing zeros dropped: 855000000000
        /// gives "85.5". The host's two formatting options are taken and not used here.
        /// </summary>
        public static string ConvertToDisplay2(string symbol, long price, bool flag = true, int option = 0)
        {
            return (price / 10000000000m).ToString("0.##########", CultureInfo.InvariantCulture);
        }
    }
}
