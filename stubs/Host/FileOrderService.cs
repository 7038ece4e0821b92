// Stand-in for the host's order service and the trading server behind it: the fills come from a text
// file, and lines appended to it while the program runs come as live fills.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Order;
using TCoreAPI;

namespace HostStubs
{
    /// <summary>
    /// Reads a file of fills: a header line naming the columns (ReportID, OrderID, BrokerID, Account,
    /// Exchange, Security, Symbol, ProductName, Side, BuySell, MatchQty, MatchPrice, TransactDate,
    /// TransactTime, PositionEffect), then one fill a line, comma-separated. A file that gets shorter
    /// is a new day: its fills come again as live fills.
    /// </summary>
    public class FileOrderService : IOrderServiceFactory, IOrderService
    {
        private const decimal PriceRate = 10000000000m;
        private const int PollMilliseconds = 500;

        private readonly string _path;
        private readonly Dispatcher _dispatcher;
        private readonly List<FilledReport> _fills = new List<FilledReport>();
        private readonly Timer _timer;
        private int _linesRead;

        /// <summary>
        /// Must be created on the UI thread: query results are handed on through its dispatcher.
        /// </summary>
        public FileOrderService(string path)
        {
            _path = path;
            _dispatcher = Dispatcher.CurrentDispatcher;
            string[] lines = ReadLines();
            _fills.AddRange(ParseFills(lines, 1));
            _linesRead = lines.Length;
            _timer = new Timer(Poll, null, PollMilliseconds, Timeout.Infinite);
        }

        public event Action<FilledReport, string, bool> OnFilledReport;
        public event Action OnReportReset;
        public event Action OnAccountUpdate;

        public IOrderService FetchOrderService()
        {
            return this;
        }

        /// <summary>
        /// Hands the callback every stored fill, on the UI thread.
        /// </summary>
        public void QueryFilledReport(string condition1, SymbolType symbolType, string condition2, string condition3, string requestId, Action<List<FilledReport>> callback)
        {
            List<FilledReport> fills;
            lock (_fills)
                fills = new List<FilledReport>(_fills);
            _dispatcher.BeginInvoke(new Action(() => callback(fills)));
        }

        /// <summary>
        /// The distinct broker and account pairs of the fills.
        /// </summary>
        public List<TradingAccount> GetTradingAccount()
        {
            lock (_fills)
            {
                return _fills.Select(f => new { f.BrokerID, f.Account }).Distinct()
                    .Select(a => new TradingAccount { BrokerId = a.BrokerID, AccountId = a.Account }).ToList();
            }
        }

        private void Poll(object state)
        {
            try
            {
                string[] lines = ReadLines();
                if (lines.Length < _linesRead)
                {
                    lock (_fills)
                        _fills.Clear();
                    _linesRead = 1;
                    OnReportReset?.Invoke();
                }

                List<FilledReport> fresh = ParseFills(lines, Math.Max(_linesRead, 1));
                _linesRead = lines.Length;
                if (fresh.Count > 0)
                {
                    int accounts = GetTradingAccount().Count;
                    lock (_fills)
                        _fills.AddRange(fresh);
                    if (GetTradingAccount().Count > accounts)
                        OnAccountUpdate?.Invoke();
                    for (int i = 0; i < fresh.Count; i++)
                        OnFilledReport?.Invoke(fresh[i], string.Empty, i == fresh.Count - 1);
                }
            }
            catch (IOException e)
            {
                Console.Error.WriteLine("Fills file: " + e.Message);
            }
            finally
            {
                _timer.Change(PollMilliseconds, Timeout.Infinite);
            }
        }

        private string[] ReadLines()
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
            return lines.ToArray();
        }

        /// <summary>
        /// The fills on the lines from index first on; a line that does not parse is reported and
        /// skipped.
        /// </summary>
        private static List<FilledReport> ParseFills(string[] lines, int first)
        {
            List<FilledReport> fills = new List<FilledReport>();
            if (lines.Length == 0)
                return fills;

            string[] header = lines[0].Split(',').Select(h => h.Trim()).ToArray();
            for (int i = first; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                    continue;
                try
                {
                    fills.Add(ParseFill(header, lines[i].Split(',')));
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    Console.Error.WriteLine("Fills file, line {0} skipped: {1}", i + 1, e.Message);
                }
            }
            return fills;
        }

        private static FilledReport ParseFill(string[] header, string[] cells)
        {
            string Cell(string name) => cells[Array.IndexOf(header, name)].Trim();

            decimal price = decimal.Parse(Cell("MatchPrice"), CultureInfo.InvariantCulture);
            int qty = int.Parse(Cell("MatchQty"), CultureInfo.InvariantCulture);
            long matchPrice = (long)(price * PriceRate);
            return new FilledReport
            {
                ReportID = Cell("ReportID"),
                OrderID = Cell("OrderID"),
                BrokerID = Cell("BrokerID"),
                Account = Cell("Account"),
                ShowAccount = Cell("Account"),
                Exchange = Cell("Exchange"),
                Security = Cell("Security"),
                Symbol = Cell("Symbol"),
                ProductName = Cell("ProductName"),
                Side = int.Parse(Cell("Side"), CultureInfo.InvariantCulture),
                BuySell = Cell("BuySell"),
                MatchQty = qty,
                MatchPrice = matchPrice,
                MatchPriceString = Util.ConvertToDisplay2(Cell("Symbol"), matchPrice),
                MatchAmount = (long)(price * qty),
                PositionEffectString = Cell("PositionEffect"),
                TransactDate = Cell("TransactDate"),
                TransactTime = Cell("TransactTime"),
                TransactDateTime = DateTime.Parse(Cell("TransactDate") + " " + Cell("TransactTime"), CultureInfo.InvariantCulture),
            };
        }
    }
}
