// Stand-in for the JSON.GTA host's logistics library: the host's order, its result, and the way mapping.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonTypes;
using JSON.GTA.API.Contract;
using JSON.GTA.CommonTypes.ShippingInfo;

namespace JSON.GTA.Logistics
{
    public enum LogisticsCompany
    {
        ZALVILIN
    }

    public static class Lang
    {
        public const string LoadingShippingWays = "正在加载物流方式...";
    }

    public class LogisticsOrder2
    {
        public LogisticsResult2 OldLogistics { get; set; }

        public LogisticsResult2 NewLogistics { get; set; }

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
        public List<OrderProduct> OrderProduct { get; set; }

        //没有报关产品时使用
        public string InvoiceTitle { get; set; }
        public double? InvoiceAmount { get; set; }
        public int InvoicePcs { get; set; }
        public double? InvoiceWeight { get; set; }
        public string Skus { get; set; }
    }

    public class LogisticsResult2
    {
        public LogisticsResult2(string trackingNumber, string shippingWay, double amount, double weight,
            string orderId, string postAccount, string postAccountAddress, string returnPostOffice)
        {
            TrackingNumber = trackingNumber;
            ShippingWay = shippingWay;
            Amount = amount;
            Weight = weight;
            OrderId = orderId;
            PostAccount = postAccount;
            PostAccountAddress = postAccountAddress;
            ReturnPostOffice = returnPostOffice;
        }

        public string TrackingNumber { get; private set; }
        public string ShippingWay { get; private set; }
        public double Amount { get; private set; }
        public double Weight { get; private set; }
        public string OrderId { get; private set; }
        public string PostAccount { get; private set; }
        public string PostAccountAddress { get; private set; }
        public string ReturnPostOffice { get; private set; }
    }

    public class LogisticsHelper
    {
        //店铺物流方式 -> 渠道名: 同名的渠道, 否则第一个渠道
        public Dictionary<string, string> Mapping(ShopType shop, LogisticsCompany company,
            string[] shopWays, string[] channelNames, bool ignoreCase)
        {
            if (channelNames == null || channelNames.Length == 0) return null;

            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            Dictionary<string, string> results = new Dictionary<string, string>();

            foreach (var way in shopWays)
            {
                results[way] = channelNames.FirstOrDefault(c => string.Equals(c, way, comparison)) ?? channelNames[0];
            }

            return results;
        }
    }
}
