/*
 * Saves the login as one settings string joined with '|' and reads it back split into its parts,
 * or null when nothing is saved.
 */
using JSON.GTA.Logistics.ZALVILIN.Properties;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public class CusIdAndToken
    {
        //{ customer_userid, customer_id, 用户名 }, 未保存时为null
        public string[] CusIdToken
        {
            get
            {
                string account = Settings.Default.Account;
                return string.IsNullOrEmpty(account) ? null : account.Split('|');
            }
        }

        public static void Save(string customerUserId, string customerId, string userName)
        {
            // A '|' inside any of the three values would split into more than three parts when
            // read back.
            Settings.Default.Account = string.Join("|", customerUserId, customerId, userName);
            Settings.Default.Save();
        }
    }
}
