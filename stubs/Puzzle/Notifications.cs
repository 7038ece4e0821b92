// Stand-in for the host's filter dialog and its notification (Puzzle.Predefine.Notifications), which no
// registry serves here.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Prism.Mvvm;

namespace Puzzle.Predefine.Notifications
{
    /// <summary>
    /// One choice of a filter dialog.
    /// </summary>
    public class SimpleListItem : BindableBase
    {
        private bool _isSelected;

        public SimpleListItem(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }

    /// <summary>
    /// What a filter dialog shows and answers: its choices, and whether the user confirmed them.
    /// </summary>
    public class FilterDialogConfirmNotification
    {
        public string Title { get; set; }

        public ObservableCollection<SimpleListItem> AllItems { get; set; }

        public bool Confirmed { get; set; }

        /// <summary>
        /// The items whose IsSelected is set, confirmed or not.
        /// </summary>
        public IEnumerable<SimpleListItem> SelectedItems
        {
            get { return AllItems.Where(item => item.IsSelected); }
        }
    }

    /// <summary>
    /// The host's filter dialog: a check box for each item, OK to confirm and Cancel.
    /// </summary>
    public class FilterDialogWindow : Window
    {
        public FilterDialogWindow(FilterDialogConfirmNotification notification)
        {
            Title = notification.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            StackPanel items = new StackPanel { Margin = new Thickness(10) };
            foreach (SimpleListItem item in notification.AllItems)
            {
                CheckBox box = new CheckBox { Content = item.Text, Margin = new Thickness(2) };
                box.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(SimpleListItem.IsSelected)) { Source = item, Mode = BindingMode.TwoWay });
                items.Children.Add(box);
            }

            Button ok = new Button { Content = "OK", MinWidth = 60, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) =>
            {
                notification.Confirmed = true;
                Close();
            };
            Button cancel = new Button { Content = "Cancel", MinWidth = 60, Margin = new Thickness(5), IsCancel = true };

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            StackPanel panel = new StackPanel { MinWidth = 200 };
            panel.Children.Add(new ScrollViewer { Content = items, MaxHeight = 400 });
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
