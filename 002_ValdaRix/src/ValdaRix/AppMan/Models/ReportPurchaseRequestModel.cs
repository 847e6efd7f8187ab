/*
 * Purchase report body: sku, float price and a currency string, which the ECurrency overload fills
 * with the enum name.
 */
namespace ValdaRix.AppMan.Models
{
    using Newtonsoft.Json;

    internal class ReportPurchaseRequestModel
    {
        public string sku;
        public float price;
        public string currency;

        public ReportPurchaseRequestModel(string sku, float price, string currency)
        {
            this.sku      = sku;
            this.price    = price;
            this.currency = currency;
        }
    }
}
