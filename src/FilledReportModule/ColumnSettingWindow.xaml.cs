/*
 * Lets the user choose which text columns of a report grid are visible. The constructor copies
 * each titled DataGridTextColumn of the passed grid into two parallel lists, one of header text
 * and one of visibility. On Loaded those lists fill the shared colDatas collection, which the
 * window's own grid shows as name and checkbox rows. Ticking a box asks the owning detail view to
 * reapply the settings to the grid, but the last ticked box cannot be cleared. The two buttons
 * show a restart notice, and the second also asks for the position order to be reset and then
 * closes the window.
 */
using Puzzle.Predefine.Interfaces.Services.Order;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using I4Framework;
using I4Framework.Define;
using System.ComponentModel;
using TCoreAPI;
using FilledReportModule.Views;

namespace FilledReportModule
{
    public partial class ColumnSettingWindow : Window, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            { PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName)); }
        }

        private UserControl parent = null;

        private DataGrid UDataGrid;

        /// <summary>
        /// Static, so every instance of this window shares and overwrites the same rows; the Loaded
        /// handler clears and refills it from this window's own lists.
        /// </summary>
        public static ObservableCollection<ColumnData> colDatas = new ObservableCollection<ColumnData>();
        /// <summary>
        /// Parallel to list_column: the entry at index i here is the header of the column whose
        /// visibility is list_column[i].
        /// </summary>
        public List<string> list_column_order = new List<string>();
        public List<bool> list_column = new List<bool>();

        public ColumnSettingWindow(UserControl p, DataGrid datagrid)
        {
            try
            {
                InitializeComponent();

                parent = p;

                UDataGrid = datagrid;

                this.DataContext = this;

                this.Owner = Application.Current.MainWindow;

                this.Icon = Application.Current.MainWindow.Icon;

                myDataGrid.ItemsSource = colDatas;

                this.Loaded += ColumnSettingWindow_Loaded;

                // With no parent view both lists stay empty, so the window opens with no rows.
                if (p != null)
                {
                    foreach (DataGridColumn col in datagrid.Columns)
                    {
                        DataGridTextColumn tc = col as DataGridTextColumn;

                        if (null != tc)
                        {
                            // Columns with a null or empty header, and any column that is not a
                            // DataGridTextColumn, are left out, so a row index need not match the
                            // grid's column index; e.g. grid [text "Qty", template column, text
                            // "Price"] gives rows 0 "Qty" and 1 "Price".
                            if (tc.Header != null && !string.IsNullOrEmpty(tc.Header.ToString()))
                            {
                                list_column_order.Add(tc.Header.ToString());

                                if (tc.Visibility == System.Windows.Visibility.Visible)
                                {
                                    list_column.Add(true);
                                }
                                else
                                {
                                    list_column.Add(false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so the constructor never throws; the lists
                // keep whatever was added before the failure.
                Func.SystemLogger(LogStatus.Error, this, ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void ColumnSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ReloadColumns();
        }

        private void ReloadColumns()
        {
            try
            {
                // Clearing first stops rows left by an earlier instance, which shares colDatas,
                // from piling up.
                colDatas.Clear();

                // Loops over list_column_order's count and reads list_column with the same index;
                // the constructor always adds to both lists together, so the counts match.
                for (int i = 0; i < list_column_order.Count; i++)
                {
                    string name = list_column_order[i];
                    bool value = list_column[i];
                    colDatas.Add(new ColumnData(name, value));
                }
            }
            catch (Exception ex)
            {
                Func.SystemLogger(LogStatus.Error, this, ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Wires the close button and title-bar dragging through the template parts named
        /// PART_Close and PART_TITLEBAR; if the template lacks either part, that behaviour is
        /// simply absent.
        /// </summary>
        public override void OnApplyTemplate()
        {
            Button btn_close = GetTemplateChild("PART_Close") as Button;
            if (btn_close != null)
                btn_close.Click += btn_close_Click;

            Border bdr = GetTemplateChild("PART_TITLEBAR") as Border;
            if (bdr != null)
                bdr.MouseLeftButtonDown += bdr_MouseLeftButtonDown;
        }

        private void bdr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left mouse button is down, which this handler's
            // event guarantees.
            this.DragMove();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            // Reads colDatas, so it relies on the clicked box's new state having already reached
            // its ColumnData row.
            bool check_any = false;

            foreach (ColumnData data in colDatas)
            {
                if (data.Check)
                {
                    check_any = true;
                    break;
                }
            }

            // If the click cleared the last ticked row, the box is ticked again, so at least one
            // column stays selected and the parent is not told to change the grid.
            if (!check_any)
            {
                chk.IsChecked = true;
            }
            else
            {
                // Only a FilledReportDetailView parent is told about the change; any other parent
                // gets nothing.
                FilledReportDetailView tv = parent as FilledReportDetailView;

                if (tv != null)
                {
                    // modify DataGrid
                    tv.ModifyColumnSetting(UDataGrid);
                }
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // The action is chosen by the sender's Tag, whether a Button or a CheckBox raised the
            // click; any tag other than "1" takes the reset path.
            string tag = "";
            if (sender is Button button)
            {
                tag = button.Tag.ToString();
            }

            if (sender is CheckBox box)
            {
                tag = box.Tag.ToString();
            }

            FilledReportDetailView tv = parent as FilledReportDetailView;

            // Tag "1" only shows a notice that the change takes effect after a restart; the window
            // stays open.
            if (tag == "1")
            {
                // 固定欄設定
                DialogWindow w = new DialogWindow(false)
                {
                    Owner = Application.Current.MainWindow,
                    txtBlock1 = { Text = Func.GetResource("NewOrderBox.k513", "重启软件后生效!").ToString().Replace(@"\n", Environment.NewLine) }
                };

                // With the No button collapsed, the dialog works as a single-button message.
                w.btn_no.Visibility = Visibility.Collapsed;
                w.ShowDialog();
            }
            else
            {
                // The reset message is sent only when this window edits the detail view's main
                // dataGrid; other grids go straight to the notice.
                if (tv != null && UDataGrid == tv.dataGrid)
                {
                    // 順序還原, 必須透過BindableListWrapper來作
                    Func.SendMessage(this, MessageType.System, null, "PositionTracker_ResetToDefault");
                }

                DialogWindow w = new DialogWindow(false)
                {
                    Owner = Application.Current.MainWindow,
                    txtBlock1 = { Text = Func.GetResource("NewOrderBox.k514", "重启软件后整数 / 小数设定生效!").ToString().Replace(@"\n", Environment.NewLine) }
                };

                w.btn_no.Visibility = Visibility.Collapsed;
                w.ShowDialog();

                // Runs only after the modal notice is dismissed, since ShowDialog blocks until
                // then.
                this.Close();
            }
        }
    }

    /// <summary>
    /// One row of the column list: a column header and whether that column is shown. Both setters
    /// raise PropertyChanged only when the value really changes.
    /// </summary>
    public class ColumnData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            { 
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propName)); 
            }
        }

        private bool _Check;
        private string _Name;

        /// <summary>
        /// check is the initial checked state of the column.
        /// </summary>
        public ColumnData(string name, bool check)
        {
            _Name = name;
            _Check = check;
        }

        /// <summary>
        /// Always reads as an empty string; assignments are ignored.
        /// </summary>
        public string RowTitle
        {
            get { return ""; }
            set { }
        }

        public bool Check
        {
            get { return _Check; }
            set
            {
                if (_Check == value)
                    return;

                _Check = value;
                Notify(nameof(Check));
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name == value) 
                    return;

                _Name = value;
                Notify(nameof(Name));
            }
        }
    }
}
