// Stand-in for the host's order domain and service interfaces (Puzzle.Predefine.Domains.Services.Order,
// Puzzle.Predefine.Interfaces.Services.Order), which no registry serves here.
using System;
using System.Collections.Generic;
using Puzzle.Predefine.Domains.Services.Order;

namespace Puzzle.Predefine.Domains.Services.Order
{
    /// <summary>
    /// One fill of an order. Prices are longs times 10^10; Side is 1 for a buy and 2 for a sell.
    /// </summary>
    public class FilledReport
    {
        public string ReportID { get; set; }
        public string OrderID { get; set; }
        public string BrokerID { get; set; }
        public string Account { get; set; }
        public string ShowAccount { get; set; }
        public string Exchange { get; set; }
        public string Security { get; set; }
        public string Symbol { get; set; }
        public string ProductName { get; set; }
        public int Side { get; set; }
        public string BuySell { get; set; }
        public int MatchQty { get; set; }
        public long MatchPrice { get; set; }
        public string MatchPriceString { get; set; }
        public long MatchAmount { get; set; }
        public string PositionEffectString { get; set; }
        public string TransactDate { get; set; }
        public string TransactTime { get; set; }
        public DateTime TransactDateTime { get; set; }
        public long MatchTotalBuyPrice { get; set; }
        public long MatchTotalSellPrice { get; set; }
    }

    public class TradingAccount
    {
        public string BrokerId { get; set; }
        public string AccountId { get; set; }
    }

    public enum SymbolType
    {
        None,
    }
}

namespace Puzzle.Predefine.Interfaces.Services.Order
{
    /// <summary>
    /// The connection to the trading server: the day's fills, live fills and the trading accounts.
    /// </summary>
    public interface IOrderService
    {
        /// <summary>
        /// A live fill; the flag is set on the last fill of a batch.
        /// </summary>
        event Action<FilledReport, string, bool> OnFilledReport;

        /// <summary>
        /// The server starts a new day: the fills known so far are void.
        /// </summary>
        event Action OnReportReset;

        event Action OnAccountUpdate;

        void QueryFilledReport(string condition1, SymbolType symbolType, string condition2, string condition3, string requestId, Action<List<FilledReport>> callback);

        List<TradingAccount> GetTradingAccount();
    }

    public interface IOrderServiceFactory
    {
        IOrderService FetchOrderService();
    }

    /// <summary>
    /// A row that the report template lists.
    /// </summary>
    public interface IReportTemplate
    {
    }
}
