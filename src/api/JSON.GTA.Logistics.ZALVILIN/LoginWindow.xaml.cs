/*
 * Shows a modal login dialog that checks the user name and password with a GET request to the
 * server. On success it saves the returned ids through CusIdAndToken and closes with a true
 * result. Login can be called from any thread; off the UI thread it calls itself again through the
 * application's dispatcher, so the window is created on the UI thread.
 */
using System;
using System.Net;
using System.Web;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        public static bool Login()
        {
            if (Application.Current.IsUIThread())
            {
                return new LoginWindow().ShowDialog() == true;
            }
            else
            {
                // Dispatcher.Invoke blocks this thread until the dialog closes and returns the
                // boxed bool, hence the cast.
                return (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(Login));
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(UserName.Text))
            {
                MessageBoxHelper.ShowDialogMessage("请输入用户名", this);
                return;
            }

            try
            {
                using (var web = new WebClient())
                {
                    // Both values are URL-encoded, so a space or '&' in them cannot break the
                    // query string.
                    var result = Helper.GetResult(web.DownloadString(Helper.LoginUrl
                        + "?username=" + HttpUtility.UrlEncode(UserName.Text)
                        + "&password=" + HttpUtility.UrlEncode(Password.Password)));

                    // The third argument makes the comparison ignore case, so "True" also counts;
                    // any other ack shows the wrong-credentials message.
                    if (string.Compare(result["ack"].ToString(), "true", true) == 0)
                    {
                        CusIdAndToken.Save(result.Value<string>("customer_userid"),
                            result.Value<string>("customer_id"), UserName.Text);
                        // Setting DialogResult closes the window, and ShowDialog in Login then
                        // returns true.
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBoxHelper.ShowDialogMessage("用户名或密码错误", this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Network and parse errors show their message and leave the window open for
                // another try.
                MessageBoxHelper.ShowDialogMessage(ex.Message, this);
            }
        }
    }
}
