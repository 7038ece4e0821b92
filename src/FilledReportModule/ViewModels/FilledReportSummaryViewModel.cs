/*
 * Shows fill reports as a four-level tree kept in one flat ObservableCollection, with every child
 * row placed just below its parent: security totals, symbol totals, side-and-price totals and
 * single fills. SetService subscribes to the order service, and every service event posts its work
 * to the view's dispatcher, so view must be set before any event arrives. Live fills are cached by
 * ReportID, and those flagged last are folded into the tree in place by InsertSummary. A full
 * rebuild, either from a query result or from a VisibleIds change held back by a one-second timer,
 * builds a new list away from the grid and swaps it in. FilterSummary hides rows whose account is
 * not in the current trading-account list or whose bIsVisible is false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Mvvm;
using Prism.Regions;
using Puzzle.Predefine.Interfaces;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine;
using Puzzle.Predefine.Command;
using Puzzle.Predefine.Utilities;
using Puzzle.Predefine.Interfaces.Services.Order;
using Puzzle.Predefine.Domains.Services.Order;
using FilledReportModule.Views;
using I4Framework;
using I4Framework.Define;
using TCoreAPI;

namespace FilledReportModule.ViewModels
{
    public class FilledReportSummaryViewModel : BindableBase, IMasterWidget, IDisposable, IChannelObject
    {
        private IMdiWindow mdiWindow = null; 
        public IMdiWindow MdiWindow
        {
            get { return this.mdiWindow; }
        }
        /// <summary>
        /// Set by SetService and set back to null by Dispose.
        /// </summary>
        IOrderService _orderService;
        /// <summary>
        /// Every fill seen, keyed by ReportID, visible or not. It is only read or written inside
        /// dispatcher callbacks, and DoBuildSummary rebuilds the tree from it.
        /// </summary>
        private Dictionary<string, FilledReport> _cacheFilledReports = new Dictionary<string, FilledReport>();
        /// <summary>
        /// Trading accounts that FilterSummary matches rows against. It is reloaded on each
        /// OnAccountUpdate.
        /// </summary>
        private List<TradingAccount> _accList = null;

        #region ContextMenu，重算按鈕區
        private RelayCommand<object> _ExpandedAll = null;
        /// <summary>
        /// Created on first use. Its parameter is the level to toggle, as text or a number.
        /// </summary>
        public ICommand ExpandedAll
        {
            get
            {
                if (_ExpandedAll == null)
                    _ExpandedAll = new RelayCommand<object>(ExpandAll);
                return _ExpandedAll;
            }
        }

        /// <summary>
        /// Toggles one level at a time. A value that does not parse, or is zero or less, does
        /// nothing. If any row at the level is expanded, every row there is collapsed; otherwise
        /// every row there is expanded. For example, with parameter "2" and one expanded symbol
        /// row, IsExpandedAll2 is true, so bExpand is false and every level-2 row collapses. The
        /// filter is then applied again, so that the view re-reads each row's bIsVisible.
        /// </summary>
        private void ExpandAll(object obj)
        {
            int iLevel = 0;
            int.TryParse(obj.ToString(), out iLevel);
            if (iLevel > 0)
            {
                bool bExpand = true;
                if (iLevel == 1)
                    bExpand = !IsExpandedAll1;
                else if (iLevel == 2)
                    bExpand = !IsExpandedAll2;
                else if (iLevel == 3)
                    bExpand = !IsExpandedAll3;
                foreach (var p in reportDatas.Where(p => p.iLevel == iLevel))
                    p.bIsExpanded = bExpand;
                FilterSummary(null);
            }
           
        }

        RelayCommand<object> _filterCommand = null;
        public ICommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                    _filterCommand = new RelayCommand<object>(FilterSummary);
                return _filterCommand;
            }
        }
        #endregion

        /// <summary>
        /// True as soon as one level-3 row is expanded, and false when none is or when there are
        /// none. IsExpandedAll2 and IsExpandedAll1 follow the same rule for their levels.
        /// </summary>
        public bool IsExpandedAll3
        {
            get
            {
                foreach (var p in reportDatas.Where(p => p.iLevel == 3))
                {
                    if (p.bIsExpanded)
                        return true;
                }
                return false;
            }
        }
        public bool IsExpandedAll2
        {
            get
            {
                foreach (var p in reportDatas.Where(p => p.iLevel == 2))
                {
                    if (p.bIsExpanded)
                        return true;
                }
                return false;
            }
        }
        public bool IsExpandedAll1
        {
            get
            {
                foreach (var p in reportDatas.Where(p => p.iLevel == 1))
                {
                    if (p.bIsExpanded)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Sets the filter on the default view of whichever collection reportDatas holds at the
        /// time. After BuildSummary swaps in a new list, this must run again, or the new list shows
        /// unfiltered. The lambda reads _accList when it runs, so a reloaded account list takes
        /// effect on the next refresh. The three change notices let the toggle bindings re-read
        /// their state.
        /// </summary>
        private void FilterSummary(object obj)
        {
            CollectionViewSource.GetDefaultView(reportDatas).Filter = o =>
            {
                bool isVisible = false;
                var fr = o as SumReportData;
                // A row whose BrokerID and Account pair is not among the trading accounts stays
                // hidden, whatever its bIsVisible.
                if (_accList.FirstOrDefault(acc => acc.BrokerId == fr.BrokerID && acc.AccountId == fr.Account) == null)
                    return isVisible;

                if (fr.bIsVisible)
                    isVisible = true;
                return isVisible;
            };
            RaisePropertyChanged("IsExpandedAll1");
            RaisePropertyChanged("IsExpandedAll2");
            RaisePropertyChanged("IsExpandedAll3");
        }

        /// <summary>
        /// A public field, so replacing it raises no change notice, and the swap in BuildSummary
        /// sets the grid's ItemsSource itself.
        /// </summary>
        public ObservableCollection<SumReportData> reportDatas = new ObservableCollection<SumReportData>();
        /// <summary>
        /// Every service handler and BuildSummary work through this view's Dispatcher, and
        /// BuildSummary also uses its dataGrid.
        /// </summary>
        public FilledReportSummaryView view;
        /// <summary>
        /// Only fetches the logger. No data arrives until SetService has been called.
        /// </summary>
        public FilledReportSummaryViewModel()
        {
            ICommonLogsFactory commonLogsFactory = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICommonLogsFactory>();
            _logManager = commonLogsFactory.GetInstance();
        }

        /// <summary>
        /// Cancels any pending rebuild, then detaches from the same three events that SetService
        /// attached. Exceptions are logged, not thrown.
        /// </summary>
        public  void Dispose()
        {
            try
            {
                visibleChangeTimer?.Dispose();
                this._orderService.OnFilledReport -= OnFilledReport;
                _orderService.OnReportReset -= OnReportReset;
                _orderService.OnAccountUpdate -= OnAccountUpdate;
                this._orderService = null;
                _accList.Clear();
            }
            catch (Exception e)
            {
                _logManager.Error(string.Format("[{0}] {1}", nameof(FilledReportSummaryViewModel), e.Message));
            }
        }

        /// <summary>
        /// The account list is loaded before the handlers are attached, so the filter has accounts
        /// to match when the first events come in.
        /// </summary>
        public void SetService()
        {
            IOrderServiceFactory orderServiceFactory = CommonServiceLocator.ServiceLocator.Current.GetInstance<IOrderServiceFactory>();
            this._orderService = orderServiceFactory.FetchOrderService();
            _accList = _orderService.GetTradingAccount();
            this._orderService.OnFilledReport += OnFilledReport;
            _orderService.OnAccountUpdate += OnAccountUpdate;
            _orderService.OnReportReset += OnReportReset;
        }

        /// <summary>
        /// The list is reloaded on the thread that raised the event. Only the filter refresh is
        /// posted to the UI thread, at Background priority.
        /// </summary>
        void OnAccountUpdate()
        {
            _accList = _orderService.GetTradingAccount();
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                FilterSummary(null);
            }));
        }

        /// <summary>
        /// The cache is cleared together with the rows, so reports sent again with the same
        /// ReportIDs are accepted and not dropped as duplicates.
        /// </summary>
        void OnReportReset()
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                reportDatas.Clear();
                _cacheFilledReports.Clear();
            }));
        }
        /// <summary>
        /// All cache work runs on the UI thread. A ReportID already cached is ignored, even when
        /// isLast is set. Reports without isLast are only cached, and they reach the grid at the
        /// next rebuild that DoBuildSummary runs from the cache.
        /// </summary>
        void OnFilledReport(FilledReport fr, string arg2, bool isLast)
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                if (_cacheFilledReports.ContainsKey(fr.ReportID))
                    return;
                _cacheFilledReports.Add(fr.ReportID, fr);
                if (isLast)
                    InsertSummary(fr);
            }));
        }

        /// <summary>
        /// The summary is built from the query results first, and then the cache is replaced by
        /// them on the UI thread. A ReportID that appears twice keeps its first report, in both.
        /// </summary>
        public void OnQueryCompleted(List<FilledReport> fillreports)
        {
            BuildSummary(fillreports.GroupBy(f => f.ReportID).Select(g => g.First()).ToList());
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                // Afterwards the cache holds exactly the query's reports, the first one for each
                // ReportID, so a later OnFilledReport with one of those IDs is ignored.
                _cacheFilledReports.Clear();
                foreach (var f in fillreports)
                {
                    if (!_cacheFilledReports.ContainsKey(f.ReportID))
                    {
                        _cacheFilledReports.Add(f.ReportID, f);
                    }
                }
            }));
        }

        /// <summary>
        /// Each assignment schedules a rebuild, even one that passes the same collection. Adding to
        /// or removing from the collection does not, since only this setter calls
        /// OnVisibleIdChanged.
        /// </summary>
        public ObservableCollection<string> VisibleIds
        {
            get { return _visibleIds; }
            set
            {
                SetProperty(ref _visibleIds, value);
                OnVisibleIdChanged();
            }
        }

        /// <summary>
        /// Runs on the calling thread. The grid is detached and the old list cleared on the UI
        /// thread, and Wait blocks until that is done. The new list is then filled on the calling
        /// thread, apart from the list that the UI thread uses, and takes its place on the UI
        /// thread at the end.
        /// </summary>
        private void BuildSummary(List<FilledReport> filledReports)
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                view.dataGrid.ItemsSource = null;
                reportDatas.Clear();
            })).Wait();

            // Nothing is bound to this list, so it can be filled off the UI thread.
            var newReportDatas = new ObservableCollection<SumReportData>();
            #region 分析符合的資料(ID)
            // Fills are kept by OrderID. A null VisibleIds keeps every fill, while an empty one
            // keeps none.
            List<FilledReport> visibleItems = new List<FilledReport>();
            foreach (var fr in filledReports)
            {
                if (VisibleIds != null)
                {
                    if ( VisibleIds.Contains(fr.OrderID))
                    {
                        visibleItems.Add(fr);
                    }
                }
                else
                {
                    visibleItems.Add(fr);
                }
            }
            #endregion


            #region || Security(Ei/猪大腸頭) ||
            // One row per Security. The first fill creates the row, and each later fill adds its
            // amounts and quantities and recomputes both averages. Example: buys of 1000 for an
            // amount of 85000 and 1000 for 87000 give 172000 / 2000 = 86, stored as 86 ×
            // nPriceRate. A side with a quantity of zero gets price 0 and is never divided.
            Dictionary<string, SumReportData> dicReportSec = new Dictionary<string, SumReportData>();
            foreach (var fr in visibleItems)
            {
                try
                {
                    string key = fr.Security;
                    var temp = new SumReportData(fr, SummaryEnum.Security);
                    if (dicReportSec.ContainsKey(key))
                    {
                        SumReportData data = dicReportSec[key];
                        data.MatchBuyAmount += temp.MatchBuyAmount;
                        data.MatchSellAmount += temp.MatchSellAmount;
                        data.MatchBuyQty += temp.MatchBuyQty;
                        data.MatchSellQty += temp.MatchSellQty;
                        if(data.MatchBuyQty>0)
                            data.MatchBuyPrice = (long)(data.MatchBuyAmount / data.MatchBuyQty * SumReportData.nPriceRate);
                        else
                            data.MatchBuyPrice = 0;
                        if (data.MatchSellQty > 0)
                            data.MatchSellPrice = (long)(data.MatchSellAmount / data.MatchSellQty * SumReportData.nPriceRate);
                        else
                            data.MatchSellPrice = 0;
                        data.MatchBuyPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchBuyPrice, true, 0);
                        data.MatchSellPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchSellPrice, true, 0);
                        //時間以最久為主，因為是照時間先後送入
                        data.Date = temp.Date;
                        // Each merged fill overwrites Date and Time, so the row ends with those of
                        // the last fill in list order.
                        data.Time = temp.Time;
                    }
                    else
                    {
                        dicReportSec[key] = temp;
                    }
                }
                catch (Exception e)
                {
                    // A fill that throws is logged at DEBUG and skipped at this level only.
                    Func.SystemLogger(LogStatus.DEBUG, this, e.Message + Environment.NewLine + e.StackTrace);
                }
            }
            #endregion
            #region || Symbol(Ei/猪大腸頭/0050/隔日沖) ||
            // Merged the same way as the security level, one row per security and symbol pair.
            Dictionary<string, SumReportData> dicReportSym = new Dictionary<string, SumReportData>();
            foreach (var fr in visibleItems)
            {
                try
                {
                    // Symbol rows group by security and symbol, as live inserts do.
                    string key = fr.Security + "/" + fr.Symbol;
                    SumReportData temp = new SumReportData(fr, SummaryEnum.Symbol);
                    if (dicReportSym.ContainsKey(key))
                    {
                        SumReportData data = dicReportSym[key];
                        data.MatchBuyAmount += temp.MatchBuyAmount;
                        data.MatchSellAmount += temp.MatchSellAmount;
                        data.MatchBuyQty += temp.MatchBuyQty;
                        data.MatchSellQty += temp.MatchSellQty;
                        if (data.MatchBuyQty > 0)
                            data.MatchBuyPrice = (long)(data.MatchBuyAmount / data.MatchBuyQty * SumReportData.nPriceRate);
                        else
                            data.MatchBuyPrice = 0;
                        if (data.MatchSellQty > 0)
                            data.MatchSellPrice = (long)(data.MatchSellAmount / data.MatchSellQty * SumReportData.nPriceRate);
                        else
                            data.MatchSellPrice = 0;
                        data.MatchBuyPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchBuyPrice, true, 0);
                        data.MatchSellPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchSellPrice, true, 0);
                        //時間以最久為主，因為是照時間先後送入
                        data.Date = temp.Date;
                        data.Time = temp.Time;
                    }
                    else
                    {
                        dicReportSym[key] = temp;
                    }
                }
                catch (Exception e)
                {
                    Func.SystemLogger(LogStatus.DEBUG, this, e.Message + Environment.NewLine + e.StackTrace);
                }
            }
            #endregion
            #region || Side+Price(0050Buy85/0050Buy86...) ||
            // Merged the same way again, one row per key.
            Dictionary<string, SumReportData> dicReportSide = new Dictionary<string, SumReportData>();
            foreach (var fr in visibleItems)
            {
                try
                {
                    // The key joins security, symbol, BuySell and match price as plain text.
                    string key = fr.Security + "/" + fr.Symbol + fr.BuySell + fr.MatchPrice;
                    SumReportData temp = new SumReportData(fr, SummaryEnum.PriceBsType);
                    if (dicReportSide.ContainsKey(key))
                    {
                        SumReportData data = dicReportSide[key];
                        data.MatchBuyAmount += temp.MatchBuyAmount;
                        data.MatchSellAmount += temp.MatchSellAmount;
                        data.MatchBuyQty += temp.MatchBuyQty;
                        data.MatchSellQty += temp.MatchSellQty;
                        if (data.MatchBuyQty > 0)
                            data.MatchBuyPrice = (long)(data.MatchBuyAmount / data.MatchBuyQty * SumReportData.nPriceRate);
                        else
                            data.MatchBuyPrice = 0;
                        if (data.MatchSellQty > 0)
                            data.MatchSellPrice = (long)(data.MatchSellAmount / data.MatchSellQty * SumReportData.nPriceRate);
                        else
                            data.MatchSellPrice = 0;
                        data.MatchBuyPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchBuyPrice, true, 0);
                        data.MatchSellPriceString = Util.ConvertToDisplay2(data.Symbol, data.MatchSellPrice, true, 0);
                        //時間以最久為主，因為是照時間先後送入
                        data.Date = temp.Date;
                        data.Time = temp.Time;
                    }
                    else
                    {
                        dicReportSide[key] = temp;
                    }
                }
                catch (Exception e)
                {
                    Func.SystemLogger(LogStatus.DEBUG, this, e.Message + Environment.NewLine + e.StackTrace);
                }
            }
            #endregion

            // Security rows go in first, and each lower-level row is then inserted right after its
            // parent.
            foreach (var p in dicReportSec.Values)
                newReportDatas.Add(p);
            // Because each symbol row goes to its parent's index plus one, later siblings land
            // above earlier ones. For example, symbols A then B under S1 give the order S1, B, A.
            foreach (var p in dicReportSym.Values)
            {
                // The symbol row carries the same Security as its security row, so the two compare
                // equal.
                var parent = newReportDatas.FirstOrDefault(ps => ps.iLevel == 3 && ps.Security == p.Security);
                p.Parent = parent;
                parent.Children.Add(p);
                newReportDatas.Insert(newReportDatas.IndexOf(parent) + 1, p);
            }
            // Like symbol rows, later side rows of the same symbol land above earlier ones.
            foreach (var p in dicReportSide.Values)
            {
                // Side rows attach to the level-2 row of their security and symbol.
                var parent = newReportDatas.FirstOrDefault(ps => ps.iLevel == 2 && ps.Security == p.Security && ps.Symbol == p.Symbol);
                p.Parent = parent;
                parent.Children.Add(p);
                newReportDatas.Insert(newReportDatas.IndexOf(parent) + 1, p);
            }
            // One new detail row per visible fill, under the side row with the same Security,
            // Symbol, Side and MatchPrice. Details of one side row therefore appear in reverse of
            // the visibleItems order.
            foreach (var fr in visibleItems)
            {
                var parent = newReportDatas.FirstOrDefault(p => p.iLevel == 1 && p.Security == fr.Security && p.Symbol == fr.Symbol && p.Side == fr.Side && p.MatchPrice == fr.MatchPrice);
                SumReportData detailData = new SumReportData(fr);
                parent.Children.Add(detailData);
                newReportDatas.Insert(newReportDatas.IndexOf(parent) + 1, detailData);
            }

            // Posted without waiting, so the method can return before the grid shows the new list.
            // The new list's view gets the filter too.
            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
                // The whole list is replaced on the UI thread, so the grid never shows a
                // half-built list.
                reportDatas = newReportDatas;
                view.dataGrid.ItemsSource = reportDatas;
                FilterSummary(null);
            }));
        }

        /// <summary>
        /// Runs on the UI thread from OnFilledReport and updates the tree in place, without a
        /// rebuild. At each level the matching row is looked up by the same fields and SummaryType.
        /// An existing row absorbs the fill through SumTheNewReport, and a missing one is built
        /// from the fill. A new security row goes to the end of the list. A new symbol or side row
        /// is inserted just below its parent and copies the parent's bIsVisible, so it opens in the
        /// same collapsed or expanded state. The detail row, insertData, is the same object that
        /// was summed at each level.
        /// </summary>
        private void InsertSummary(FilledReport fr)
        {
            var insertData = new SumReportData(fr);
            var sumData = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.SummaryType == SummaryEnum.Security);
            if (sumData == null)
            {
                //新建
                var sumSecurityData = new SumReportData(fr, SummaryEnum.Security);
                reportDatas.Add(sumSecurityData);
            }
            else
            {
                sumData.SumTheNewReport(insertData);
            }

            sumData = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.Symbol == insertData.Symbol && p.SummaryType == SummaryEnum.Symbol);
            if (sumData == null)
            {
                //加新加組
                var sumSymbolData = new SumReportData(fr, SummaryEnum.Symbol);
                var parent = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.SummaryType == SummaryEnum.Security);
                var idx = reportDatas.IndexOf(parent);
                parent.Children.Add(sumSymbolData);
                sumSymbolData.Parent = parent;
                sumSymbolData.bIsVisible = parent.bIsVisible;
                reportDatas.Insert(idx + 1, sumSymbolData);
            }
            else
            {
                //update
                sumData.SumTheNewReport(insertData);
            }
            sumData = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.Symbol == insertData.Symbol && p.Side == insertData.Side && p.MatchPrice == insertData.MatchPrice && p.SummaryType == SummaryEnum.PriceBsType);
            if (sumData == null)
            {
                //加新加組
                var sumSideData = new SumReportData(fr, SummaryEnum.PriceBsType);
                var parent = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.Symbol == insertData.Symbol && p.SummaryType == SummaryEnum.Symbol);
                var idx = reportDatas.IndexOf(parent);
                parent.Children.Add(sumSideData);
                sumSideData.Parent = parent;
                sumSideData.bIsVisible = parent.bIsVisible;
                reportDatas.Insert(idx + 1, sumSideData);
            }
            else
            {
                //update
                sumData.SumTheNewReport(insertData);
            }
            
            // The parent is the side-and-price row itself: the security and symbol rows above it may
            // carry the same Symbol, Side and MatchPrice.
            var sumDetData = reportDatas.FirstOrDefault(p => p.Security == insertData.Security && p.Symbol == insertData.Symbol && p.Side == insertData.Side && p.MatchPrice == insertData.MatchPrice && p.SummaryType == SummaryEnum.PriceBsType);
            if (sumDetData != null)
            {
                var idx = reportDatas.IndexOf(sumDetData);
                sumDetData.Children.Add(insertData);
                insertData.Parent = sumDetData;
                insertData.bIsVisible = sumDetData.bIsVisible;
                reportDatas.Insert(idx + 1, insertData);
            }
        }
        /// <summary>
        /// Nothing is saved or restored for this view, and it uses no channel.
        /// </summary>
        public string GetSettingString()
        {
            return string.Empty;
        }

        public void SetSettingString(string setting)
        {
        }

        public Guid GetChannelId()
        {
            return Guid.Empty;
        }

        public void SetChannelId(Guid guid)
        { }

        private ICommonLogs _logManager;
        private ObservableCollection<string> _visibleIds;
        /// <summary>
        /// One-shot timer that holds rebuilds back after VisibleIds changes. It is created and
        /// disposed only under visibleChangeLock.
        /// </summary>
        private Timer visibleChangeTimer;
        private readonly object visibleChangeLock = new object();

        public void SetMdiWindow(IMdiWindow mdiWindow)
        {
            this.mdiWindow = mdiWindow;
        }

        /// <summary>
        /// The first change starts a one-second timer with period 0, so it fires once. Each further
        /// change inside that second restarts the wait. For example, changes at 0 ms and 600 ms
        /// give a single rebuild at about 1600 ms.
        /// </summary>
        public void OnVisibleIdChanged()
        {
            lock (visibleChangeLock)
            {
                if (visibleChangeTimer == null)
                {
                    visibleChangeTimer = new Timer(DoBuildSummary, null, 1000, 0);
                }
                else
                    visibleChangeTimer.Change(1000, 0);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so BuildSummary's Wait on the dispatcher does not block
        /// the UI. The cache is read on the UI thread.
        /// </summary>
        private void DoBuildSummary(object state)
        {
            // The timer is dropped under the lock, so a change arriving after this point creates a
            // fresh timer and a second rebuild.
            lock (visibleChangeLock)
            {
                visibleChangeTimer.Dispose();
                visibleChangeTimer = null;
            }
            // Invoke blocks until the UI thread has copied the cache, because the dictionary is
            // only used there.
            BuildSummary(view.Dispatcher.Invoke(() => _cacheFilledReports.Values.ToList()));
        }
    }
}
