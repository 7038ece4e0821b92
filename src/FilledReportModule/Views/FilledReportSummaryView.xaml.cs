using System.Windows.Controls;
using FilledReportModule.ViewModels;

namespace FilledReportModule.Views
{
    /// <summary>
    /// The fills as a security, symbol, side-and-price and fill tree with buy and sell totals; the
    /// view model fills the grid.
    /// </summary>
    public partial class FilledReportSummaryView : UserControl
    {
        public FilledReportSummaryView()
        {
            InitializeComponent();

            FilledReportSummaryViewModel viewModel = new FilledReportSummaryViewModel();
            viewModel.view = this;
            DataContext = viewModel;
        }
    }
}
