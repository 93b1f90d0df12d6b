// Stand-in for the JSON.GTA host's control library: plain windows and dialogs built in code.
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    public class BaseWindow : Window
    {
    }

    public class ImageButton : Button
    {
    }

    public static class MessageBoxHelper
    {
        public static void ShowDialogMessage(string message, Window owner)
        {
            if (owner == null) MessageBox.Show(message);
            else MessageBox.Show(owner, message);
        }

        public static bool Confirm(string message)
        {
            return MessageBox.Show(message, "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }
    }

    public static class InputDialog
    {
        public static bool ShowInputDialog<T>(string title, ref T value)
        {
            TextBox input = new TextBox { Text = Convert.ToString(value) };
            Window dialog = new Window();
            Fill(dialog, title, input);

            if (dialog.ShowDialog() != true) return false;

            try
            {
                value = (T)Convert.ChangeType(input.Text, typeof(T));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        //标题, 输入项, 确定/取消
        internal static void Fill(Window dialog, string title, params UIElement[] items)
        {
            dialog.Title = title;
            dialog.Width = 320;
            dialog.SizeToContent = SizeToContent.Height;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            foreach (var item in items) panel.Children.Add(item);

            Button ok = new Button { Content = "确定", IsDefault = true, Margin = new Thickness(0, 10, 0, 0) };
            ok.Click += (s, e) => dialog.DialogResult = true;
            panel.Children.Add(ok);
            panel.Children.Add(new Button { Content = "取消", IsCancel = true });
            dialog.Content = panel;
        }
    }

    public class FindAndReplace : Window
    {
        private readonly TextBox _find = new TextBox();
        private readonly TextBox _replace = new TextBox();

        public FindAndReplace()
        {
            InputDialog.Fill(this, "查找替换",
                new Label { Content = "查找" }, _find, new Label { Content = "替换为" }, _replace);
        }

        public string Executed(string source)
        {
            if (string.IsNullOrEmpty(source) || _find.Text.Length == 0) return source;
            return source.Replace(_find.Text, _replace.Text);
        }
    }
}
