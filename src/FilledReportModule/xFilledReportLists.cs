using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Mvvm;
using Puzzle.Predefine.Interfaces.Services.Order;
using TCoreAPI;
using Puzzle.Predefine.Domains.Services.Order;

namespace FilledReportModule
{
    /// <summary>
    /// 資料樣板範本說明：
    /// 0.目的：把主畫面、模組畫面和出資料的控制端做出一套正規流程。
    /// 1.設計流程：先由出資料端（控制端）編出一個類別A的ObservableCollection資料集合，
    /// 若有改變過資料集合，則引發VM中資料集合A內容的傳遞，將正確資料塞入VM中A的資料集合內，原來的萬用排版方式不變。
    /// 2.此範本是給模組歷史回報的畫面使用。
    /// </summary>
    public class xFilledReportLists<T> : BindableBase where T : IReportTemplate
    {
        private ObservableCollection<T> _filledReportList;

        public ObservableCollection<T> FilledReportList
        {
            get => _filledReportList;
            set => SetProperty(ref _filledReportList, value);
        }

        //重置
        public void ReportReset()
        {
            // FilledReportList ends up null rather than empty, so bindings see no collection until
            // a new one is assigned. The keyed dictionary and the temporary list are emptied
            // alongside it.
            _filledReportDict.Clear();
            FilledReportList = null;

            _filledReportListTemp = new ObservableCollection<T>();
        }

        #region 依settlementDate & market轉換成要顯示的apView, 將會更改data binding對象
        private ObservableCollection<T> _filledReportListTemp = new ObservableCollection<T>();
        //儲存暫時所有現貨回報，篩選使用

        //原始成交回報，以ReportID為key
        private readonly Dictionary<string, T> _filledReportDict = new Dictionary<string, T>();

        /// <summary>
        /// A new report goes at the end when it comes from the history query, at the top when it is
        /// live (the newest first).
        /// </summary>
        public void Feed(T report, string reportId, bool isLast, bool fromQuery)
        {
            Keep(report, reportId, isLast, fromQuery ? _filledReportListTemp.Count : 0);
        }

        /// <summary>
        /// A new report goes directly after parentReport.
        /// </summary>
        public void Feed(T report, string reportId, bool isLast, T parentReport)
        {
            Keep(report, reportId, isLast, _filledReportListTemp.IndexOf(parentReport) + 1);
        }

        /// <summary>
        /// Keeps the report under reportId: a known reportId replaces the stored report in place, a
        /// new one goes in at index. On isLast the bound list becomes a new copy of the temporary
        /// list, so that bindings take it.
        /// </summary>
        private void Keep(T report, string reportId, bool isLast, int index)
        {
            if (_filledReportDict.TryGetValue(reportId, out T stored))
                _filledReportListTemp[_filledReportListTemp.IndexOf(stored)] = report;
            else
                _filledReportListTemp.Insert(index, report);
            _filledReportDict[reportId] = report;

            if (isLast)
                FilledReportList = new ObservableCollection<T>(_filledReportListTemp);
        }

        #endregion

    }
}
