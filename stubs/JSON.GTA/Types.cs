// Stand-in for the JSON.GTA host's common types: shops, countries, declared products and confirm texts.
using System.Collections.Generic;
using System.ComponentModel;
using JSON.GTA.CommonTypes.ShippingInfo;

namespace JSON.GTA.API.Contract
{
    public enum ShopType
    {
        Ebay,
        Amazon,
        AliExpress,
        Wish
    }
}

namespace JSON.GTA.CommonTypes.ShippingInfo
{
    public class Country2
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}

namespace JSON.GTA.ShippingInfo
{
    public static class Country2Collection
    {
        public static readonly IList<Country2> Current = new List<Country2>
        {
            new Country2 { Code = "US", Name = "美国" },
            new Country2 { Code = "GB", Name = "英国" },
            new Country2 { Code = "DE", Name = "德国" },
            new Country2 { Code = "FR", Name = "法国" },
            new Country2 { Code = "AU", Name = "澳大利亚" }
        };
    }
}

namespace JSON.GTA
{
    public static class Confirms
    {
        public const string RemoveSubmitted = "确定清除已提交的订单?";
        public const string SubmitCurrentItem = "确定提交当前订单?";
        public const string ResetCurrentItem = "确定重置当前订单?";
        public const string RemoveCurrentItem = "确定移除当前订单?";
        public const string ResetAllItems = "确定重置所有订单?";
        public const string SubmitAllItems = "确定提交所有订单?";
    }
}

namespace CommonTypes
{
    public class OrderProduct : INotifyPropertyChanged
    {
        private string _invoiceTitle, _sku, _skuCode;
        private double? _invoiceAmount, _invoiceWeight;
        private int _invoicePcs;

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, string name)
        {
            field = value;
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        //英文名
        public string InvoiceTitle { get { return _invoiceTitle; } set { Set(ref _invoiceTitle, value, "InvoiceTitle"); } }

        //中文名
        public string Sku { get { return _sku; } set { Set(ref _sku, value, "Sku"); } }

        public string Sku_Code { get { return _skuCode; } set { Set(ref _skuCode, value, "Sku_Code"); } }

        public double? InvoiceAmount { get { return _invoiceAmount; } set { Set(ref _invoiceAmount, value, "InvoiceAmount"); } }

        public double? InvoiceWeight { get { return _invoiceWeight; } set { Set(ref _invoiceWeight, value, "InvoiceWeight"); } }

        public int InvoicePcs { get { return _invoicePcs; } set { Set(ref _invoicePcs, value, "InvoicePcs"); } }
    }
}
