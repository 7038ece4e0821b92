/*
 * Holds the state of the filled-report window: which of two views, detail or summary, is selected,
 * and a set of visible order IDs. SelectedView drives DetailVisible, which is true only while the
 * detail label is selected. Settings are saved as JSON of the whole object, and only SelectedView
 * is read back from them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Prism.Mvvm;
using Prism.Regions;
using Puzzle.Predefine.Utilities;
using Puzzle.Predefine.Interfaces;
using Puzzle.Interfaces.Infrastructure;
using I4Framework.Define;
using Puzzle.Predefine;

namespace FilledReportModule.ViewModels
{
    public class FilledReportViewModel : BindableBase, IMasterWidget, IDisposable, IChannelObject
    {
        /// <summary>
        /// Only stored here, with a change notice on each set.
        /// </summary>
        private ObservableCollection<string> _VisibleOrderIDs;
        
        private IMdiWindow mdiWindow = null; 
        public IMdiWindow MdiWindow
        {
            get { return this.mdiWindow; }
        }
        #region Property
        private bool _detailVisible;

        private string _selectedView;
        /// <summary>
        /// Resource keys that the constructor replaces with the resource text when it finds one.
        /// SelectedView compares against the result.
        /// </summary>
        private string _detailString = "FilledReportModule.Detail";
        private string _summaryString = "FilledReportModule.Summary";
        public string Tag
        {
            get { return _tag; }
            set { SetProperty(ref this._tag, value); }
        }

        public ObservableCollection<string> VisibleOrderIDs
        {
            get { return this._VisibleOrderIDs; }
            set { this.SetProperty(ref this._VisibleOrderIDs, value); }
        }

        public bool DetailVisible
        {
            get { return _detailVisible; }
            set
            {
                SetProperty(ref _detailVisible, value);
            }
        }

        /// <summary>
        /// DetailVisible turns true only when the value equals the detail label exactly. Any other
        /// value, null included, selects the summary.
        /// </summary>
        public string SelectedView
        {
            get { return _selectedView; }
            set
            {
                SetProperty(ref _selectedView, value);
                if (value == _detailString)
                {
                    DetailVisible = true;
                }
                else
                {
                    DetailVisible = false;
                }
            }
        }
        private List<string> _switchViewItemList;

        public List<string> SwitchViewItemList
        {
            get { return _switchViewItemList; }
            set { SetProperty(ref _switchViewItemList, value); }
        }

        private ICommonLogs _logManager;
        private string _tag;
        #endregion
        public FilledReportViewModel()
        {
            // If the lookup throws, both labels keep their key text, and the view switch still
            // works with those strings.
            try
            {
                // try to find the binding resource.
                _detailString = Application.Current.FindResource(_detailString) as string;
                _summaryString = Application.Current.FindResource(_summaryString) as string;
            }
            catch
            { }

            // The first item is the detail label. _selectedView is set without the setter, so
            // DetailVisible is set to true directly to match it.
            SwitchViewItemList = new List<string>() { _detailString, _summaryString };
            DetailVisible = true;
            _selectedView = SwitchViewItemList.FirstOrDefault();

            ICommonLogsFactory commonLogsFactory = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICommonLogsFactory>();
            _logManager = commonLogsFactory.GetInstance();
        }

        /// <summary>
        /// Serializes the whole view model. On failure it logs the error and returns an empty
        /// string.
        /// </summary>
        public string GetSettingString()
        {
            try
            {
                return Utility.SerializableToJson(this);
            }
            catch (Exception e)
            {
                _logManager.Error(string.Format("[{0}] {1}", nameof(FilledReportViewModel), e.Message));
                return string.Empty;
            }
        }

        public void SetSettingString(string setting)
        {
            try
            {
                // Only SelectedView is copied, and it goes through the setter so that
                // DetailVisible follows. Bad input is logged, and the current view stays as it is.
                FilledReportViewModel viewModel = Utility.DeserializableFromJson<FilledReportViewModel>(setting);
                this.SelectedView = viewModel.SelectedView;
            }
            catch (Exception e)
            {
                _logManager.Error(string.Format("[{0}] {1}", nameof(FilledReportViewModel), e.Message));
            }
        }

        public void SetChannelId(Guid guid) {}

        public Guid GetChannelId()
        {
            return Guid.Empty;
        }

        public void SetMdiWindow(IMdiWindow mdiWindow)
        {
            this.mdiWindow = mdiWindow;
        }

        /// <summary>
        /// Holds no subscriptions or timers, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
