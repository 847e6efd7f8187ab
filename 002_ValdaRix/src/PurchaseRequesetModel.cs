/// <summary>
/// Data model for purchasing request to the server.
/// </summary>
public class PurchaseRequesetModel
{
    /// <summary>
    /// Fields sent to the server to check one purchase.
    /// </summary>
    public string packageName;

    public string productId;

    public string orderId;

    public string token;
}
