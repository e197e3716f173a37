/*
 * Tests the purchase flow of IAPManager. StartWithANewStore clears IAPManager's static store
 * controller, extension provider and instance, so start-up sets up the store again. The tests then
 * buy, approve or restore. They check IAPManager's state, its events, the account's buy flags and
 * the saved orders file.
 */
using System.Linq;
using System.Reflection;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Start-up with a store that IAPManager has not met yet.
    /// </summary>
    private static IAPManager StartWithANewStore()
    {
        // These static fields are private, so they are cleared through reflection. Otherwise the
        // store from an earlier test would be kept.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(IAPManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        IAPManager.m_Instance = null;
        Stage.ToTitle();
        return GlobalSetting.core.oIAPManager;
    }

    [Fact]
    public void APurchase_FailsUnpaid_AndOnlyATestsApprovalMakesTheOrder()
    {
        IAPManager iap = StartWithANewStore();
        Assert.Equal(IAPManager_STATE.init_ok, iap.state);
        Assert.True(iap.can_Buy_1_Cafe() && iap.can_Buy_Team_Cafe() && iap.can_Buy_Like_Game() && iap.can_Buy_no_Ads());
        // Entry 4 of each DSP_ array is the product id.
        Assert.Equal("ah2_1_cafe", iap.DSP_PRODUCT_ID_AH2_1_CAFE()[4]);
        Assert.Equal("ah2_no_ads", iap.DSP_PRODUCT_ID_AH2_NO_ADS()[4]);
        string failed = null;
        iap.OnBuy_Failed.AddListener((product, reason) => failed = product + ":" + reason);

        // The purchase first fails with PaymentDeclined: the state becomes buy_fail and
        // OnBuy_Failed gets the product and the reason. Nothing is recorded in the account or the
        // orders file.
        iap.Buy_1_Cafe();
        Assert.Equal(IAPManager_STATE.buy_fail, iap.state);
        Assert.Equal("ah2_1_cafe:PaymentDeclined", failed);
        Assert.Equal(0, GlobalSetting.core.account.buy_1_cafe);
        Assert.Empty(GT.Deserialize<Account_Orders>(Stage.SavedFile("account_orders.xml")).Orders);

        bool bought = false;
        iap.onBuy_ah2_1_cafe_ok.AddListener(() => bought = true);
        // Approving the pending product completes it. The ok event fires, one order is saved with
        // the product id and a non-empty order id, and buy_1_cafe becomes 1 in account.xml.
        StandInStore.Current.Approve(IAPManager.PRODUCT_ID_AH2_1_CAFE);
        Assert.True(bought);
        Assert.Equal(IAPManager_STATE.buy_ok, iap.state);
        Account_Orders.Order order = GT.Deserialize<Account_Orders>(Stage.SavedFile("account_orders.xml")).Orders.Single();
        Assert.Equal("ah2_1_cafe", order.productId);
        Assert.NotEmpty(order.orderId);
        Assert.Equal(1, GT.Deserialize_a<Account>(Stage.SavedFile("account.xml")).buy_1_cafe);
        // After this purchase, neither 1_cafe nor no_ads can be bought.
        Assert.False(iap.can_Buy_1_Cafe());
        Assert.False(iap.can_Buy_no_Ads());
    }

    [Fact]
    public void EachProduct_MarksItsOwnBuyFlag()
    {
        IAPManager iap = StartWithANewStore();
        // Approving the other three products sets each one's own flag and leaves buy_1_cafe at 0,
        // so that product can still be bought.
        StandInStore.Current.Approve(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
        StandInStore.Current.Approve(IAPManager.PRODUCT_ID_AH2_LIKE_GAME);
        StandInStore.Current.Approve(IAPManager.PRODUCT_ID_AH2_NO_ADS);
        Account account = GlobalSetting.core.account;
        Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { account.buy_1_cafe, account.buy_team_cafe, account.buy_like_game, account.buy_no_ads });
        Assert.False(iap.can_Buy_Team_Cafe() || iap.can_Buy_Like_Game() || iap.can_Buy_no_Ads());
        Assert.True(iap.can_Buy_1_Cafe());
    }

    [Fact]
    public void RestorePurchases_FailsOffApple()
    {
        IAPManager iap = StartWithANewStore();
        // RestorePurchases ends in restore_fail here.
        iap.RestorePurchases();
        Assert.Equal(IAPManager_STATE.restore_fail, iap.state);
    }
}
