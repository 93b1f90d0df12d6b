/*
 * Wraps one host order as an editable copy for the UI. The constructor keeps the source and calls
 * reset, which copies the buyer, weight and invoice fields and clones each declared product, so
 * edits to the copy's products do not reach the source's list. Channel, IsSubmitted and
 * ErrorMessage raise PropertyChanged one by one, the plain properties do not, and reset raises a
 * single change with an empty name. Error runs its checks in a fixed order and returns the first
 * problem, or an empty string when the order can be submitted.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CommonTypes;
using JSON.GTA.CommonTypes.ShippingInfo;

namespace JSON.GTA.Logistics.ZALVILIN
{
    public class Order : INotifyPropertyChanged
    {
        private Channel _channel;
        private bool _isSubmitted;
        private string _errorMessage;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The source must not be null, because reset reads from it at once.
        /// </summary>
        public Order(LogisticsOrder2 source)
        {
            Source = source;
            reset();
        }

        /// <summary>
        /// Fixed after construction, so every reset copies from the same order.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        public string CustomerInvoiceCode { get; set; }
        public string BuyerName { get; set; }
        public string BuyerAddress { get; set; }
        public string BuyerCity { get; set; }
        public string BuyerState { get; set; }
        public string BuyerPostCode { get; set; }
        public string BuyerPhone { get; set; }
        public string BuyerTelePhone { get; set; }
        public Country2 BuyerCountry { get; set; }
        public double Weight { get; set; }
        /// <summary>
        /// An ObservableCollection, so adding or removing products raises collection changes for
        /// bound lists.
        /// </summary>
        public ObservableCollection<OrderProduct> OrderProduct { get; set; }

        //没有报关产品时使用
        public string InvoiceTitle { get; set; }
        public double? InvoiceAmount { get; set; }
        public int InvoicePcs { get; set; }
        public double? InvoiceWeight { get; set; }
        public string Skus { get; set; }

        public Channel Channel
        {
            get { return _channel; }
            set { _channel = value; OnPropertyChanged("Channel"); }
        }

        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set { _isSubmitted = value; OnPropertyChanged("IsSubmitted"); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        //不能提交的原因, 可以提交时为空
        public string Error
        {
            get
            {
                // Checks run in this order and only the first failure is returned; a missing
                // channel therefore hides every other problem.
                if (Channel == null) return "请选择物流渠道";
                if (string.IsNullOrWhiteSpace(CustomerInvoiceCode)) return "订单号不能为空";
                if (string.IsNullOrWhiteSpace(BuyerName)) return "收件人姓名不能为空";
                if (string.IsNullOrWhiteSpace(BuyerAddress)) return "收件人地址不能为空";
                if (BuyerCountry == null) return "收件人国家不能为空";

                // Declared products win when there is at least one; only an empty or null list
                // falls back to the order-level InvoiceTitle. For example, products titled "Phone
                // case" and " " give the product message, and an empty list with a null
                // InvoiceTitle gives it too.
                var titles = OrderProduct != null && OrderProduct.Count != 0
                    ? OrderProduct.Select(p => p.InvoiceTitle) : new[] { InvoiceTitle };
                if (titles.Any(string.IsNullOrWhiteSpace)) return "报关产品英文名不能为空";

                // An empty string, not null, means the order can be submitted.
                return string.Empty;
            }
        }

        //从源订单重新取值
        public void reset()
        {
            CustomerInvoiceCode = Source.CustomerInvoiceCode;
            BuyerName = Source.BuyerName;
            BuyerAddress = Source.BuyerAddress;
            BuyerCity = Source.BuyerCity;
            BuyerState = Source.BuyerState;
            BuyerPostCode = Source.BuyerPostCode;
            BuyerPhone = Source.BuyerPhone;
            BuyerTelePhone = Source.BuyerTelePhone;
            BuyerCountry = Source.BuyerCountry;
            Weight = Source.Weight;
            InvoiceTitle = Source.InvoiceTitle;
            InvoiceAmount = Source.InvoiceAmount;
            InvoicePcs = Source.InvoicePcs;
            InvoiceWeight = Source.InvoiceWeight;
            Skus = Source.Skus;

            // A new collection each time drops products added or removed since the last reset, and
            // anything still holding the old collection keeps the stale list.
            OrderProduct = new ObservableCollection<OrderProduct>();
            if (Source.OrderProduct != null)
            {
                foreach (var item in Source.OrderProduct)
                {
                    // Each product is copied field by field, so editing it leaves the source's
                    // product unchanged.
                    OrderProduct.Add(new OrderProduct
                    {
                        InvoiceTitle = item.InvoiceTitle,
                        Sku = item.Sku,
                        Sku_Code = item.Sku_Code,
                        InvoiceAmount = item.InvoiceAmount,
                        InvoicePcs = item.InvoicePcs,
                        InvoiceWeight = item.InvoiceWeight
                    });
                }
            }

            // The backing fields are written directly, skipping the setters' own notifications;
            // IsSubmitted is not touched and keeps its value.
            _channel = null;
            _errorMessage = string.Empty;
            // An empty property name tells WPF bindings that all properties changed, which also
            // refreshes Error and the plain properties.
            OnPropertyChanged(string.Empty);
        }
    }
}
