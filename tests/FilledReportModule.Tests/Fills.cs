/*
 * Builds the FilledReport objects the tests feed to the rows, one call per fill, with defaults for
 * everything except id, side, quantity and price.
 */
using System;
using Puzzle.Predefine.Domains.Services.Order;

namespace FilledReportModule.Tests
{
    /// <summary>
    /// Builds fills as the trading server sends them: prices as longs times 10^10.
    /// </summary>
    internal static class Fills
    {
        public static FilledReport Fill(string reportId, int side, int qty, decimal price, string security = "Stocks", string symbol = "2330", string time = "09:00:00")
        {
            // The price is scaled by SumReportData.nPriceRate and cast to long, dropping any
            // fraction. The tests expect 90 to become 900000000000, while MatchPriceString keeps
            // the unscaled decimal's own text.
            long matchPrice = (long)(price * SumReportData.nPriceRate);
            return new FilledReport
            {
                ReportID = reportId,
                OrderID = "O" + reportId,
                BrokerID = "B1",
                Account = "A1",
                ShowAccount = "A1",
                Exchange = "TWSE",
                Security = security,
                Symbol = symbol,
                ProductName = symbol,
                Side = side,
                BuySell = side == 1 ? "Buy" : "Sell",
                MatchQty = qty,
                MatchPrice = matchPrice,
                MatchPriceString = price.ToString(),
                TransactDate = "2026-12-11",
                TransactTime = time,
                TransactDateTime = DateTime.Parse("2026-12-11 " + time),
            };
        }
    }
}
