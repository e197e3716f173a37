/*
 * Keeps a list of purchase orders; newOrder adds each one and sets the matching buy flag on the
 * given account to 1.
 */
using System.Collections.Generic;

/// <summary>
/// The orders of the account, saved as account_orders.xml.
/// </summary>
[System.Serializable]
public class Account_Orders
{
    public class Order
    {
        public string orderId = "";
        public string productId = "";
        public string orderTime = "";
    }

    public List<Order> Orders = new List<Order>();

    /// <summary>
    /// Records the order and marks the product's buy_ flag on the account.
    /// </summary>
    public void newOrder(Account account, string orderId, string productId)
    {
        Order order = new Order();
        order.orderId = orderId;
        order.productId = productId;
        // The time is kept as local clock time in text with a 24-hour hour.
        order.orderTime = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        Orders.Add(order);

        // An unmatched product id is still recorded but sets no flag; ordering the same product
        // again adds a second entry and leaves its flag at 1.
        if (productId == IAPManager.PRODUCT_ID_AH2_1_CAFE)
        {
            account.buy_1_cafe = 1;
        }
        else if (productId == IAPManager.PRODUCT_ID_AH2_TEAM_CAFE)
        {
            account.buy_team_cafe = 1;
        }
        else if (productId == IAPManager.PRODUCT_ID_AH2_LIKE_GAME)
        {
            account.buy_like_game = 1;
        }
        else if (productId == IAPManager.PRODUCT_ID_AH2_NO_ADS)
        {
            account.buy_no_ads = 1;
        }
    }

    public void clean()
    {
        // Only the list is emptied; buy flags already set on an Account stay set.
        Orders.Clear();
    }
}
