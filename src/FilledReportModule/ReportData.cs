/*
 * Wraps one FilledReport as a bindable row. The constructor copies every field of the report into
 * private backing fields without raising notifications and derives ColorSide from the side. Each
 * public property raises PropertyChanged only when its value actually changes. UpdateData later
 * refreshes a subset of the fields through those setters, so bound views see the changes.
 * MatchPriceString2 is computed from MatchPrice and MatchPriceString, and the MatchPriceString
 * setter sends an extra notification for it.
 */
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Order;
using System.ComponentModel;
using I4Framework;

namespace FilledReportModule
{
    public class ReportData : INotifyPropertyChanged, IReportTemplate
    {
        /// <summary>
        /// The constructor writes these backing fields directly, so no PropertyChanged fires during
        /// construction. Later changes must go through the properties to reach bound views.
        /// </summary>
        private string _BrokerID;
        private string _Account;
        private string _ShowAccount;
        private string _ProductName;
        private string _Exchange;
        private string _Symbol;
        private int _Side;
        private string _BuySell;
        private int _MatchQty;
        private long _MatchPrice;
        private long _MatchAmount;
        private string _MatchPriceString;
        private string _PositionEffectString;
        private string _Date;
        private string _Time;
        private string _ReportID;
        private string _OrderID;

        /// <summary>
        /// Holds 3 for a buy deal and 4 for a sell deal, and stays at its default 0 for any other
        /// side value.
        /// </summary>
        private int _ColorSide;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name, and nothing happens when no handler is
        /// attached. Bindings match on the name, so it must be spelled exactly like the property.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// The report must not be null, because the first member access would throw.
        /// </summary>
        public ReportData(FilledReport report)
        {
            this._BrokerID = report.BrokerID;
            this._Account = report.Account;
            this._Symbol = report.Symbol;
            this._Date = report.TransactDate;
            this._Time = report.TransactTime;
            this._Exchange = report.Exchange;
            this._ProductName = report.ProductName;
            this._ShowAccount = report.ShowAccount;

            this._Side = report.Side;
            this._BuySell = report.BuySell;
            this._MatchQty = report.MatchQty;
            this._MatchPrice = report.MatchPrice;
            this._MatchPriceString = report.MatchPriceString;
            this._MatchAmount = report.MatchAmount;
            this._PositionEffectString = report.PositionEffectString;

            this._OrderID = report.OrderID;
            this._ReportID = report.ReportID;

            // Only DEAL_BUY and DEAL_SELL set a color code, and any other side leaves ColorSide at
            // 0. This assignment goes through the property, but inside the constructor the event
            // cannot yet have a subscriber.
            if (this._Side == (int)ORDER_SIDE.DEAL_BUY)
                this.ColorSide = 3;
            else if (this._Side == (int)ORDER_SIDE.DEAL_SELL)
                    this.ColorSide = 4;
            }

        /// <summary>
        /// Always reads as null and ignores writes.
        /// </summary>
        public string RowTitle
        {
            get { return null; }
            set { }
        }

        public string BrokerID
        {
            get
            {
                return this._BrokerID;
            }
            set
            {
                // Equal values return early, so no redundant notification is raised. String ==
                // compares contents rather than references, and null equals null.
                if (this._BrokerID == value)
                    return;
                this._BrokerID = value;
                this.Notify("BrokerID");
            }
        }

        public string Account
        {

            get
            {
                return this._Account;
            }
            set
            {
                if (this._Account == value)
                    return;
                this._Account = value;
                this.Notify("Account");
            }
        }

        public string ShowAccount
        {

            get
            {
                return this._ShowAccount;
            }
            set
            {
                if (this._ShowAccount == value)
                    return;
                this._ShowAccount = value;
                this.Notify("ShowAccount");
            }
        }

        public string ProductName
        {

            get
            {
                return this._ProductName;
            }
            set
            {
                if (this._ProductName == value)
                    return;
                this._ProductName = value;
                this.Notify("ProductName");
            }
        }

        public string Exchange
        {

            get
            {
                return this._Exchange;
            }
            set
            {
                if (this._Exchange == value)
                    return;
                this._Exchange = value;
                this.Notify("Exchange");
            }
        }

        public string Symbol
        {
            get
            {
                return this._Symbol;
            }
            set
            {
                if (this._Symbol == value)
                    return;
                this._Symbol = value;
                this.Notify("Symbol");
            }
        }

