// Does the host's part: hands three orders to the ZALVILIN plug-in and prints what came back.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using CommonTypes;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ZALVILIN;
using JSON.GTA.ShippingInfo;

class Program
{
    /// <summary>
    /// Builds one host order with fixed buyer data; only the shipping way of OldLogistics is
    /// filled, and country picks a Country2 by its position in Country2Collection.Current.
    /// </summary>
    static LogisticsOrder2 NewOrder(string code, string shippingWay, int country, List<OrderProduct> products)
    {
        return new LogisticsOrder2
        {
            CustomerInvoiceCode = code,
            OldLogistics = new LogisticsResult2(null, shippingWay, 0, 0, null, null, null, null),
            BuyerName = "Buyer " + code,
            BuyerAddress = "12 High Street",
            BuyerCity = "London",
            BuyerPostCode = "SW1A 1AA",
            BuyerPhone = "+44 7700 900123",
            BuyerCountry = Country2Collection.Current[country],
            Weight = 0.25,
            OrderProduct = products,
            InvoiceTitle = "Phone case",
            InvoiceAmount = 5,
            InvoicePcs = 1,
            InvoiceWeight = 0.1,
            Skus = "手机壳"
        };
    }

    /// <summary>
    /// Sku_Code is the upper-cased title, so "Cable" gives "CABLE"; every product is one piece
    /// weighing 0.1.
    /// </summary>
    static OrderProduct Product(string title, string sku, double amount)
    {
        return new OrderProduct { InvoiceTitle = title, Sku = sku, Sku_Code = title.ToUpper(), InvoiceAmount = amount, InvoicePcs = 1, InvoiceWeight = 0.1 };
    }

    /// <summary>
    /// WPF windows such as the login dialog need a single-threaded apartment thread.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // Creates the WPF Application that LoginWindow.Login reaches through Application.Current
        // for its thread check and dispatcher.
        new Application();

        // E1003 has no product list, so Order falls back to the order-level invoice fields for it.
        LogisticsOrder2[] orders =
        {
            NewOrder("E1001", "ePacket", 0, new List<OrderProduct> { Product("Phone case", "手机壳", 5), Product("Cable", "数据线", 3) }),
            NewOrder("E1002", "Standard Int'l Postage", 1, new List<OrderProduct> { Product("Watch band", "表带", 8), Product("Ring", "戒指", 2) }),
            NewOrder("E1003", "ePacket", 2, null)
        };

        CreateOrder.ShowDialog(new ReadOnlyCollection<LogisticsOrder2>(orders), ShopType.Ebay);

        foreach (var order in orders)
        {
            // A null NewLogistics prints the code followed by 未提交; otherwise the line reads like
            // "E1001: <tracking number> ePacket".
            Console.WriteLine(order.NewLogistics == null
                ? order.CustomerInvoiceCode + ": 未提交"
                : string.Format("{0}: {1} {2}", order.CustomerInvoiceCode, order.NewLogistics.TrackingNumber, order.NewLogistics.ShippingWay));
        }
    }
}
