/*
 * Checks the order wrapper, reply parsing and account storage directly, without a server. The
 * tests cover the order of Error's checks, reset discarding edits and cloning products, parsing a
 * single-quoted reply, and the saved-account round trip through Settings.
 */
using System.Collections.Generic;
using CommonTypes;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ZALVILIN;
using JSON.GTA.Logistics.ZALVILIN.Properties;
using JSON.GTA.ShippingInfo;
using Xunit;

public class PluginTests
{
    static LogisticsOrder2 Source()
    {
        return new LogisticsOrder2
        {
            CustomerInvoiceCode = "A1001",
            BuyerName = "John Smith",
            BuyerAddress = "1 Main St",
            BuyerCountry = Country2Collection.Current[0],
            Weight = 0.3,
            OrderProduct = new List<OrderProduct> { new OrderProduct { InvoiceTitle = "Phone case", Sku = "手机壳", InvoicePcs = 2 } }
        };
    }

    /// <summary>
    /// Trace: without a channel the first check fires, and once a channel is set the valid order
    /// gives an empty string. A blank product title then gives the product message. After the list
    /// is cleared, Error falls back to the order-level InvoiceTitle, which Source() leaves null,
    /// giving the same message. Last, with a title set and the address nulled, the address message
    /// appears.
    /// </summary>
    [Fact]
    public void ErrorNamesWhatStopsAnOrder()
    {
        var order = new Order(Source());
        Assert.Equal("请选择物流渠道", order.Error);

        order.Channel = new Channel { Id = "1", Name = "ePacket" };
        Assert.Equal(string.Empty, order.Error);

        order.OrderProduct[0].InvoiceTitle = " ";
        Assert.Equal("报关产品英文名不能为空", order.Error);

        order.OrderProduct.Clear();
        Assert.Equal("报关产品英文名不能为空", order.Error);
        order.InvoiceTitle = "Phone case";
        order.BuyerAddress = null;
        Assert.Equal("收件人地址不能为空", order.Error);
    }

    /// <summary>
    /// The last assertion proves that editing the copy's product did not reach the source's
    /// product, and Channel is null because reset clears it.
    /// </summary>
    [Fact]
    public void ResetBringsBackEditedValuesAndProducts()
    {
        var source = Source();
        var order = new Order(source);
        order.Channel = new Channel();
        order.BuyerName = "Other";
        order.OrderProduct[0].InvoiceTitle = "Edited";
        order.OrderProduct.Add(new OrderProduct());

        order.reset();

        Assert.Equal("John Smith", order.BuyerName);
        Assert.Null(order.Channel);
        Assert.Single(order.OrderProduct);
        Assert.Equal("Phone case", order.OrderProduct[0].InvoiceTitle);
        Assert.Equal("Phone case", source.OrderProduct[0].InvoiceTitle);
    }

    [Fact]
    public void GetResultReadsSingleQuotedAnswer()
    {
        var result = Helper.GetResult("{'customer_id':'6581','customer_userid':'6901','ack':'true'}");
        Assert.Equal("6581", result["customer_id"].ToString());
        Assert.Equal("true", result["ack"].ToString());
    }

    /// <summary>
    /// Settings persist between runs, so the account is emptied first, making the null case
    /// independent of earlier saves.
    /// </summary>
    [Fact]
    public void CusIdTokenGivesBackTheSavedAccount()
    {
        Settings.Default.Account = string.Empty;
        Assert.Null(new CusIdAndToken().CusIdToken);

        CusIdAndToken.Save("6901", "6581", "demo");
        Assert.Equal(new[] { "6901", "6581", "demo" }, new CusIdAndToken().CusIdToken);
        Settings.Default.Reset();
    }
}
