/*
 * Adds to SumReportData the source report, an order id, two total-price strings, a broker line and
 * the scale that summary rows multiply each average price by before storing it as long.
 */
using System;
using System.Collections.Generic;
using Puzzle.Predefine.Domains.Services.Order;
using Prism.Mvvm;
using TCoreAPI;

namespace FilledReportModule
{
    public partial class SumReportData
    {
        #region Property
        public FilledReport IdData { get; set; }
        public string Orderid { get; set; }
        public string MatchTotalBuyPriceString { get; set; }
        public string MatchTotalSellPriceString { get; set; }
        public string BrokerTradeLine { get; set; }
        #endregion


        /// <summary>
        /// BuildSummary computes each average price as amount divided by quantity times this value,
        /// then truncates it to long.
        /// </summary>
        public const decimal nPriceRate = 10000000000m;
    }
}
