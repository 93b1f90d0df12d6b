/*
 * Describes an order in the form the server expects: recipient fields, the chosen channel and the
 * two account ids, plus one entry per declared product. Its JSON is produced by serializing these
 * types with their property names unchanged.
 */
using System.Collections.Generic;

namespace JSON.GTA.Logistics.ZALVILIN
{
    //提交给服务器的订单, 成员名即服务器的JSON名
    public class HualeiOrderForJson
    {
        public string consignee_address { get; set; }
        public string consignee_city { get; set; }
        public string consignee_mobile { get; set; }
        public string consignee_name { get; set; }
        public string trade_type { get; set; }
        public string consignee_postcode { get; set; }
        public string consignee_state { get; set; }
        public string consignee_telephone { get; set; }
        public string order_customerinvoicecode { get; set; }
        public string product_id { get; set; }
        /// <summary>
        /// Named like the two ids the login reply carries and CusIdAndToken keeps.
        /// </summary>
        public string customer_id { get; set; }
        public string customer_userid { get; set; }
        public string country { get; set; }
        /// <summary>
        /// Weight is a plain double, so an unset weight goes out as 0 rather than null.
        /// </summary>
        public double weight { get; set; }
        /// <summary>
        /// One entry per declared product.
        /// </summary>
        public List<HualeiOrderProductForJson> orderInvoiceParam { get; set; }
    }

    public class HualeiOrderProductForJson
    {
        /// <summary>
        /// Nullable like OrderProduct.InvoiceAmount, so an empty amount stays null instead of
        /// becoming 0; the same holds for invoice_weight.
        /// </summary>
        public double? invoice_amount { get; set; }
        public int invoice_pcs { get; set; }
        public string invoice_title { get; set; }
        public double? invoice_weight { get; set; }
        public string sku { get; set; }
        public string sku_code { get; set; }
    }
}
