/*
 * Keeps a WPF grid of filled reports in step with an order service. SetService subscribes to the
 * service's events, requests the full history and starts two Worker loops. History arrives in
 * OnQueryCompleted and becomes ReportData rows keyed by ReportID; live fills are buffered by
 * OnFilledReport under a lock and flushed by DoUpdateFilledReport when a fill marks the end of a
 * batch. Rows pass two filters: the contract, account and exchange lists decide which rows enter
 * the bound collection, and VisibleIds then hides rows by OrderID on the grid's collection view.
 * The view must be set before SetService, because every callback reaches the grid and its
 * Dispatcher through it.
 */
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using CommonServiceLocator;
using Puzzle.Predefine.Command;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Order;
using Puzzle.Predefine.Notifications;
using FilledReportModule.Views;
using Prism.Mvvm;


using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains;
using Puzzle.Predefine.Tools;

using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace FilledReportModule.ViewModels
{
    /// <summary>
    /// Dispose is the counterpart of SetService and detaches the handlers that SetService attached
    /// to the order service.
    /// </summary>
    public class FilledReportDetailViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Set by SetService and set to null by Dispose, so Reflash can only use it between those
        /// two calls.
        /// </summary>
        IOrderService _orderService;

        /// <summary>
        /// Static, so every instance shares one logger, and each constructor reassigns it; the
        /// static WriteLog reads it too.
        /// </summary>
        static ICommonLogs _logManager;

        /// <summary>
        /// The collection bound to the grid, newest row first. A reset replaces it with a new
        /// instance instead of clearing it, so the next load must set ItemsSource and the view
        /// filter again.
        /// </summary>
        ObservableCollection<ReportData> reportDatas = new ObservableCollection<ReportData>();
        /// <summary>
        /// One row per ReportID; a repeated ReportID updates the existing row in place instead of
        /// adding a second one.
        /// </summary>
        Dictionary<string, ReportData> dict_report = new Dictionary<string, ReportData>();
        /// <summary>
        /// Fills waiting for the next flush, keyed by ReportID. It is also the lock object that
        /// guards itself and _arWaitList.
        /// </summary>
        Dictionary<string, FilledReport> _mapWaitUpdate = new Dictionary<string, FilledReport>();

        /// <summary>
        /// Every row regardless of the column filters, oldest first. The filter dialogs take their
        /// choices from it, and FilterUpdate rebuilds reportDatas from it.
        /// </summary>
        List<ReportData> list_all_report = new List<ReportData>();
        
        /// <summary>
        /// Holds the waiting ReportIDs in arrival order, so a flush applies fills in the order they
        /// came in.
        /// </summary>
        List<string> _arWaitList = new List<string>();
        /// <summary>
        /// Runs DoUpdateFilledReport and is resumed when a batch of fills ends.
        /// </summary>
        Worker _DataUpdate = new Worker();
        /// <summary>
        /// Runs DoUpdateFilter and is resumed by FilterSummary.
        /// </summary>
        Worker _FilterUpdate = new Worker();

        private RelayCommand<object> _filterColumnCommand;
        public FilledReportDetailView view;

        //过滤
        List<string> _filterContact = new List<string>();
        /// <summary>
        /// As with _filterContact, an empty list means that column is not filtered; values are
        /// matched exactly against ShowAccount, and _filterExchange is matched against Exchange.
        /// </summary>
        List<string> _filterAccount = new List<string>();
        List<string> _filterExchange = new List<string>();

        private ICommand _filterCommand;
        /// <summary>
        /// Null shows every row; otherwise only rows whose OrderID is in it stay visible on the
        /// grid's collection view.
        /// </summary>
        private ObservableCollection<string> _visibleIds;

        /// <summary>
        /// Only fetches the logger and creates the dialog request; SetService attaches the service
        /// later.
        /// </summary>
        public FilledReportDetailViewModel()
        {
            _logManager = ServiceLocator.Current.GetInstance<ICommonLogsFactory>().GetInstance();
            this.FilterDialogConfirm = new InteractionRequest<FilterDialogConfirmNotification>();
        }

        #region 释放，刷新
        /// <summary>
        /// Stops both workers, detaches the three handlers and drops the service, then empties the
        /// row collections. An exception at any step skips the rest and is logged by message only.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // 停止更新线程
                _DataUpdate.Stop();
                _FilterUpdate.Stop();

                _orderService.OnFilledReport -= OnFilledReport;
                _orderService.OnReportReset -= OnReportReset;
                _orderService.OnAccountUpdate -= OnAccountUpdate;

                _orderService = null;

                reportDatas.Clear();
                dict_report.Clear();
                list_all_report.Clear();
            }
            catch(Exception exp)
            {
                _logManager.Error(string.Format("[{0}] {1}", "FilledReportDetailViewModel", exp.Message));
            }
        }

        /// <summary>
        /// Handlers are attached before the history query is sent, so fills reported while the
        /// history loads are already buffered by OnFilledReport.
        /// </summary>
        public void SetService()
        {
            IOrderServiceFactory factory = ServiceLocator.Current.GetInstance<IOrderServiceFactory>();
            _orderService = factory.FetchOrderService();
            _orderService.OnFilledReport += OnFilledReport;
            _orderService.OnReportReset += OnReportReset;
            _orderService.OnAccountUpdate += OnAccountUpdate;
            // Passes empty strings and SymbolType.None for every criterion and a fresh Guid string
            // on each request; OnQueryCompleted receives the result.
            _orderService.QueryFilledReport(string.Empty, SymbolType.None, string.Empty, string.Empty, Guid.NewGuid().ToString(), OnQueryCompleted);

            // Each worker is given the method it runs, and Pause and Resume calls elsewhere in
            // this class drive both.
            _DataUpdate.Start(DoUpdateFilledReport);
            _FilterUpdate.Start(DoUpdateFilter);
        }

        /// <summary>
        /// Reads the grid directly, so it must run on the UI thread. It does nothing while the grid
        /// is unbound. Otherwise it unbinds the grid, drops all rows and asks for the history
        /// again; OnQueryCompleted then rebuilds the rows and binds the grid.
        /// </summary>
        public void Reflash()
        {
            if(view.dataGrid.ItemsSource != null)
            {
                view.dataGrid.ItemsSource = null;
                reportDatas = new ObservableCollection<ReportData>();

                list_all_report.Clear();
                dict_report.Clear();
                
                _orderService.QueryFilledReport(string.Empty, SymbolType.None, string.Empty, string.Empty, Guid.NewGuid().ToString(), OnQueryCompleted);
            }
        }

        /// <summary>
        /// Runs on the order service's thread. Wait() blocks until the UI thread has detached the
        /// grid and cleared the collections, so they are not cleared while the grid or a filter
        /// is still reading them.
        /// </summary>
        void OnReportReset()
        {
            // ItemsSource is read through Invoke because a WPF control may only be read on its own
            // thread. If the grid is unbound, nothing is cleared and the stored rows stay.
            if (view.Dispatcher.Invoke(() => view.dataGrid.ItemsSource) != null)
            { 
                // 等待界面执行完后才会去更新数据，防止因移除数据后多线程造成数据操作崩溃问题
                view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        // Unbinding comes before clearing, so the grid never shows the emptied
                        // rows; the next load binds the new collection.
                        view.dataGrid.ItemsSource = null;

                        dict_report.Clear();
                        list_all_report.Clear();
                        reportDatas = new ObservableCollection<ReportData>();
                    })).Wait();
            }
        }

        /// <summary>
        /// Subscribed in SetService and removed in Dispose, but an account update changes nothing
        /// in this view.
        /// </summary>
        void OnAccountUpdate()
        {
        }

        /// <summary>
        /// Sorts the history newest first, resets the stored rows, and rebuilds them on the UI
        /// thread. If the grid is unbound and at least one fill arrived, it binds the grid with the
        /// VisibleIds filter. An empty result leaves the grid unbound until DoUpdateFilledReport
        /// binds it on the first flushed live fill. The summary view model then gets the same list.
        /// Exceptions inside the try are logged by message.
        /// </summary>
        void OnQueryCompleted(List<FilledReport> fillreports)
        {
            WriteLog(string.Format("[{0}-OnQueryCompleted] {1}", "FilledReportDetailViewModel", fillreports.Count.ToString()));
            try
            {
                // Descending by TransactDateTime, because y is compared with x. Example: fills at
                // 10:00 and 10:05 sort to [10:05, 10:00].
                fillreports.Sort(new Comparison<FilledReport>(delegate(FilledReport x, FilledReport y)
                {
                    return y.TransactDateTime.CompareTo(x.TransactDateTime);
                }));

                // Clears the old rows first, so a re-query replaces them instead of merging into
                // them.
                OnReportReset();

                // The stored rows are touched only on the UI thread, where live fills and the
                // filters touch them too.
                view.Dispatcher.Invoke(() =>
                {
                    foreach (FilledReport fr in fillreports)
                    {
                        ReportData reportData = null;
                        if (dict_report.ContainsKey(fr.ReportID))
                        {
                            reportData = dict_report[fr.ReportID];
                        }

                        if (reportData == null)
                        {
                            reportData = new ReportData(fr);
                            dict_report.Add(fr.ReportID, reportData);
                            // Inserting each row at index 0 of the newest-first list leaves
                            // list_all_report oldest first: [10:05, 10:00] becomes [10:00, 10:05],
                            // the same order that live fills produce by appending. reportDatas
                            // receives the rows newest first.
                            list_all_report.Insert(0, reportData);
                            reportDatas.Add(reportData);
                        }
                        else
                        {
                            // A ReportID that is already stored, such as a live fill flushed
                            // before the history arrived, keeps its row and takes the data from
                            // the query.
                            reportData.UpdateData(fr);
                        }
                    }
                });

                // Binds only while the grid is unbound and there is data. The filter is installed
                // at the same time because a replaced reportDatas has a default view without one.
                if(view.Dispatcher.Invoke(() => view.dataGrid.ItemsSource) == null && fillreports.Count > 0)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        view.dataGrid.ItemsSource = reportDatas;
                        var dataView = CollectionViewSource.GetDefaultView(reportDatas);
                        if (dataView != null)
                        {
                            // Reads VisibleIds each time the view evaluates a row, so a later
                            // change to VisibleIds takes effect once the view refreshes;
                            // DoUpdateFilter forces that refresh by assigning the filter again.
                            dataView.Filter = o =>
                            {
                                bool bRet = true;
                                ReportData data = o as ReportData;

                                if(VisibleIds == null)
                                {
                                    bRet = true;
                                }
                                else if (!VisibleIds.Contains(data.OrderID))
                                {
                                    bRet = false;
                                }

                                return bRet;
                            };
                        }
                    }));
                }

                // Passes the full, unfiltered list to the summary view model when the parent view
                // has one.
                if (view != null && view.parent != null && view.parent._summaryViewModel != null)
                {
                    view.parent._summaryViewModel.OnQueryCompleted(fillreports);
                }
            }
            catch (Exception e)
            {
                _logManager.Error(string.Format("[{0}] {1}", "FilledReportDetailViewModel", e.Message));
            }
        }

        /// <summary>
        /// Only buffers, under the lock, because it can run off the UI thread. The first fill for a
        /// ReportID waits, and later fills with the same ReportID are dropped until the next flush.
        /// Nothing is shown until a fill marked isLast resumes _DataUpdate. Example: fills A, B,
        /// A(isLast) queue A then B, keep the first A and resume the worker once.
        /// </summary>
        void OnFilledReport(FilledReport fr, string arg2, bool isLast)
        {
            WriteLog(string.Format("[{0}-OnFilledReport] {1}, {2}", "FilledReportDetailViewModel", fr.ReportID, isLast.ToString()));
            lock (_mapWaitUpdate)
            {
                if (!_mapWaitUpdate.ContainsKey(fr.ReportID))
                {
                    _arWaitList.Add(fr.ReportID);
                    _mapWaitUpdate.Add(fr.ReportID, fr);
                }
            }

            if (isLast)
            {
                _DataUpdate.Resume();
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Setting it, even to the same instance, refreshes the grid filter through FilterSummary;
        /// changing the contents of the same collection does not.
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

        // 可视项改变
        public void OnVisibleIdChanged()
        {
            FilterSummary(null);
        }
        #endregion

        #region 过滤
        public InteractionRequest<FilterDialogConfirmNotification> FilterDialogConfirm { get; private set; }
        

        /// <summary>
        /// Filters on ReportData.ProductName. Every assignment rebuilds the shown rows through
        /// FilterUpdate, even when SetProperty sees the same list and raises no change.
        /// </summary>
        public List<string> FilterContact
        {
            set
            {
                SetProperty(ref _filterContact, value);

                FilterUpdate();
            }
            get
            {
                return _filterContact;
            }
        }

        /// <summary>
        /// Filters on ShowAccount and rebuilds the rows on every assignment, in the same way.
        /// </summary>
        public List<string> FilterAccount
        {
            set
            {
                SetProperty(ref _filterAccount, value);

                FilterUpdate();
            }
            get
            {
                return _filterAccount;
            }
        }

        /// <summary>
        /// Filters on Exchange and rebuilds the rows on every assignment, in the same way.
        /// </summary>
        public List<string> FilterExchange
        {
            set
            {
                SetProperty(ref _filterExchange, value);

                FilterUpdate();
            }
            get
            {
                return _filterExchange;
            }
        }

        /// <summary>
        /// Created on first use; the command parameter is passed on to FilterColumn.
        /// </summary>
        public RelayCommand<object> FilterColumnCommand
        {
            get
            {
                if (_filterColumnCommand == null)
                {
                    _filterColumnCommand = new RelayCommand<object>(this.FilterColumn);
                }
                return _filterColumnCommand;
            }
        }

        /// <summary>
        /// Expects a two-element array: the column's ToggleButton and a key, either "Contract",
        /// "Account" or "Exchange"; anything else is ignored. For that column it lists the distinct
        /// values of the stored rows, pre-selects those in the current filter and opens the filter
        /// dialog. On confirm, the selection replaces that filter list. The toggle is checked
        /// whenever the dialog returns any selected item, confirmed or not.
        /// </summary>
        private void FilterColumn(object obj)
        {
            if (obj is Array && (obj as Array).Length == 2)
            {
                ToggleButton tb = (obj as Array).GetValue(0) as ToggleButton;

                if(tb != null)
                {
                    switch((obj as Array).GetValue(1) as string)
                    {
                        case "Contract":
                            // Choices come from list_all_report, so values of rows hidden by other
                            // filters are offered too. A filtered value that no row holds any more
                            // is not listed.
                            List<SimpleListItem> productGroupItems = list_all_report.Select(p => p.ProductName).Distinct().Select(p => new SimpleListItem(p)).ToList();
                            if (FilterContact.Count > 0)
                            {
                                foreach (var productGroupItem in productGroupItems)
                                {
                                    if (FilterContact.Contains(productGroupItem.Text))
                                    {
                                        productGroupItem.IsSelected = true;
                                    }
                                }
                            }

                            // A missing resource gives an empty title instead of null.
                            string title = Application.Current.TryFindResource("FilledReportModule.ProductName") as string;

                            this.FilterDialogConfirm.Raise(new FilterDialogConfirmNotification
                            {
                                Title = title == null ? string.Empty : title,
                                AllItems = new ObservableCollection<SimpleListItem>(productGroupItems)
                            },
                            (returned) =>
                            {
                                if (returned.Confirmed)
                                {
                                    // Assigns the property rather than the field, so its setter
                                    // rebuilds the rows.
                                    FilterContact = returned.SelectedItems.Select(p => p.Text).ToList();
                                }

                                tb.IsChecked = returned.SelectedItems.Count() > 0 ? true : false;
                            });
                            break;

                        case "Account":
                            List<SimpleListItem> accountItems = list_all_report.Select(p => p.ShowAccount).Distinct().Select(p => new SimpleListItem(p)).ToList();
                            if (FilterAccount.Count > 0)
                            {
                                foreach (var accountItem in accountItems)
                                {
                                    if (FilterAccount.Contains(accountItem.Text))
                                    {
                                        accountItem.IsSelected = true;
                                    }
                                }
                            }

                            {
                                title = Application.Current.TryFindResource("ReportModule.Account") as string;

                                this.FilterDialogConfirm.Raise(new FilterDialogConfirmNotification
                                {
                                    Title = title == null ? string.Empty : title,
                                    AllItems = new ObservableCollection<SimpleListItem>(accountItems)
                                },
                                (returned) =>
                                {
                                    if (returned.Confirmed)
                                    {
                                        FilterAccount = returned.SelectedItems.Select(p => p.Text).ToList();
                                    }
                                    tb.IsChecked = returned.SelectedItems.Count() > 0 ? true : false;
                                });
                            }
                            break;
                        
                            case "Exchange":
                            List<SimpleListItem> exchangeItems = list_all_report.Select(p => p.Exchange).Distinct().Select(p => new SimpleListItem(p)).ToList();
                            if (FilterExchange.Count > 0)
                            {
                                foreach (var exchangeItem in exchangeItems)
                                {
                                    if (FilterExchange.Contains(exchangeItem.Text))
                                    {
                                        exchangeItem.IsSelected = true;
                                    }
                                }
                            }

                            {
                                title = Application.Current.TryFindResource("ReportModule.Exchange") as string;

                                this.FilterDialogConfirm.Raise(new FilterDialogConfirmNotification
                                {
                                    Title = title == null ? string.Empty : title,
                                    AllItems = new ObservableCollection<SimpleListItem>(exchangeItems)
                                },
                                (returned) =>
                                {
                                    if (returned.Confirmed)
                                    {
                                        FilterExchange = returned.SelectedItems.Select(p => p.Text).ToList();
                                    }
                                    tb.IsChecked = returned.SelectedItems.Count() > 0 ? true : false;
                                });
                            }
                            break;
                            
                    }
                }                    
            }
        }

        /// <summary>
        /// Reruns FilterUpdate with the current filter lists.
        /// </summary>
        public ICommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    _filterCommand = new RelayCommand(this.FilterUpdate);
                }
                return _filterCommand;
            }
        }

        /// <summary>
        /// Rebuilds the bound collection from every stored row that passes ReportFilter.
        /// list_all_report is oldest first, so matches are added in reverse to keep the grid newest
        /// first: [10:00, 10:05, 10:10] is shown as [10:10, 10:05, 10:00]. The collection is
        /// cleared and refilled in place, so the binding and its view filter stay attached. It
        /// changes a bound collection, so it belongs on the UI thread.
        /// </summary>
        public void FilterUpdate()
        {
            List<ReportData> reports = new List<ReportData>();
            foreach (ReportData reportData in list_all_report)
            {
                if (ReportFilter(reportData))
                {
                    reports.Add(reportData);
                }
            }

            try
            {
                reportDatas.Clear();
                for (int i = reports.Count - 1; i >= 0; i--)
                {
                    reportDatas.Add(reports[i]);
                }
                
            }
            catch (Exception exp)
            {               
                // Type 3 routes the message to the logger's error level.
                WriteLog(exp.Message + Environment.NewLine + exp.StackTrace, 3);
            }
        }

        /// <summary>
        /// 根据过滤条件，更新界面显示
        /// </summary>
        /// <param name="obj"></param>
        private void FilterSummary(object obj)
        {
            // Skipped while the grid is unbound; the VisibleIds filter is installed when the grid
            // is bound. Otherwise the filter worker is resumed, and the refresh happens on its
            // loop.
            if (view.dataGrid.ItemsSource == null)
                return;

            _FilterUpdate.Resume();   
        }

        /// <summary>
        /// Pauses its own worker first, so the next pass waits for FilterSummary to resume it. Then
        /// it posts to the UI thread at Background priority. Assigning a new Filter makes the
        /// collection view re-check every row against the current VisibleIds.
        /// </summary>
        private void DoUpdateFilter()
        {
            _FilterUpdate.Pause();

            view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        var dataView = CollectionViewSource.GetDefaultView(reportDatas);
                        if (dataView != null)
                        {
                            if(VisibleIds != null)
                            {
                                WriteLog(string.Format("[FilledReport]-FilterSummary:{0}", VisibleIds.Count.ToString()));
                            }               

                            dataView.Filter = o =>
                            {
                                bool bRet = true;
                                ReportData data = o as ReportData;
                                if(VisibleIds == null)
                                {
                                    bRet = true;
                                }
                                else if (!VisibleIds.Contains(data.OrderID))
                                {
                                    bRet = false;
                                }

                                return bRet;
                            };
                        }
                    }));
        }

        /// <summary>
        /// Runs on the data worker after OnFilledReport resumes it. It takes the buffered fills in
        /// arrival order under the lock and empties the buffer, so fills arriving meanwhile wait
        /// for the next pass. The rows are then merged on the UI thread.
        /// </summary>
        private void DoUpdateFilledReport()
        {
            _DataUpdate.Pause();

            // With nothing buffered, the pass ends at once and the worker stays paused.
            if (_arWaitList.Count > 0)
            {
                List<FilledReport> filledReports = new List<FilledReport>();
                lock (_mapWaitUpdate)
                {
                    foreach (var key in _arWaitList)
                    {
                        if (_mapWaitUpdate.ContainsKey(key))
                        {
                            FilledReport fr = _mapWaitUpdate[key];
                            filledReports.Add(fr);
                        }
                    }

                    _arWaitList.Clear();
                    _mapWaitUpdate.Clear();
                }

                // The stored rows are touched only on the UI thread, where the filters and the
                // history load touch them too.
                view.Dispatcher.Invoke(() =>
                {
                    foreach (FilledReport fr in filledReports)
                    {
                        ReportData reportData = null;
                        if(dict_report.ContainsKey(fr.ReportID))
                        {
                            reportData = dict_report[fr.ReportID];
                        }
                        if (reportData == null)
                        {
                            reportData = new ReportData(fr);
                            dict_report.Add(fr.ReportID, reportData);
                            // New live rows are appended, which keeps list_all_report oldest
                            // first, while the shown copy gets them at index 0 so the newest is on
                            // top. A row that fails the column filters is stored but not shown
                            // until a FilterUpdate lets it in.
                            list_all_report.Add(reportData);
                        
                            if (ReportFilter(reportData))
                            {
                                // Posted rather than done inline, so it runs after this Invoke
                                // returns. FilterSummary then resumes the filter worker to refresh
                                // the VisibleIds filtering.
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                                {
                                    reportDatas.Insert(0, reportData);
                                    FilterSummary(null);
                                }));
                            }
                        }
                        else
                        {
                            // Existing rows are updated in place, including rows hidden by
                            // filters, and keep their position.
                            reportData.UpdateData(fr);
                        }                    
                    }
                });

                // If the grid is still unbound after this batch, it is bound to reportDatas, and
                // FilterSummary installs the VisibleIds filter through the filter worker.
                if (view.Dispatcher.Invoke(() => view.dataGrid.ItemsSource) == null)
                {
                    WriteLog(string.Format("[{0}-DoUpdateFilledReport] First", "FilledReportDetailViewModel"));
                    view.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        view.dataGrid.ItemsSource = reportDatas;
                        FilterSummary(null);
                    }));
                }
            }
        }

        /// <summary>
        /// A row passes when, for each of the three lists, the list is empty or contains the row's
        /// value, and all three checks must hold. Example: FilterAccount [A1] with FilterExchange
        /// empty shows every A1 row from any exchange. An object that is not a ReportData never
        /// passes.
        /// </summary>
        private bool ReportFilter(object o)
        {
            ReportData reportData = o as ReportData;
            if (reportData != null)
            {
                bool isVisible = true;
                if (isVisible && FilterContact.Count > 0 && !FilterContact.Contains(reportData.ProductName))
                {
                    isVisible = false;
                }

                if (isVisible && FilterAccount.Count > 0 && !FilterAccount.Contains(reportData.ShowAccount))
                {
                    isVisible = false;
                }

                if (isVisible && FilterExchange.Count > 0 && !FilterExchange.Contains(reportData.Exchange))
                {
                    isVisible = false;
                }

                return isVisible;
            }

            return false;
        }
        #endregion
        
        /// <summary>
        /// nType picks the sink: 0 writes to Trace, 2 logs a warning and 3 logs an error through
        /// the shared logger. Type 1, the default, and any other value write nothing.
        /// </summary>
        static public void WriteLog(string strMsg, int nType = 1)
        {
            switch (nType)
            {
                case 0:                    
                    Trace.WriteLine(strMsg);
                    break;

                case 3:
                    _logManager.Error(strMsg);
                    break;

                case 2:                    
                    _logManager.Warn(strMsg);
                    break;
            }
            
        }

        #region 窗口菜单
        /// <summary>
        /// Nothing is stored for this view: the setting string is always empty, and
        /// SetSettingString and SetGroupGuid ignore their arguments.
        /// </summary>
        public string GetSettingString()
        {
            return String.Empty;
        }

        public void SetSettingString(string setting)
        {

        }

        public void SetGroupGuid(Guid guid)
        { 
        }

        #endregion

    }
}
