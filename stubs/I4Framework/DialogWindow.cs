// Stand-in for the host framework's message window (I4Framework), which no registry serves here.
using System.Windows;
using System.Windows.Controls;

namespace I4Framework
{
    /// <summary>
    /// A small modal message: the text txtBlock1, an OK button that closes the window and a second
    /// button, btn_no, that callers may hide.
    /// </summary>
    public class DialogWindow : Window
    {
        public TextBlock txtBlock1 = new TextBlock { Margin = new Thickness(10), TextWrapping = TextWrapping.Wrap };
        public Button btn_no = new Button { Content = "No", MinWidth = 60, Margin = new Thickness(5), IsCancel = true };

        /// <summary>
        /// The host's flag is taken and not used here.
        /// </summary>
        public DialogWindow(bool flag)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;

            Button ok = new Button { Content = "OK", MinWidth = 60, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) => Close();
            btn_no.Click += (s, e) => Close();

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(btn_no);

            StackPanel panel = new StackPanel { MinWidth = 240 };
            panel.Children.Add(txtBlock1);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
