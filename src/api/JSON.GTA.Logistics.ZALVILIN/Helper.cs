/*
 * Holds the plug-in's name and builds the four server URLs from the ServerUrl setting. It also
 * parses server replies and makes sure an account exists before work goes on, opening the login
 * window only when none is saved.
 */
using JSON.GTA.Logistics.ZALVILIN.Properties;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public static class Helper
    {
        public const string LogisticserName = "ZALVILIN";

        public static string ChannelsUrl { get { return Settings.Default.ServerUrl + "/getProductList.htm"; } }

        public static string orderUrl { get { return Settings.Default.ServerUrl + "/createOrderApi.htm"; } }

        public static string PostOrderUrl { get { return Settings.Default.ServerUrl + "/postOrderApi.htm"; } }

        public static string LoginUrl { get { return Settings.Default.ServerUrl + "/selectAuth.htm"; } }

        //服务器的回应, 可能使用单引号
        public static JObject GetResult(string json)
        {
            // Newtonsoft's JObject.Parse accepts single-quoted names and strings and throws on
            // malformed text, which LoginWindow's catch shows as a message.
            return JObject.Parse(json);
        }

        //已保存帐号, 否则登录
        public static bool Verification()
        {
            // The || short-circuits, so the login dialog opens only when CusIdToken is null, and
            // its result decides the return value.
            return new CusIdAndToken().CusIdToken != null || LoginWindow.Login();
        }
    }
}