        public int Side
        {
            get
            {
                return this._Side;
            }
            set
            {
                // Changing Side here does not recompute ColorSide; the color code is derived only
                // in the constructor.
                if (this._Side == value)
                    return;
                this._Side = value;
                this.Notify("Side");
            }
        }
        public string BuySell
        {
            get
            {
                return this._BuySell;
            }
            set
            {
                if (this._BuySell == value)
                    return;
                this._BuySell = value;
                this.Notify("BuySell");
            }
        }
        public int MatchQty
        {
            get
            {
                return this._MatchQty;
            }
            set
            {
                if (this._MatchQty == value)
                    return;
                this._MatchQty = value;
                this.Notify("MatchQty");
            }
        }

        public long MatchPrice
        {
            get
            {
                return this._MatchPrice;
            }
            set
            {
                if (this._MatchPrice == value)
                    return;
                this._MatchPrice = value;
                this.Notify("MatchPrice");
            }
        }

        public string MatchPriceString
        {
            get
            {
                return this._MatchPriceString;
            }
            set
            {
                if (this._MatchPriceString == value)
                    return;
                this._MatchPriceString = value;
                this.Notify("MatchPriceString");
                // MatchPriceString2 is computed from this value, so its bindings are told to
                // re-read as well.
                this.Notify("MatchPriceString2");
            }
        }

        public string MatchPriceString2
        {
            get
            {
                // A price of zero or below hides the text. For example, MatchPrice 0 displays as
                // an empty string, while MatchPrice 1250 shows MatchPriceString unchanged.
                if (this.MatchPrice <= 0)
                    return "";
                else
                    return this.MatchPriceString;
            }
            // Writes are discarded because the value is always computed in the getter.
            set
            {
            }
        }

        public long MatchAmount
        {
            get
            {
                return this._MatchAmount;
            }
            set
            {
                if (this._MatchAmount == value)
                    return;
                this._MatchAmount = value;
                this.Notify("MatchAmount");
            }
        }

        public string Date
        {

            get
            {
                return this._Date;
            }
            set
            {
                if (this._Date == value)
                    return;
                this._Date = value;
                this.Notify("Date");
            }
        }

        public string Time
        {

            get
            {
                return this._Time;
            }
            set
            {
                if (this._Time == value)
                    return;
                this._Time = value;
                this.Notify("Time");
            }
        }

        public string ReportID
        {

            get
            {
                return this._ReportID;
            }
            set
            {
                if (this._ReportID == value)
                    return;
                this._ReportID = value;
                this.Notify("ReportID");
            }
        }

        public string OrderID
        {

            get
            {
                return this._OrderID;
            }
            set
            {
                if (this._OrderID == value)
                    return;
                this._OrderID = value;
                this.Notify("OrderID");
            }
        }

        public string PositionEffectString
        {

            get
            {
                return this._PositionEffectString;
            }
            set
            {
                if (this._PositionEffectString == value)
                    return;
                this._PositionEffectString = value;
                this.Notify("PositionEffectString");
            }
        }

        /// <summary>
        /// Only the constructor assigns this within the class, using 3 or 4. With parameter "1",
        /// BackgroundColorConverter compares its value against the literal 3.
        /// </summary>
        public int ColorSide
        {
            get
            {
                return this._ColorSide;
            }
            set
            {
                if (this._ColorSide == value)
                    return;
                this._ColorSide = value;
                this.Notify("ColorSide");
            }
        }

        /// <summary>
        /// Refreshes date, time, fill quantity, price, position effect and identifiers from a newer
        /// report. BrokerID, Account, ShowAccount, ProductName, Exchange, Symbol, Side, BuySell,
        /// MatchAmount and ColorSide keep their constructor values. Each assignment goes through
        /// its setter, so only fields that actually differ raise notifications.
        /// </summary>
        public void UpdateData(FilledReport report)
        {
            this.Date = report.TransactDate;
            this.Time = report.TransactTime;
            this.MatchQty = report.MatchQty;
            // MatchPrice is assigned before MatchPriceString. That way, when the string's setter
            // notifies MatchPriceString2, the getter already reads the new price.
            this.MatchPrice = report.MatchPrice;
            this.MatchPriceString = report.MatchPriceString;
            this.PositionEffectString = report.PositionEffectString;
            this.OrderID = report.OrderID;
            this.ReportID = report.ReportID;
        }


    }
}
