// Stand-in for the ZALVILIN server: the four calls the plug-in makes. Accounts and channels come
// from data.json beside it; orders are kept in memory while it runs.
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json;

var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
var orders = new ConcurrentDictionary<(string, string), bool>(); // (customer_id, order number) -> handed over
var lastId = 100000;

var app = WebApplication.Create(args);

app.MapGet("/selectAuth.htm", (string? username, string? password) =>
{
    var account = data.accounts.FirstOrDefault(a => a.username == username && a.password == password);
    return Results.Text(account == null ? "{'ack':'false'}"
        : $"{{'customer_id':'{account.customer_id}','customer_userid':'{account.customer_userid}','ack':'true'}}");
});

app.MapGet("/getProductList.htm", () => Results.Json(data.channels));

app.MapPost("/createOrderApi.htm", async (HttpRequest request) =>
{
    var order = JsonDocument.Parse((await request.ReadFormAsync())["param"].ToString()).RootElement;
    string Text(string name) => order.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString()! : "";
    IResult Refuse(string message) => Results.Json(new { ack = "false", message = WebUtility.UrlEncode(message) });

    var account = data.accounts.FirstOrDefault(a => a.customer_id == Text("customer_id"));
    if (account == null) return Refuse("客户不存在");
    if (!data.channels.Any(c => c.product_id == Text("product_id"))) return Refuse("物流渠道不存在");
    if (Text("consignee_name").Trim() == "" || Text("consignee_address").Trim() == "" || Text("country").Trim() == "")
        return Refuse("收件人姓名、地址、国家不能为空");
    if (!orders.TryAdd((account.customer_id, Text("order_customerinvoicecode")), false))
        return Refuse("订单号已存在: " + Text("order_customerinvoicecode"));

    var id = Interlocked.Increment(ref lastId);
    return Results.Json(new
    {
        ack = "true",
        tracking_number = $"ZV{id:D9}CN",
        order_id = id.ToString(),
        post_customername = WebUtility.UrlEncode(account.post_customername),
        return_address = WebUtility.UrlEncode(account.return_address),
        message = ""
    });
});

app.MapGet("/postOrderApi.htm", (string? customer_id, string? order_customerinvoicecode) =>
{
    var key = (customer_id ?? "", order_customerinvoicecode ?? "");
    if (!orders.ContainsKey(key)) return "false";
    orders[key] = true;
    return "true";
});

app.Run();

record Account(string username, string password, string customer_id, string customer_userid, string post_customername, string return_address);
record Product(string product_id, string product_shortname);
record Data(Account[] accounts, Product[] channels);
