// Stand-in for the host framework's helpers (I4Framework, I4Framework.Define), which no registry serves
// here: its logger, its resource look-up, its message bus and the order enums that the module reads.
using System;
using System.Windows;
using I4Framework.Define;

namespace I4Framework.Define
{
    public enum LogStatus
    {
        DEBUG,
        Error,
    }

    public enum MessageType
    {
        System,
    }
}

namespace I4Framework
{
    /// <summary>
    /// Side of a fill; a fill's Side holds these values as an int.
    /// </summary>
    public enum ORDER_SIDE
    {
        PAR = 0,
        DEAL_BUY = 1,
        DEAL_SELL = 2,
    }

    /// <summary>
    /// Price movement codes that the colour converters paint.
    /// </summary>
    public enum ORDER_TYPES
    {
        PAR = 0,
        UP = 1,
        DOWN = 2,
        UPPER_LIMIT = 3,
        LOWER_LIMIT = 4,
    }

    /// <summary>
    /// Marks a class as a view that the host can open from its menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewAttribute : Attribute
    {
    }

    public static class Func
    {
        public static void SystemLogger(LogStatus status, object sender, string message)
        {
            Console.Error.WriteLine("{0:HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, status, sender?.GetType().Name, message);
        }

        /// <summary>
        /// The running application's resource under key, or null where there is none.
        /// </summary>
        public static object GetResource(string key)
        {
            return GetResource(key, null);
        }

        public static object GetResource(string key, object defaultValue)
        {
            return Application.Current?.TryFindResource(key) ?? defaultValue;
        }

        /// <summary>
        /// Stands in for the host's message bus: the message is logged, as no other part listens here.
        /// </summary>
        public static void SendMessage(object sender, MessageType type, object data, string message)
        {
            SystemLogger(LogStatus.DEBUG, sender, string.Format("{0} message: {1}", type, message));
        }
    }
}
