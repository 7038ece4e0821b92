using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Puzzle.Predefine.Notifications;
using FilledReportModule.ViewModels;

namespace FilledReportModule.Views
{
    /// <summary>
    /// One row a fill, newest first, with pick-list filters on the account, product and exchange
    /// columns.
    /// </summary>
    public partial class FilledReportDetailView : UserControl
    {
        /// <summary>
        /// The widget that holds this view; set by it.
        /// </summary>
        public FilledReportView parent;

        private readonly FilledReportDetailViewModel viewModel;

        public FilledReportDetailView()
        {
            InitializeComponent();

            viewModel = new FilledReportDetailViewModel();
            viewModel.view = this;
            DataContext = viewModel;

            viewModel.FilterDialogConfirm.Raised += (sender, e) =>
            {
                new FilterDialogWindow((FilterDialogConfirmNotification)e.Context) { Owner = Window.GetWindow(this) }.ShowDialog();
                e.Callback();
            };
        }

        /// <summary>
        /// Shows each text column whose header is checked in the column settings and collapses
        /// each that is not; a column the settings do not list stays as it is.
        /// </summary>
        public void ModifyColumnSetting(DataGrid grid)
        {
            foreach (DataGridTextColumn column in grid.Columns.OfType<DataGridTextColumn>())
            {
                ColumnData data = ColumnSettingWindow.colDatas.FirstOrDefault(c => c.Name == column.Header?.ToString());
                if (data != null)
                {
                    column.Visibility = data.Check ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private void FilterColumn_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toggle = (ToggleButton)sender;
            viewModel.FilterColumnCommand.Execute(new object[] { toggle, toggle.Tag });
        }

        private void ColumnSetting_Click(object sender, RoutedEventArgs e)
        {
            new ColumnSettingWindow(this, dataGrid).ShowDialog();
        }

        private void Reflash_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Reflash();
        }
    }
}
