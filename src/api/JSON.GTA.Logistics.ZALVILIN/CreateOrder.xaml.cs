/*
 * WPF dialog that submits a batch of LogisticsOrder2 records as shipping orders to a remote
 * service. Its nested ViewModel wraps each record in an Order row, downloads the channel list once
 * the window has loaded, and maps each order's old shipping way to one of those channels. The
 * button handlers let the user edit declaration values in bulk, reset or remove rows, and submit
 * one row or all rows. Network calls go through ThreadProxy, whose callbacks update the rows or
 * close the window. ShowDialog returns true only after every row has been submitted and then
 * removed from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.ControlLibrary;
using System.ComponentModel;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using JSON.GTA.API.Contract;
using System.Windows.Controls;
using JSON.GTA.Logistics.ZALVILIN.Properties;
using JSON.GTA.ShippingInfo;
using System.Web;
using System.Net;
using Newtonsoft.Json;
using JSON.GTA.CommonTypes.ShippingInfo;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Holds the state that the window, its bindings and the network calls share: the wrapped
        /// Order rows, the downloaded Channels and the wait indicator. Property setters raise
        /// PropertyChanged only when the value actually changes, which updates the bound controls.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Kept so the view model can close the dialog by setting DialogResult when loading
            /// channels fails.
            /// </summary>
            private readonly CreateOrder _owner;
            private ReadOnlyCollection<string> _configs;
            private ReadOnlyCollection<Channel> _channels;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Copying the delegate into a local first means a handler that unsubscribes between
            /// the null check and the call cannot cause a NullReferenceException.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Source keeps the original records because MappingWays reads their old shipping ways
            /// and submit writes the new logistics result back into them. Hooking Loaded, rather
            /// than loading here, delays the download until the window exists, so the callback can
            /// close it through DialogResult.
            /// </summary>
            public ViewModel(CreateOrder owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
            {
                _owner = owner;
                ShopType = type;
                Source = datas;
                List<Order> orderes = new List<Order>();

                foreach (var item in datas)
                {
                    orderes.Add(new Order(item));
                }

                Orders = new ObservableCollection<Order>(orderes);
                owner.Loaded += new RoutedEventHandler(owner_Loaded);
            }

            void owner_Loaded(object sender, RoutedEventArgs e)
            {
                // ThreadProxy runs GetLogisticsWays and passes its return value or its exception
                // to GetLogisticsWayCallback.
                ThreadProxy.Execute(this.GetLogisticsWays, this.GetLogisticsWayCallback);
            }

            /// <summary>
            /// There are three outcomes: an exception shows its message and closes the dialog with
            /// false, a null result also closes it with false, and a channel array is stored and
            /// then used to map the orders.
            /// </summary>
            void GetLogisticsWayCallback(ThreadProxyCallbackResult obj)
            {
                if (obj.HasError)
                {
                    MessageBoxHelper.ShowDialogMessage(obj.Error.Message, null);
                    this._owner.DialogResult = false;
                }
                else
                {
                    Channel[] channels = obj.Result as Channel[];
                    // GetLogisticsWays returns null when Helper.Verification fails, so the dialog
                    // closes without a message.
                    if (channels == null) this._owner.DialogResult = false;
                    else
                    {
                        Channels = new ReadOnlyCollection<Channel>(channels);
                        // This must come after Channels is assigned, because MappingWays looks up
                        // channel names in that collection.
                        this.MappingWays();
                    }
                }
            }

            /// <summary>
            /// Downloads a JSON array from Helper.ChannelsUrl and turns each element into a
            /// Channel. The wait indicator is shown for the whole call.
            /// </summary>
            private Channel[] GetLogisticsWays()
            {
                IsWaiting = true;
                WaitMessage = Lang.LoadingShippingWays;

                try
                {
                    if (Helper.Verification())
                    {
                        using (var web = new WebClient())
                        {
                            // The array is read by position, so an element such as
                            // {"product_id":"12","product_shortname":"EMS"} becomes a Channel with
                            // Id "12" and Name "EMS".
                            var channels = JArray.Parse(web.DownloadString(Helper.ChannelsUrl));

                            Channel[] results = new Channel[channels.Count];

                            for (int i = 0; i < results.Length; i++)
                            {
                                results[i] = new Channel();
                                // Only Id and Name are read, so the post account and return office
                                // fields stay null on these channels.
                                results[i].Id = channels[i].Value<string>("product_id");
                                results[i].Name = channels[i].Value<string>("product_shortname");
                            }

                            return results;
                        }
                    }
                    else return null;
                }
                finally
                {
                    // Because this runs in finally, the wait indicator is cleared even when the
                    // download or the parse throws. The exception still propagates to the callback
                    // as an error.
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                }
            }

            public ShopType ShopType { get; private set; }

            public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }

            public ObservableCollection<Order> Orders { get; private set; }

            public ReadOnlyCollection<string> Configs
            {
                get { return _configs; }
                set
                {
                    if (_configs != value)
                    {
                        _configs = value;
                        OnPropertyChanged("Configs");
                    }
                }
            }

            /// <summary>
            /// Bound channel list. MappingWays and the request builder read channels from it.
            /// </summary>
            public ReadOnlyCollection<Channel> Channels
            {
                get { return _channels; }
                set
                {
                    if (_channels != value)
                    {
                        _channels = value;
                        OnPropertyChanged("Channels");
                    }
                }
            }

            private bool _isWaiting;

            /// <summary>
            /// Bound flag that is set around network work so the UI can show that it is busy.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private string _waitMessage;

            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// Submits one row. The result is whatever submit returns, and SubmitCallback uses it
            /// to decide whether to offer removal.
            /// </summary>
            public bool Submit(Order data)
            {
                IsWaiting = true;
                bool result = submit(data);
                IsWaiting = false;
                return result;
            }

            /// <summary>
            /// Attempts every row, even after failures, because submit catches its own exceptions.
            /// It returns true if at least one row was accepted in this pass, so [fail, ok, already
            /// submitted] gives true.
            /// </summary>
            public bool Submit(Order[] datas)
            {
                bool hasSubmited = false;

                IsWaiting = true;

                foreach (var item in datas)
                {
                    if (submit(item))
                        hasSubmited = true;
                }

                IsWaiting = false;
                return hasSubmited;
            }

            #region Forecast

            private IList<Country2> _countrys;

            /// <summary>
            /// The shared Country2Collection.Current list is fetched the first time this is read
            /// and cached after that.
            /// </summary>
            public IList<Country2> Countrys
            {
                get
                {
                    if (_countrys == null)
                    {
                        _countrys = Country2Collection.Current;
                    }

                    return _countrys;
                }
            }

            #endregion

            /// <summary>
            /// Follow-up GET to Helper.PostOrderUrl for an accepted order, keyed by its customer
            /// invoice code. It succeeds only if the response body is "true", compared
            /// case-insensitively.
            /// </summary>
            private bool ForecastOrder(Order item)
            {
                const string method = "?customer_id={0}&order_customerinvoicecode={1}";

                using (var web = new WebClient())
                {
                    CusIdAndToken token = new CusIdAndToken();

                    string[] idToken = token.CusIdToken;

                    string result;

                    // The customer id is taken only when the token has at least two entries.
                    // Otherwise string.Format turns the null into an empty string, giving
                    // "?customer_id=&order_customerinvoicecode=INV1".
                    if (idToken == null || idToken.Length <= 1)
                    {
                        result = web.DownloadString(Helper.PostOrderUrl
                        + string.Format(method, null, item.CustomerInvoiceCode));
                    }
                    else
                    {
                        result = web.DownloadString(Helper.PostOrderUrl
                        + string.Format(method, idToken[1], item.CustomerInvoiceCode));
                    }

                    if (string.Compare(result, "true", true) == 0)
                    {
                        return true;
                    }
                    else return false;
                }
            }

            /// <summary>
            /// Sends one order and writes the outcome onto the row. Any failure ends up in
            /// ErrorMessage and the method returns false.
            /// </summary>
            private bool submit(Order data)
            {
                // Rows that are already submitted are skipped and return false, so submitting
                // everything again does not resend them.
                if (!data.IsSubmitted)
                {
                    string error = data.Error;

                    // A non-blank Error stops the row before any request is made and is copied
                    // into ErrorMessage so the user can see it.
                    if (string.IsNullOrWhiteSpace(error))
                    {
                        try
                        {
                            using (WebClient web = new WebClient())
                            {
                                // The body is form-encoded as "param=" followed by the URL-encoded
                                // JSON from GetRequestString, sent as UTF-8, and the reply is
                                // decoded as UTF-8 before Helper.GetResult parses it.
                                web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                                var result = Helper.GetResult(Encoding.UTF8.GetString(
                                             web.UploadData(Helper.orderUrl,
                                                           "POST",
                                                           Encoding.UTF8.GetBytes("param="
                                                           + HttpUtility.UrlEncode(GetRequestString(data))))));

                                // The ack value must be "true", compared case-insensitively. Any
                                // other value is treated as a rejection, and its message is shown.
                                if (string.Compare(result["ack"].ToString(), "true", true) == 0)
                                {
                                    string trackingNumber = result["tracking_number"].ToString();
                                    // The customer name, return address and message fields arrive
                                    // URL-encoded and are decoded before they are stored.
                                    string postAccount = HttpUtility.UrlDecode(result["post_customername"].ToString());
                                    string returnPostOffice = HttpUtility.UrlDecode(result["return_address"].ToString());
                                    string orderId = result["order_id"].Value<string>();
                                    // The new logistics result is stored on the source record. A
                                    // null invoice amount is recorded as 0.
                                    data.Source.NewLogistics = new LogisticsResult2(
                                        trackingNumber, data.Channel.Name,
                                        data.InvoiceAmount == null ? 0 : (double)data.InvoiceAmount,
                                        data.Weight, orderId, postAccount, null, returnPostOffice);
                                    data.IsSubmitted = true;
                                    data.ErrorMessage = string.Empty;
                                    // IsSubmitted is already true at this point, so if the
                                    // forecast reply is not "true" or the call throws, the order
                                    // stays submitted even though the method returns false or
                                    // records an error.
                                    return ForecastOrder(data);
                                }
                                else
                                {
                                    // Rejected rows stay unsubmitted, so they can be corrected and
                                    // sent again.
                                    data.ErrorMessage = HttpUtility.UrlDecode(result["message"].ToString());
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // This catches failures from the upload, the reply parsing, missing
                            // reply keys and the forecast call, and stores the exception message
                            // on the row.
                            data.ErrorMessage = e.Message;
                        }
                    }
                    else
                    {
                        data.ErrorMessage = error;
                    }
                }

                return false;
            }

            /// <summary>
            /// Builds the minimized JSON order for the row: consignee fields, selected channel id,
            /// customer ids, country code, invoice lines and total weight. It requires a channel to
            /// be assigned and BuyerCountry to be non-null.
            /// </summary>
            private string GetRequestString(Order order)
            {
                CusIdAndToken token = new CusIdAndToken();

                string[] idToken = token.CusIdToken;

                HualeiOrderForJson json = new HualeiOrderForJson();
                json.consignee_address = order.BuyerAddress;
                json.consignee_city = order.BuyerCity;
                json.consignee_mobile = order.BuyerPhone;
                json.consignee_name = order.BuyerName;
                json.trade_type = "QQZS";
                json.consignee_postcode = order.BuyerPostCode;
                json.consignee_state = order.BuyerState;
                json.consignee_telephone = order.BuyerTelePhone;
                json.order_customerinvoicecode = order.CustomerInvoiceCode;
                json.product_id = order.Channel.Id;

                // This needs at least three token entries: entry [1] is the customer id and entry
                // [0] is the user id. With fewer, both fields are sent as null.
                if (idToken != null && idToken.Length >= 3)
                {
                    json.customer_id = idToken[1];
                    json.customer_userid = idToken[0];
                }
                else
                {
                    json.customer_id = null;
                    json.customer_userid = null;
                }

                json.country = order.BuyerCountry.Code;
                double fixedWeight = 0;

                List<HualeiOrderProductForJson> products = new List<HualeiOrderProductForJson>();

                // When the row has products, each one becomes an invoice line and its weight is
                // added to the total.
                if (order.OrderProduct != null && order.OrderProduct.Count != 0)
                {
                    foreach (var item in order.OrderProduct)
                    {
                        HualeiOrderProductForJson product = new HualeiOrderProductForJson();
                        // A null weight counts as 0. Weights of 0.2, null and 0.3 add up to 0.5.
                        fixedWeight += (double)(item.InvoiceWeight == null ? 0 : item.InvoiceWeight);
                        product.invoice_amount = item.InvoiceAmount;
                        product.invoice_pcs = item.InvoicePcs;
                        product.invoice_title = item.InvoiceTitle;
                        product.invoice_weight = item.InvoiceWeight;
                        // The sku field combines the title and Sku_Code, so "Shirt" and "A1" give
                        // "Shirt-A1", while sku_code carries Sku.
                        product.sku = item.InvoiceTitle + "-" + item.Sku_Code;
                        product.sku_code = item.Sku;
                        products.Add(product);
                    }

                    json.orderInvoiceParam = products;
                }
                else
                {
                    // Without products, one invoice line is built from the order-level fields. The
                    // total stays 0, so the order weight is used.
                    HualeiOrderProductForJson product = new HualeiOrderProductForJson();
                    product.invoice_amount = order.InvoiceAmount;
                    product.invoice_pcs = order.InvoicePcs;
                    product.invoice_title = order.InvoiceTitle;
                    product.invoice_weight = order.InvoiceWeight;
                    product.sku = order.Skus;
                    products.Add(product);

                    json.orderInvoiceParam = products;
                }

                // The summed product weight is used only when it is non-zero. If it is 0, for
                // example when every product weight is 0 or null, the order's own Weight is used.
                if (fixedWeight != 0.0)
                {
                    json.weight = fixedWeight;
                }
                else
                {
                    json.weight = order.Weight;
                }

                return SerializeHelper.Serialize<HualeiOrderForJson>(
                    json, SerializeType.MinimizationJson);
            }

            /// <summary>
            /// Asks LogisticsHelper to map the distinct old shipping ways of the source records to
            /// channel names for this shop type, then assigns each row the first channel whose name
            /// matches its mapped value. Channels must already be loaded.
            /// </summary>
            internal void MappingWays()
            {
                Dictionary<string, string> results =
                    new LogisticsHelper().Mapping(this.ShopType,
                        LogisticsCompany.ZALVILIN,
                        Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(),
                        Channels.Select(c => c.Name).ToArray(),
                        true);

                // A null mapping leaves every row's current channel as it is.
                if (results != null)
                {
                    foreach (var item in Orders)
                    {
                        item.Channel = (from p in Channels
                                        where p.Name == results[item.Source.OldLogistics.ShippingWay]
                                        select p).First();
                    }
                }
            }
        }

        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.InitializeComponent();
            // The title is formatted with Helper.LogisticserName.
            Title = string.Format("提交给{0}", Helper.LogisticserName);
            // The view model is created after InitializeComponent, so the Loaded hook is in place
            // before the window is shown.
            base.DataContext = _viewModel = new ViewModel(this, datas, type);
        }

        ViewModel _viewModel;

        #region ShowDialog

        /// <summary>
        /// Shows the dialog modally and returns true only when DialogResult is true. A closed
        /// window or a null or false result gives false. When IsUIThread reports another thread,
        /// the call is re-run through the Dispatcher.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                bool? result = new CreateOrder(datas, type).ShowDialog();
                if (!result.HasValue || !result.Value) return false;
                else return result.Value;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(
                              new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, bool>(ShowDialog),
                              datas, type);
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// A true result means at least one row was accepted, and only then is the user offered to
        /// remove submitted rows.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult obj)
        {
            if ((bool)obj.Result)
            {
                this.removeSubmited();
            }
        }

        /// <summary>
        /// After confirmation, removes every submitted row. ToArray takes a snapshot first so the
        /// collection is not changed while it is being enumerated.
        /// </summary>
        private void removeSubmited()
        {
            if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.RemoveSubmitted))
            {
                foreach (var show in _viewModel.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModel.Orders.Remove(show);
                }

                if (_viewModel.Orders.Count == 0)
                {
                    // Setting DialogResult closes the window, so ShowDialog returns true once no
                    // rows are left.
                    this.DialogResult = true;
                }
            }
        }

        //提交当前
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Helper.Verification is checked before confirming. The row to send is the Order
            // stored in the button's Tag.
            if (Helper.Verification())
            {
                if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.SubmitCurrentItem))
                {
                    Order data = (sender as Button).Tag as Order;
                    ThreadProxy.Execute<Order, bool>(_viewModel.Submit, data, this.SubmitCallback);
                }
            }
        }

        //重置当前
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.ResetCurrentItem))
            {
                (sender as Button).Tag.As<Order>().reset();
            }
        }

        //移除当前
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.RemoveCurrentItem))
            {
                Order data = (sender as Button).Tag as Order;
                // This removes the row from the list only. The source record is left unchanged.
                _viewModel.Orders.Remove(data);
            }
        }

        //登录帐号
        void SetAccount_Click(object sender, RoutedEventArgs e)
        {
            LoginWindow.Login();
        }

        //物流重匹配
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Re-runs the channel mapping for every row, replacing any channel chosen by hand when
            // the mapping returns a result.
            _viewModel.MappingWays();
        }

        //重置所有
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.ResetAllItems))
            {
                // Every row is reset, and then the mapping is applied again so each row gets a
                // channel once more.
                foreach (var item in _viewModel.Orders)
                {
                    item.reset();
                }

                _viewModel.MappingWays();
            }
        }

        //清除已提交数据
        void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            this.RemoveData();
        }

        /// <summary>
        /// Same confirmation and removal as removeSubmited, started from the button instead of
        /// after a submission. It closes the dialog when the list becomes empty.
        /// </summary>
        private void RemoveData()
        {
            if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.RemoveSubmitted))
            {
                foreach (var show in _viewModel.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    _viewModel.Orders.Remove(show);
                }

                if (_viewModel.Orders.Count == 0)
                {
                    this.DialogResult = true;
                }
            }
        }

        //批量提交
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.Verification())
            {
                if (MessageBoxHelper.Confirm(global::JSON.GTA.Confirms.SubmitAllItems))
                {
                    // A snapshot array of the rows is submitted, so removing rows during the
                    // submission does not affect the batch.
                    ThreadProxy.Execute<Order[], bool>(_viewModel.Submit, _viewModel.Orders.ToArray(), this.SubmitCallback);
                }
            }
        }

        //退出
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        #endregion

        #region 批量替换

        /// <summary>
        /// The menu item's Tag chooses the mode. "Replace" sets every product InvoiceTitle to the
        /// entered text, and any other tag applies the FindAndReplace dialog to each title.
        /// </summary>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                string src = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle, ref src))
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        // Orders without products are left alone, so their order-level
                        // InvoiceTitle is still what GetRequestString sends for them.
                        if (item.OrderProduct != null)
                        {
                            foreach (var declareProduct in item.OrderProduct)
                            {
                                declareProduct.InvoiceTitle = src;
                            }
                        }
                    }
                }
            }
            else
            {
                FindAndReplace dialog = new FindAndReplace();
                dialog.Owner = this;

                if (dialog.ShowDialog() == true)
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        if (item.OrderProduct != null)
                        {
                            foreach (var declareProduct in item.OrderProduct)
                            {
                                declareProduct.InvoiceTitle = dialog.Executed(declareProduct.InvoiceTitle);
                            }
                        }
                    }
                }

                dialog = null;
            }
        }

        /// <summary>
        /// Works like DeclareNameSetAs_Click but edits Sku, which GetRequestString sends as
        /// sku_code and not as part of the sku field.
        /// </summary>
        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as MenuItem).Tag.ToString() == "Replace")
            {
                string src = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareCnNameSetAsTitle, ref src))
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        if (item.OrderProduct != null)
                        {
                            foreach (var declareProduct in item.OrderProduct)
                            {
                                declareProduct.Sku = src;
                            }
                        }
                    }
                }
            }
            else
            {
                FindAndReplace dialog = new FindAndReplace();
                dialog.Owner = this;

                if (dialog.ShowDialog() == true)
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        if (item.OrderProduct != null)
                        {
                            foreach (var declareProduct in item.OrderProduct)
                            {
                                declareProduct.Sku = dialog.Executed(declareProduct.Sku);
                            }
                        }
                    }
                }

                dialog = null;
            }
        }

        /// <summary>
        /// The menu Tag names the operation. The dialog title shows its localized name, and Calc
        /// applies the entered number to every product's InvoiceAmount.
        /// </summary>
        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;
            double src = 0;
            if (InputDialog.ShowInputDialog(
                string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(type)), ref src))
            {
                foreach (var item in _viewModel.Orders)
                {
                    if (item.OrderProduct != null)
                    {
                        foreach (var declareProduct in item.OrderProduct)
                        {
                            declareProduct.InvoiceAmount = Calc(
                                (double)declareProduct.InvoiceAmount, src, type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the named operation and rounds the result to the given number of digits. For
        /// example, 3.333 Multiply 3 gives 10.0. "Replace" returns the entered value, and an
        /// unknown operation returns the source unchanged.
        /// </summary>
        private double Calc(double source, double value, string type, int digits = 2)
        {
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, digits);
                case "Subtract":
                    return Math.Round(source - value, digits);
                case "Multiply":
                    return Math.Round(source * value, digits);
                case "Divide":
                    try
                    {
                        return Math.Round(source / value, digits);
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps an operation tag to its display title. An unknown tag returns null, which
        /// string.Format shows as empty text.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;
                case "Subtract":
                    return Properties.Resources.SubtractTitle;
                case "Multiply":
                    return Properties.Resources.MultiplyTitle;
                case "Divide":
                    return Properties.Resources.DivideTitle;
                case "Replace":
                    return Properties.Resources.ReplaceTitle;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sets every product InvoiceWeight to the entered value. These weights are summed into the
        /// request, so three products at 0.5 send 1.5, and 0 falls back to the order weight.
        /// </summary>
        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            double src = 0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref src))
            {
                foreach (var item in _viewModel.Orders)
                {
                    if (item.OrderProduct != null)
                    {
                        foreach (var declareProduct in item.OrderProduct)
                        {
                            declareProduct.InvoiceWeight = src;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the integer Calc to each product's piece count using the operation named by the
        /// menu Tag.
        /// </summary>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            string type = (e.OriginalSource as MenuItem).Tag as string;
            int src = 0;
            if (InputDialog.ShowInputDialog(
                string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)), ref src))
            {
                foreach (var item in _viewModel.Orders)
                {
                    if (item.OrderProduct != null)
                    {
                        foreach (var declareProduct in item.OrderProduct)
                        {
                            var value = Calc(declareProduct.InvoicePcs, src, type);
                            // Piece counts are clamped to at least 1, so 2 Subtract 5 gives -3,
                            // which is stored as 1.
                            if (value < 1)
                            {
                                declareProduct.InvoicePcs = 1;
                            }
                            else
                            {
                                declareProduct.InvoicePcs = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer version of Calc. Divide truncates, so 5 Divide 2 gives 2.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    try
                    {
                        // Integer division by 0 throws DivideByZeroException, which is caught so
                        // the count stays unchanged.
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        #endregion
    }
}
