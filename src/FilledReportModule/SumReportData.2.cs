using System;
using System.Collections.Generic;
using Puzzle.Predefine.Domains.Services.Order;
using Prism.Mvvm;
using TCoreAPI;

namespace FilledReportModule
{
    /// <summary>
    /// One row of the flat summary tree. iLevel is 3 for security, 2 for symbol, 1 for side and
    /// price, and 0 for a single report. Prices are longs scaled by nPriceRate, while amounts are
    /// unscaled price times quantity.
    /// </summary>
    public class SumReportData : BindableBase
    {
        #region function
        public SumReportData(FilledReport filledReport)
        {
            IdData = filledReport;
            this._iLevel = 0;
            this._summaryType = SummaryEnum.Detail;
            this.ReportID = filledReport.ReportID;
            this.Orderid = filledReport.OrderID;
            this.Side = filledReport.Side;
            this.MatchPrice = filledReport.MatchPrice;
            this.BrokerID = filledReport.BrokerID;
            this.Account = filledReport.Account;
            this.BrokerTradeLine = filledReport.BrokerID + @"/" + filledReport.Account;
            this.Symbol = filledReport.Symbol;
            // Both constructors add the "*" suffix, so Security comparisons between rows include
            // it.
            this.Security = filledReport.SecurityCode + "*";
            this.MatchQty = filledReport.MatchQty;
            this.MatchBuyPrice = filledReport.MatchBuyPrice;
            this.MatchSellPrice = filledReport.MatchSellPrice;
            this.MatchTotalSellPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchTotalSellPrice, true, 0);
            this.MatchTotalBuyPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchTotalBuyPrice, true, 0);
            // The scaled price is converted back before multiplying. For example, a raw
            // 850000000000 with 1000 shares gives 85 * 1000 = 85000.
            this.MatchBuyAmount = (decimal)filledReport.MatchBuyPrice / SumReportData.nPriceRate * filledReport.MatchBuyQty;
            this.MatchSellAmount = (decimal)filledReport.MatchSellPrice / SumReportData.nPriceRate * filledReport.MatchSellQty;
            this.MatchBuyQty = filledReport.MatchBuyQty;
            this.MatchSellQty = filledReport.MatchSellQty;
            this.Date = filledReport.Date;
            this.Time = filledReport.Time;
            this.MatchPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchPrice, true, 0);
            this.MatchBuyPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchBuyPrice, true, 0);
            this.MatchSellPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchSellPrice, true, 0);
        }

        /// <summary>
        /// Group row. Only the fields used to find and label the group are set, and amounts and
        /// quantities start from this one report. Any other summaryType leaves iLevel 0 and no
        /// Symbol or Security.
        /// </summary>
        public SumReportData(FilledReport filledReport, SummaryEnum summaryType)
        {
            _summaryType = summaryType;
            if (_summaryType == SummaryEnum.Security)
            {
                IdData = null;
                this._iLevel = 3;
                this.Symbol = "";
                this.Security = filledReport.Security + "*";
            }
            else if (_summaryType == SummaryEnum.Symbol)
            {
                IdData = null;
                this._iLevel = 2;
                this.Symbol = filledReport.Symbol;
                this.Security = filledReport.Security + "*";
            }
            else if (_summaryType == SummaryEnum.PriceBsType)
            {
                IdData = null;
                this._iLevel = 1;
                this.Side = filledReport.Side;
                this.MatchPrice = filledReport.MatchPrice;
                this.Symbol = filledReport.Symbol;
                this.Security = filledReport.Security + "*";
                this.MatchPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchPrice, true, 0);
                this.MatchBuyPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchBuyPrice, true, 0);
                this.MatchSellPriceString = Util.ConvertToDisplay2(filledReport.Symbol, filledReport.MatchSellPrice, true, 0);
            }
            this.MatchBuyAmount = (decimal)filledReport.MatchBuyPrice / SumReportData.nPriceRate * filledReport.MatchBuyQty;
            this.MatchSellAmount = (decimal)filledReport.MatchSellPrice / SumReportData.nPriceRate * filledReport.MatchSellQty;
            this.MatchBuyQty = filledReport.MatchBuyQty;
            this.MatchSellQty = filledReport.MatchSellQty;
            this.Date = filledReport.Date;
            this.Time = filledReport.Time;
        }

        /// <summary>
        /// Adds another row's totals and recomputes the weighted averages; a side with zero
        /// quantity gets price 0. MatchQty is summed too, but group rows start it at 0.
        /// </summary>
        public void SumTheNewReport(SumReportData data)
        {
            this.MatchBuyAmount += data.MatchBuyAmount;
            this.MatchSellAmount += data.MatchSellAmount;
            this.MatchQty += data.MatchQty;
            this.MatchBuyQty += data.MatchBuyQty;
            this.MatchSellQty += data.MatchSellQty;
            if (this.MatchBuyQty > 0)
                this.MatchBuyPrice = (long)(this.MatchBuyAmount / this.MatchBuyQty * SumReportData.nPriceRate);
            else
                this.MatchBuyPrice = 0;
            if (this.MatchSellQty > 0)
                this.MatchSellPrice = (long)(this.MatchSellAmount / this.MatchSellQty * SumReportData.nPriceRate);
            else
                this.MatchSellPrice = 0;
            this.MatchBuyPriceString = Util.ConvertToDisplay2(this.Symbol, this.MatchBuyPrice, true, 0);
            this.MatchSellPriceString = Util.ConvertToDisplay2(this.Symbol, this.MatchSellPrice, true, 0);
        }
        #endregion
        #region Property
        public FilledReport IdData { get; set; }
        public SumReportData Parent { get; set; }
        public List<SumReportData> Children { get; set; } = new List<SumReportData>();
        public string ReportID { get; set; }
        public string Orderid { get; set; }
        private int _iLevel = 0;
        public int iLevel
        {
            get { return _iLevel; }
            set { SetProperty(ref _iLevel, value); }
        }
        private bool _bIsVisible = false;
        /// <summary>
        /// Visibility cascades to every descendant, so showing a row shows all rows under it
        /// whatever their own bIsExpanded.
        /// </summary>
        public bool bIsVisible
        {
            get { return _bIsVisible; }
            set
            {
                SetProperty(ref _bIsVisible, value);
                if (Children != null)
                    foreach (var p in Children)
                        p.bIsVisible = value;
            }
        }
        private bool _bIsExpanded = false;
        /// <summary>
        /// Below level 1 this shows or hides the children. At level 1 only the flag is stored, with
        /// no change notification and no effect on detail rows.
        /// </summary>
        public bool bIsExpanded
        {
            get { return _bIsExpanded; }
            set
            {
                if (this.iLevel != 1)
                {
                    SetProperty(ref _bIsExpanded, value);
                    if (Children != null)
                        foreach (var p in Children)
                            p.bIsVisible = value;
                }
                else
                {
                    _bIsExpanded = value;
                }
            }
        }
        public string Side { get; set; }
        public string MatchPriceString { get; set; }
        public long MatchPrice { get; set; }
        public string MatchBuyPriceString { get; set; }
        public long MatchBuyPrice { get; set; }
        public string MatchSellPriceString { get; set; }
        public long MatchSellPrice { get; set; }
        public string MatchTotalBuyPriceString { get; set; }
        public string MatchTotalSellPriceString { get; set; }
        public decimal MatchBuyAmount { get; set; }
        public decimal MatchSellAmount { get; set; }
        public string BrokerID { get; set; }
        public string Account { get; set; }
        public string BrokerTradeLine { get; set; }
        public string Symbol { get; set; }
        public string Security { get; set; }
        public int MatchQty { get; set; }
        public int MatchBuyQty { get; set; }
        public int MatchSellQty { get; set; }

        SummaryEnum _summaryType = 0;
        public SummaryEnum SummaryType
        {
            get { return _summaryType; }
            set { SetProperty(ref _summaryType, value); }
        }

        public String Date { get; set; }
        public String Time { get; set; }

        #endregion


        /// <summary>
        /// Prices are stored as longs times 10^10, so 85 is held as 850000000000.
        /// </summary>
        public const decimal nPriceRate = 10000000000m;
    }
}
