/*
 * Holds one row of a filled-trade report grid, and the same type can also act as a subtotal node
 * in a tree. The first constructor copies a single fill and puts its values into either the buy or
 * the sell columns, chosen by Side. The second constructor builds a subtotal seed and sets its
 * tree level from the summary type. SumTheNewReport folds further rows into a subtotal, adding
 * amounts and quantities and deriving volume-weighted average prices, while UpdateData refreshes a
 * row in place from a newer report. Parent and Children link the tree, and the bIsExpanded and
 * bIsVisible setters push visibility down through Children.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System;
using System.Windows.Media.Animation;
using System.Windows;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Order;
using TCoreAPI;

namespace FilledReportModule
{
    /// <summary>
    /// 組建成交合計報表, 實作Notify（即INotifyPropertyChanged）。
    /// </summary>
    public partial class SumReportData: INotifyPropertyChanged
    {
        #region 宣告屬性
        private string _BrokerID;
        private string _Account;
        private string _ShowAccount;
        private string _ProductName;

        private string _Exchange;

        private string _Security;

        private string _Symbol;

        /// <summary>
        /// The constructors treat any Side other than 1 as a sell, and set ColorSide only for 1 or
        /// 2.
        /// </summary>
        private int _Side;
        // Always keep Side value between 1~2
        // 1: Buy, 2: Sell (以Side>0決定SumReportData是否小計 )

        private string _BuySell;

        /// <summary>
        /// These hold the raw values of the report the row was built from; the per-side MatchBuy
        /// and MatchSell fields below are the ones SumTheNewReport accumulates.
        /// </summary>
        private int _MatchQty;
        private long _MatchPrice;
        private long _MatchAmount;
        private string _MatchPriceString;
        private string _PositionEffectString;
        private string _Date;
        private string _Time;

        /// <summary>
        /// Filled only by the single-report constructor or by UpdateData; subtotal rows built by
        /// the second constructor leave both null.
        /// </summary>
        private string _ReportID;
        private string _OrderID;


        // 各種小計
        private int _NetQty;          // 買 + 賣

        // --- 新版本成交小計用欄位
        // 「成交XX」可顯示出「買進×賣出」之小計, 然而「成交單量」會取兩者合併.舊版的成交欄位是分別算出buy+sell的小計,但新版比較繁雜, 故改成先合併再一口氣算出Buy/Sell之價量, 舊版做法也可算出, 但是計算過程較為繁雜, 暫予放棄.
        private int _MatchBuyQty;     // 買進
        private int _MatchSellQty;    // 賣出
        /// <summary>
        /// Set only by the single-report constructor; SumTheNewReport never adds to it, so on a
        /// subtotal it stays 0.
        /// </summary>
        private int _FilledQty;       // 成交單量

        /// <summary>
        /// Prices are long integers; an amount divides price times quantity by nPriceRate, and the
        /// average price multiplies by nPriceRate again.
        /// </summary>
        private long _MatchBuyPrice;        // 買價
        private string _MatchBuyPriceString;
        private long _MatchSellPrice;        // 賣價
        private string _MatchSellPriceString;


        // 以下為暫時計算用
        private decimal _MatchBuyAmount;
        /// <summary>
        /// Kept as decimal, so dividing by nPriceRate keeps its fraction instead of truncating as
        /// integer division would.
        /// </summary>
        private decimal _MatchSellAmount;

        // 行顯示顏色
        private int _ColorSide;

        /// <summary>
        /// 判斷是否有小計項目
        /// </summary>
        private bool _HasChildren;

        #region tree indenting (小計層級)
        /// <summary>
        /// Tree depth: 0 for a plain fill or a Detail subtotal, 1 for PriceBsType, 2 for Symbol and
        /// 3 for Security, as set by the second constructor.
        /// </summary>
        private int _iLevel;

        private string _SecurityGroupSymbol;

        private string _SymbolGroupSymbol;

        /// <summary>
        /// Keeps the enum's default until the second constructor assigns it; the first constructor
        /// never sets it.
        /// </summary>
        private SummaryEnum _SummaryType;

        #endregion

        #endregion

        #region 構造
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; when there are no subscribers nothing
        /// happens.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            { PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName)); }
        }

        /// <summary>
        /// Builds a row from one fill. E.g. Side 1, MatchPrice P and MatchQty 3 give MatchBuyPrice
        /// P, MatchBuyQty 3, MatchBuyAmount P*3/nPriceRate and FilledQty 3, with every sell field
        /// at 0; Side 2 mirrors this onto the sell fields.
        /// </summary>
        public SumReportData(FilledReport report)
        {
            _BrokerID = report.BrokerID;
            _Account = report.Account;
            _Symbol = report.Symbol;
            _Date = report.TransactDate;
            _Time = report.TransactTime;
            _Exchange = report.Exchange;
            _Security = report.Security;
            _ProductName = report.ProductName;
            _ShowAccount = report.ShowAccount;

            _Side = report.Side;
            _BuySell = report.BuySell;
            _MatchQty = report.MatchQty;
            _MatchPrice = report.MatchPrice;
            _MatchPriceString = report.MatchPriceString;
            _MatchAmount = report.MatchAmount;
            _PositionEffectString = report.PositionEffectString;
            _OrderID = report.OrderID;
            _ReportID = report.ReportID;
            IdData = report;
            this.Orderid = report.OrderID;
            // Joins BrokerID and Account with a slash, e.g. "B1" and "A1" give "B1/A1".
            this.BrokerTradeLine = report.BrokerID + @"/" + report.Account;
            this.MatchTotalSellPriceString = Util.ConvertToDisplay2(report.Symbol, report.MatchTotalSellPrice, true, 0);
            // The totals are formatted by ConvertToDisplay2 with the extra arguments true and 0,
            // unlike the per-side price strings below, which use the two-argument form.
            this.MatchTotalBuyPriceString = Util.ConvertToDisplay2(report.Symbol, report.MatchTotalBuyPrice, true, 0);

            // 行顏色 (之後會套用converter)
            if (_Side == 1)
                ColorSide = 3;  // 正式用 3
            else if (_Side == 2)
                ColorSide = 4;  // 正式用 4

            // 成交資料(看此筆報表來改變Buy或是Sell的欄位數值)
            if (_Side == 1)
            {
                _MatchSellPrice = 0;
                _MatchSellQty = 0;
                _MatchSellAmount = 0;

                _MatchBuyPrice = report.MatchPrice;
                _MatchBuyPriceString = Util.ConvertToDisplay2(Symbol, _MatchBuyPrice);
                _MatchBuyQty = report.MatchQty;
                _MatchBuyAmount = (decimal)_MatchBuyPrice * _MatchBuyQty / nPriceRate;    // 成交量 x 成交價 = 成交金額
                // FilledQty is set on both branches, so the column shows the fill's quantity
                // whatever its direction.
                _FilledQty = report.MatchQty;
            }
            else
            {
                _MatchBuyPrice = 0;
                _MatchBuyQty = 0;
                _MatchBuyAmount = 0;

                _MatchSellPrice = report.MatchPrice;
                _MatchSellPriceString = Util.ConvertToDisplay2(Symbol, _MatchSellPrice);
                _MatchSellQty = report.MatchQty;
                _MatchSellAmount = (decimal)_MatchSellPrice * _MatchSellQty / nPriceRate;
                _FilledQty = report.MatchQty;
            }

            // 以下為小計開合區塊設定參數
            iLevel = 0;
            // The backing field already starts true, so this setter returns early and Expand does
            // not run.
            bIsExpanded = true;
        }

        /// <summary>
        /// 小計報表類別, 只允許以傳入報表內容來建立(少了小計類別，會找不到要給予「選SummaryType」後,應摺疊的column為何)
        /// </summary>
        public SumReportData(FilledReport report, SummaryEnum se)
        {
            // Copies the grouping and price fields but not Date, Time, ShowAccount, OrderID or
            // ReportID, and leaves FilledQty at 0; Date and Time stay null until SumTheNewReport
            // sets them.
            _BrokerID = report.BrokerID;
            _Account = report.Account;
            _Symbol = report.Symbol;
            _Exchange = report.Exchange;
            _Security = report.Security;
            _ProductName = report.ProductName;

            _Side = report.Side;
            _BuySell = report.BuySell;
            _MatchQty = report.MatchQty;
            _MatchPrice = report.MatchPrice;
            _MatchPriceString = report.MatchPriceString;
            _MatchAmount = report.MatchAmount;
            _PositionEffectString = report.PositionEffectString;
            // A subtotal has no single source report, so IdData is cleared.
            IdData = null;

            // 行顏色
            if (_Side == 1)
                ColorSide = 3;  // 正式用 3
            else if (_Side == 2)
                ColorSide = 4; // 正式用 4

            // 以買賣別來決定buy & sell數值
            if (_Side == 1)
            {
                _MatchSellPrice = 0;
                _MatchSellQty = 0;
                _MatchSellAmount = 0;

                _MatchBuyPrice = report.MatchPrice;
                _MatchBuyPriceString = Util.ConvertToDisplay2(Symbol, _MatchBuyPrice);
                _MatchBuyQty = report.MatchQty;
                _MatchBuyAmount = (decimal)_MatchBuyPrice * _MatchBuyQty / nPriceRate;    // 成交量 x 成交價 = 成交金額
            }
            else
            {
                _MatchBuyPrice = 0;
                _MatchBuyQty = 0;
                _MatchBuyAmount = 0;

                _MatchSellPrice = report.MatchPrice;
                _MatchSellPriceString = Util.ConvertToDisplay2(Symbol, _MatchSellPrice);
                _MatchSellQty = report.MatchQty;
                _MatchSellAmount = (decimal)_MatchSellPrice * _MatchSellQty / nPriceRate;
            }

            // 決定小計區塊
            switch (se)
            {
                // Higher summary kinds sit higher in the tree: Security 3, Symbol 2, PriceBsType
                // 1, Detail 0; any other value leaves iLevel at its default of 0.
                case SummaryEnum.Security:
                    iLevel = 3;
                    break;
                case SummaryEnum.Symbol:
                    iLevel = 2;
                    break;
                case SummaryEnum.PriceBsType:
                    iLevel = 1;
                    break;
                case SummaryEnum.Detail:
                    iLevel = 0;
                    break;
            }
            // SecurityGroupSymbol and SymbolGroupSymbol read both SummaryType and iLevel, so a
            // group label appears only when the two agree.
            SummaryType = se;

            // 小計功能
            bIsExpanded = true;
        }
        #endregion

        #region ITreeNodeTemplate
        /// <summary>
        /// Always null; assignments are ignored.
        /// </summary>
        public string RowTitle
        {
            get { return null; }
            set { }
        }

        public string BrokerID
        {
            get { return _BrokerID; }
            set
            {
                if (_BrokerID == value) return;
                _BrokerID = value;
                Notify(nameof(BrokerID));
            }
        }

        public string Account
        {
            get { return _Account; }
            set
            {
                if (_Account == value) return;
                _Account = value;
                Notify(nameof(Account));
            }
        }

        public string ShowAccount
        {
            get { return _ShowAccount; }
            set
            {
                if (_ShowAccount == value)
                    return;

                _ShowAccount = value;
                Notify(nameof(ShowAccount));
            }
        }

        public string ProductName
        {
            get { return _ProductName; }
            set
            {
                if (_ProductName == value) 
                    return;

                _ProductName = value;
                Notify(nameof(ProductName));
            }
        }

        public string Exchange
        {
            get { return _Exchange; }
            set
            {
                if (_Exchange == value) return;
                _Exchange = value;
                Notify(nameof(Exchange));
            }
        }

        public string Security
        {
            get { return _Security; }
            set
            {
                if (_Security == value) return;
                _Security = value;
                Notify(nameof(Security));
            }
        }

        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                if (_Symbol == value) return;
                _Symbol = value;
                Notify(nameof(Symbol));
            }
        }

        // 這是用來判斷此筆SumReportData是否小計筆數
        public int Side
        {
            get { return _Side; }
            set
            {
                if (_Side == value) return;
                _Side = value;
                Notify(nameof(Side));
            }
        }

        public string BuySell
        {
            get { return _BuySell; }
            set
            {
                if (_BuySell == value) return;
                _BuySell = value;
                Notify(nameof(BuySell));
            }
        }

        public int MatchQty
        {
            get { return _MatchQty; }
            set
            {
                if (_MatchQty == value) return;
                _MatchQty = value;
                Notify(nameof(MatchQty));
            }
        }

        public long MatchPrice
        {
            get { return _MatchPrice; }
            set
            {
                if (_MatchPrice == value) 
                    return;

                _MatchPrice = value;
                Notify(nameof(MatchPrice));
            }
        }

        public string MatchPriceString
        {
            get { return _MatchPriceString; }
            set
            {
                if (_MatchPriceString == value) return;
                _MatchPriceString = value;
                Notify(nameof(MatchPriceString));
                // MatchPriceString2 is derived from this string, so a change here also notifies
                // it.
                Notify(nameof(MatchPriceString2));
            }
        }

        /// <summary>
        /// 顯示用欄位, 當MatchPrice小於等於0時會顯示""字樣
        /// </summary>
        public string MatchPriceString2
        {
            // A MatchPrice of 0 or less gives an empty string, whatever MatchPriceString holds.
            get { return (MatchPrice <= 0) ? "" : _MatchPriceString; }
            set
            {
            }
        }

        public long MatchAmount
        {
            get { return _MatchAmount; }
            set
            {
                if (_MatchAmount == value) return;
                _MatchAmount = value;
                Notify(nameof(MatchAmount));
            }
        }

        public string Date
        {
            get { return _Date; }
            set
            {
                if (_Date == value) return;
                _Date = value;
                Notify(nameof(Date));
            }
        }

        public string Time
        {
            get { return _Time; }
            set
            {
                if (_Time == value) return;
                _Time = value;
                Notify(nameof(Time));
            }
        }

        public string ReportID
        {
            get { return _ReportID; }
            set
            {
                if (_ReportID == value) return;
                _ReportID = value;
                Notify(nameof(ReportID));
            }
        }

        public string OrderID
        {
            get { return _OrderID; }
            set
            {
                if (_OrderID == value) return;
                _OrderID = value;
                Notify(nameof(OrderID));
            }
        }

        public string PositionEffectString
        {
            get { return _PositionEffectString; }
            set
            {
                if (_PositionEffectString == value) return;
                _PositionEffectString = value;
                Notify(nameof(PositionEffectString));
            }
        }

        /// <summary>
        /// 淨倉
        /// </summary>
        public int NetQty
        {
            get { return _NetQty; }
            set
            {
                if (_NetQty == value) return;
                _NetQty = value;
                Notify(nameof(NetQty));
            }
        }

        //成交
        /// <summary>
        /// 買進量
        /// </summary>
        public int MatchBuyQty
        {
            get { return _MatchBuyQty; }
            set
            {
                if (_MatchBuyQty == value) return;
                _MatchBuyQty = value;
                Notify(nameof(MatchBuyQty));
            }
        }

        /// <summary>
        /// 賣出量
        /// </summary>
        public int MatchSellQty
        {
            get { return _MatchSellQty; }
            set
            {
                if (_MatchSellQty == value) return;
                _MatchSellQty = value;
                Notify(nameof(MatchSellQty));
            }
        }

        /// <summary>
        /// 成交單量
        /// </summary>
        public int FilledQty
        {
            get { return _FilledQty; }
            set
            {
                if (_FilledQty == value) return;
                _FilledQty = value;
                Notify(nameof(FilledQty));
            }
        }

        public long MatchBuyPrice
        {
            get { return _MatchBuyPrice; }
            set
            {
                if (_MatchBuyPrice == value) 
                    return;

                _MatchBuyPrice = value;
                Notify(nameof(MatchBuyPrice));
            }
        }

        public string MatchBuyPriceString
        {
            get { return _MatchBuyPriceString; }
            set
            {
                if (_MatchBuyPriceString == value) return;
                _MatchBuyPriceString = value;
                Notify(nameof(MatchBuyPriceString));
                // MatchBuyPriceString2 is derived from this string, so a change here also notifies
                // it.
                Notify(nameof(MatchBuyPriceString2));
            }
        }

        /// <summary>
        /// 顯示用欄位, 當MatchBuyPrice小於等於0時會顯示""字樣
        /// </summary>
        public string MatchBuyPriceString2
        {
            // Only a positive buy price shows its text; a sell row, whose buy price the
            // constructors set to 0, shows an empty buy price cell.
            get { return (_MatchBuyPrice > 0) ? _MatchBuyPriceString : ""; }
            set
            {
            }
        }

        public long MatchSellPrice
        {
            get { return _MatchSellPrice; }
            set
            {
                if (_MatchSellPrice == value) 
                    return;

                _MatchSellPrice = value;
                Notify(nameof(MatchSellPrice));
            }
        }

        public string MatchSellPriceString
        {
            get { return _MatchSellPriceString; }
            set
            {
                if (_MatchSellPriceString == value) return;
                _MatchSellPriceString = value;
                Notify(nameof(MatchSellPriceString));
                Notify(nameof(MatchSellPriceString2));
            }
        }

        /// <summary>
        /// 顯示用欄位, 當MatchSellPrice小於等於0時會顯示""字樣
        /// </summary>
        public string MatchSellPriceString2
        {
            // Only a positive sell price shows its text; a buy row, whose sell price the
            // constructors set to 0, shows an empty sell price cell.
            get { return (_MatchSellPrice > 0) ? _MatchSellPriceString : ""; }
            set
            {
            }
        }

        /// <summary>
        /// Holds price times quantity divided by nPriceRate; SumTheNewReport adds to it and divides
        /// it back into an average price.
        /// </summary>
        public decimal MatchBuyAmount
        {
            get { return _MatchBuyAmount; }
            set
            {
                if (_MatchBuyAmount == value) return;
                _MatchBuyAmount = value;
                Notify(nameof(MatchBuyAmount));
            }
        }

        public decimal MatchSellAmount
        {
            get { return _MatchSellAmount; }
            set
            {
                if (_MatchSellAmount == value) return;
                _MatchSellAmount = value;
                Notify(nameof(MatchSellAmount));
            }
        }

        /// <summary>
        /// 小計型態, 依enum排序
        /// </summary>
        public SummaryEnum SummaryType
        {
            get { return _SummaryType; }
            set
            {
                if (_SummaryType == value) return;
                _SummaryType = value;
                Notify(nameof(SummaryType));
            }
        }

        // 此欄位需事先給定值, 顏色顯示以此欄位判斷為主
        public int ColorSide
        {
            get { return _ColorSide; }
            set
            {
                if (_ColorSide == value) return;
                _ColorSide = value;
                Notify(nameof(ColorSide));
            }
        }

        //treebox表格container expander
        private bool _bIsExpanded = true;
        /// <summary>
        /// Expanding shows the direct children, and each of them shows its own children only if it
        /// is expanded too; collapsing hides every descendant. Because the setter returns early on
        /// an unchanged value, the walk over children runs only on a real change.
        /// </summary>
        public bool bIsExpanded
        {
            get { return _bIsExpanded; }
            set
            {
                if (_bIsExpanded == value)
                    return;

                _bIsExpanded = value;
                Notify(nameof(bIsExpanded));

                if (_bIsExpanded)
                    Expand();
                else
                    Collapse();
            }
        }

        public bool HasChildren
        {
            get { return _HasChildren; }
            set
            {
                if (_HasChildren == value)
                    return;

                _HasChildren = value;
                Notify(nameof(HasChildren));
            }
        }

        public bool bIsLastChild
        {
            get
            {
                // True only when this row is the first entry in its parent's Children; a row with
                // no parent gives false.
                if (Parent != null && Parent.Children.FirstOrDefault() == this)
                    return true;
                
                return false;
            }
            set
            {
            }
        }

        private bool _bIsVisible = true;
        /// <summary>
        /// Turning visible re-shows this row's children if the row is expanded; turning hidden
        /// hides its children only if the row is collapsed.
        /// </summary>
        public bool bIsVisible
        {
            get { return _bIsVisible; }
            set
            {
                if (_bIsVisible == value)
                    return;

                _bIsVisible = value;
                Notify(nameof(bIsVisible));

                if (_bIsVisible)
                    ShowChildren();
                else
                    HideChildren();
            }
        }

        public int iLevel
        {
            get { return _iLevel; }
            set
            {
                if (_iLevel == value)
                    return;

                _iLevel = value;
                Notify(nameof(iLevel));
            }
        }

        public string SecurityGroupSymbol
        {
            get
            {
                // Uses the Security text as the label only for a level-3 Security subtotal that
                // has children; otherwise it returns the stored value, which is null until set.
                if (SummaryType == SummaryEnum.Security
                    && iLevel == 3
                    && Children.Count > 0)
                {
                    return Security;
                }

                return _SecurityGroupSymbol;
            }
            set
            {
                if (_SecurityGroupSymbol == value) 
                    return;

                _SecurityGroupSymbol = value;
                Notify(nameof(SecurityGroupSymbol));
            }
        }

        public string SymbolGroupSymbol
        {
            get
            {
                // A level-2 Symbol subtotal labels itself with ProductName, whether or not it has
                // children; other rows return the stored value.
                if (SummaryType == SummaryEnum.Symbol
                    && iLevel == 2)
                {
                    return ProductName;
                }

                return _SymbolGroupSymbol;
            }
            set
            {
                if (_SymbolGroupSymbol == value)
                    return;

                _SymbolGroupSymbol = value;
                Notify(nameof(SymbolGroupSymbol));
            }
        }

        /// <summary>
        /// 只要有小計的，每筆的參數裡就會餵入其parent的實體(hierarchy parent)
        /// Parent一定要有notify通知，在資料結構中宣告屬性時不可寫XXX { get; set; }
        /// </summary>
        private SumReportData _Parent;
        /// <summary>
        /// bIsLastChild reads this link; a row whose Parent is never set is treated as a root.
        /// </summary>
        public SumReportData Parent
        {
            get { return _Parent; }
            set
            {
                // Compares by reference, so assigning a different object with equal contents still
                // counts as a change.
                if (ReferenceEquals(_Parent, value))
                    return;

                _Parent = value;
                Notify(nameof(Parent));
            }
        }

        /// <summary>
        /// 在上層樹狀列表中有小計子項目清單
        /// </summary>
        private List<SumReportData> _Children = new List<SumReportData>();
        /// <summary>
        /// Starts as an empty list, so Collapse, Expand and the Children.Count check see an empty
        /// list, not null, until another list is assigned.
        /// </summary>
        public List<SumReportData> Children
        {
            get { return _Children; }
            set
            {
                // Compares by reference: adding items to the current list raises nothing, and only
                // assigning a new list object gets past this check.
                if (ReferenceEquals(_Children, value))
                    return;

                _Children = value;
                Notify(nameof(SymbolGroupSymbol));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the fields that can change for the same fill: date, time, quantity, price and
        /// its text, position effect, and order and report IDs. Side, symbol, account and the
        /// per-side buy and sell fields are not touched, so they keep their values from
        /// construction. Each setter already skips equal values, so the checks here only repeat
        /// that.
        /// </summary>
        public void UpdateData(FilledReport report)
        {
            if (Date != report.TransactDate)
                Date = report.TransactDate;

            if (Time != report.TransactTime)
                Time = report.TransactTime;

            if (MatchQty != report.MatchQty)
                MatchQty = report.MatchQty;

            if (MatchPrice != report.MatchPrice)
                MatchPrice = report.MatchPrice;

            if (MatchPriceString != report.MatchPriceString)
                MatchPriceString = report.MatchPriceString;

            if (PositionEffectString != report.PositionEffectString)
                PositionEffectString = report.PositionEffectString;

            if (OrderID != report.OrderID)
                OrderID = report.OrderID;

            if (ReportID != report.ReportID)
                ReportID = report.ReportID;
        }

        /// <summary>
        /// 小計用
        /// </summary>
        public void SumTheNewReport(SumReportData sm)
        {
            // Adds sm's buy and sell amounts and quantities into this subtotal, takes sm's date
            // and time as the latest, then recomputes each average price as amount / qty *
            // nPriceRate. E.g. writing nPriceRate as R: buying 2 at 1050 gives an amount of
            // 2100/R; adding a buy of 2 at 1070 makes 4240/R with qty 4, so MatchBuyPrice =
            // 4240/R/4*R = 1060. The cast to long drops any fraction.
            try
            {
                // 新版買進賣出合併版計算(原先計算淨倉屬於買建倉=1、賣建倉=2、買平倉=2、賣平倉=1兩兩一組, 最後再加加減減得出)
                MatchBuyAmount += sm.MatchBuyAmount;
                MatchSellAmount += sm.MatchSellAmount;
                MatchBuyQty += sm.MatchBuyQty;
                MatchSellQty += sm.MatchSellQty;
                // Assigns rather than compares, so the time shown is that of the last row summed,
                // in call order.
                Date = sm.Date;                 //最後一個時間
                Time = sm.Time;                 //最後一個時間  

                // 成交均價應列入計算
                if (MatchBuyQty != 0)
                {
                    MatchBuyPrice = (long)(MatchBuyAmount / MatchBuyQty * nPriceRate);
                    MatchBuyPriceString = Util.ConvertToDisplay2(Symbol, MatchBuyPrice);
                }
                if (MatchSellQty != 0)
                {
                    MatchSellPrice = (long)(MatchSellAmount / MatchSellQty * nPriceRate);
                    MatchSellPriceString = Util.ConvertToDisplay2(Symbol,MatchSellPrice);
                }

            }
            catch (Exception e)
            {
                // Any failure, such as a decimal too large for the cast to long
                // (OverflowException), is only logged, and the amounts and quantities already
                // added stay added.
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.Error, this, e.Message + Environment.NewLine + e.StackTrace);
            }

        }

        /// <summary>
        /// Hides each child and recurses into it, so every descendant becomes hidden whatever its
        /// own bIsExpanded.
        /// </summary>
        private void Collapse()
        {
            foreach (SumReportData model in Children)
            {
                model.bIsVisible = false;
                model.Collapse();
            }
        }

        /// <summary>
        /// Only sets the direct children visible; their bIsVisible setter calls ShowChildren, which
        /// carries on down only through children that are expanded.
        /// </summary>
        private void Expand()
        {
            foreach (SumReportData model in Children)
            {
                model.bIsVisible = true;
            }
        }

        private void HideChildren()
        {
            // When an expanded node is hidden, its children keep their flags here; Collapse covers
            // that case by recursing on its own.
            if (!bIsExpanded)
            {
                foreach (SumReportData model in Children)
                {
                    model.HideChildren();
                    model.bIsVisible = false;
                }
            }
        }

        private void ShowChildren()
        {
            // Children of a collapsed node stay hidden when that node is shown again.
            if (bIsExpanded)
            {
                foreach (SumReportData model in Children)
                {
                    model.bIsVisible = true;
                }
            }
        }
        #endregion
    }
}
