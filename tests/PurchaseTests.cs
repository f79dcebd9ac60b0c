/*
 * Exercises IAPManager with StandInStore: store start at boot, failures without network or with
 * another app's receipt, grants for paid items, restore, and the shop opened from the hint button.
 * Ids are marked paid with StandInStore.MarkPaid before Purchase; an unpaid one is declined with
 * an alert.
 */
using System.Linq;
using System.Reflection;
using Belravio;
using fill;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest
{
    const string Fail = "alert: Purchase failed / The purchase could not";
    static IAPManager Iap { get { return IAPManager.Instance; } }
    static ItemInfoObject Items { get { return ItemInfoObject.Instance; } }
    /// <summary>
    /// A loaded NextGame interstitial stands for ads being on; owning remove_ads turns it off.
    /// </summary>
    static bool AdsOn { get { return AdManager.Instance.IsInterstitialAdLoaded(AdCategory.NextGame); } }

    [Fact]
    public void BootInitializesTheStoreAndFillsLocalPrices()
    {
        Boot();
        Assert.True(Iap.IsInitialized);
        Assert.Contains("Store: unlock_master is fillin.puzzle.free.unlock_master on GooglePlay", Log);
        // Six items get the local price $0.99 and their IAP id as local description from the store
        // at boot.
        Assert.Equal(6, Iap.IAPItemMaster.Count(i => i.LocalPrice == "$0.99" && i.LocalDescription == i.IdUnityIAP));
    }

    [Fact]
    public void WithoutNetworkInitFailsAndAlertsOnlyWithTheErrorDialogFlag()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Boot();
        Assert.False(Iap.IsInitialized);
        // The failed init at boot shows no alert; Initialize(true) asks for the error dialog.
        Assert.DoesNotContain("alert", Log);
        IAPInitializer.Instance.Initialize(true);
        Assert.Contains("alert: Purchase failed / Could not connect", Log);
        bool? ok = null;
        Iap.OnIAPInitialized += b => ok = b;
        Iap.Purchase("hint_5");
        // Purchase while not initialized reports false through OnIAPInitialized and shows the
        // generic failure alert.
        Assert.False(ok);
        Assert.Contains(Fail, Log);
    }

    [Fact]
    public void UserCancelGivesTheCancelAlert()
    {
        Boot();
        // The store controller is private, so reflection fetches it to get the hint_5 product for
        // the cancel callback.
        var store = (IStoreController)typeof(IAPManager).GetField("storeController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Iap);
        Iap.OnPurchaseFailed(store.products.WithID("hint_5"), PurchaseFailureReason.UserCancelled);
        Assert.Contains("alert: Purchase failed / The purchase was cancelled.", Log);
        Assert.DoesNotContain(Fail, Log);
    }

    [Fact]
    public void PaidPurchasesGrantAndOnlyRemoveAdsIsLoggedAndStaysOff()
    {
        Boot();
        Assert.True(AdsOn);
        foreach (var id in new[] { "hint_20", "unlock_expert", "remove_ads" })
        {
            StandInStore.MarkPaid(id);
            Iap.Purchase(id);
        }
        Assert.Equal(20, Items.HintItemCount);
        Assert.Equal(1, PlayerPrefs.GetInt("ItemInfo.AreaUnlock.Expert"));
        Assert.False(AdsOn);
        // Three paid items grant hints, the Expert unlock and remove_ads, yet exactly one
        // purchased event is logged.
        Assert.Single(Log.Split('\n'), l => l.Contains("Event purchased"));
        Assert.DoesNotContain("alert", Log);
        // Remove-ads must still hold after a reset and a second boot.
        StandIn.Reset();
        Boot();
        Assert.False(AdsOn);
    }

    [Fact]
    public void ReceiptOfAnotherAppGrantsNothing()
    {
        Boot();
        StandInStore.MarkPaid("hint_5", "com.other.app");
        Iap.Purchase("hint_5");
        Assert.Equal(0, Items.HintItemCount);
        Assert.Contains(Fail, Log);
    }

    [Fact]
    public void RestoreAnswersAndGrantsPaidNonConsumablesAgain()
    {
        Boot();
        StandInStore.MarkPaid("remove_ads");
        StandInStore.MarkPaid("hint_5");
        bool? ok = null;
        Iap.Restore(b => ok = b);
        Assert.True(ok);
        Assert.True(Items.HasRemoveAdsItem);
        // Restore grants remove_ads again but not the consumable hint_5.
        Assert.Equal(0, Items.HintItemCount);
    }

    [Fact]
    public void HintWithNoneLeftOpensTheShopWhichBuysNothingUnpaidAndUnpausesOnClose()
    {
        Play("Beginner", 1, 1);
        Do("tap Hint", "screen", "tap remove_ads");
        Assert.Contains("[hint_5]  [hint_20]  [remove_ads]  [unlock_expert]  [unlock_professional]  [unlock_master]  [Close]", Log);
        // Tapping remove_ads in the shop is declined, and the game stays paused until Close.
        Assert.Contains("payment for remove_ads declined\n[Native] " + Fail, Log);
        Assert.False(Items.HasRemoveAdsItem || GameController.Instance.IsEnableGUI());
        Do("tap Close");
        Assert.True(GameController.Instance.IsEnableGUI());
    }
}
