using System.Windows.Controls;
using I4Framework;
using FilledReportModule.ViewModels;

namespace FilledReportModule.Views
{
    /// <summary>
    /// The module's widget: a switch between the detail view and the summary view.
    /// </summary>
    [View]
    public partial class FilledReportView : UserControl
    {
        /// <summary>
        /// The detail view model hands the queried history on to the summary through this field.
        /// </summary>
        public FilledReportSummaryViewModel _summaryViewModel;

        public FilledReportView()
        {
            FilledReportViewModel viewModel = new FilledReportViewModel();
            DataContext = viewModel;

            InitializeComponent();

            detailView.parent = this;
            _summaryViewModel = (FilledReportSummaryViewModel)summaryView.DataContext;
            FilledReportDetailViewModel detailViewModel = (FilledReportDetailViewModel)detailView.DataContext;

            // The detail's query feeds the summary, so the summary is ready first.
            _summaryViewModel.SetService();
            detailViewModel.SetService();

            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(FilledReportViewModel.VisibleOrderIDs))
                {
                    _summaryViewModel.VisibleIds = viewModel.VisibleOrderIDs;
                    detailViewModel.VisibleIds = viewModel.VisibleOrderIDs;
                }
            };

            Unloaded += (sender, e) =>
            {
                _summaryViewModel.Dispose();
                detailViewModel.Dispose();
            };
        }
    }
}
