/*
 * Checks in-app purchase through whichever IAPAdaptor is IAPAdaptor.instance when the game starts,
 * against scripted stores. GoogleIAB and UnityPlayer.currentActivity are told in advance to pay,
 * own or cancel the next purchase. Begin records the listener callbacks as words in _events, so
 * tests compare the exact order of results. Store answers arrive over frames, so Run follows each
 * call. Granted packs are read from CommonSaveData, and unfinished payments from its
 * _purchasedSefirahs and _purchaseIds slots.
 */
using System;
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;
using Xunit;

// A store selling in another currency: no adaptor here sells in yen or yuan.
public class CurrencyIAPAdaptor : IAPAdaptor
{
	/// <summary>
	/// Sets the currency and registers itself as the instance, replacing the adaptor the game made.
	/// Creating one is all a test needs to switch the currency.
	/// </summary>
	public CurrencyIAPAdaptor(IAPCurrencyType currency)
	{
		_iapCurrencyType = currency;
		_instance = this;
	}
}

// In-app purchase through IAPAdaptor.instance as the game starts it; the listener's events are recorded.
public class IAPTests
{
	/// <summary>
	/// Filled in callback order; xUnit makes a new class instance per test, so each test starts
	/// with an empty list.
	/// </summary>
	private List<string> _events = new List<string>();

	// The store is made first through its own adaptor, as a build for it would; Google by default.
	private IAPAdaptor Begin(Action createStore = null)
	{
		TestHost.Fresh();
		if (createStore != null)
		{
			createStore();
		}
		// The store's CreateSingleInstance runs before GameManager is first touched, so its
		// adaptor is the one the game starts with; ToString only forces that first access. The
		// callbacks are attached afterwards, to that instance's listener.
		GameManager.instance.ToString();
		IAPListener listener = IAPAdaptor.instance.listener;
		listener.onPurchase = () => _events.Add("purchase");
		listener.onFailToPurchase = () => _events.Add("fail");
		listener.onCancelToPurchase = () => _events.Add("cancel");
		listener.onRestorePurchase = () => _events.Add("restore");
		return IAPAdaptor.instance;
	}

	private static CommonSaveData Save
	{
		get { return GameManager.instance.commonSaveData; }
	}

	/// <summary>
	/// Ten frames let a store answer arrive. A test that needs an answer still pending runs fewer
	/// frames.
	/// </summary>
	private static void Run()
	{
		EngineHost.RunFrames(10);
	}

	[Fact]
	public void GoogleInitQueriesTheStorePricesWhichReplaceTheLocalOnes()
	{
		Begin();
		// Until the query ends, the local table gives 2200 for Sefirah1100. After Run the queried
		// prices replace the local ones: 1100 for Sefirah1100 and Sefirah500, and 3300 for
		// Sefirah1700.
		GoogleIAB.SetSkuPrice(TestHost.GoogleProductId(1), "₩1,100");
		Assert.Equal(2200f, CRCashItemData.GetPriceOfCashItem(CashItemType.Sefirah1100));

		Run();

		Assert.Equal(1100f, CRCashItemData.GetPriceOfCashItem(CashItemType.Sefirah1100));
		Assert.Equal(1100f, CRCashItemData.GetPriceOfCashItem(CashItemType.Sefirah500));
		Assert.Equal(3300f, CRCashItemData.GetPriceOfCashItem(CashItemType.Sefirah1700));
	}

	[Fact]
	public void GoogleWithoutBillingSellsNothing()
	{
		IAPAdaptor iap = Begin();
		// With billing unsupported, a purchase raises no event at all and RestorePurchase returns
		// false.
		GoogleIAB.isBillingUnsupported = true;
		Run();

		iap.PurchaseProduct(CashItemType.Sefirah500);
		Run();

		Assert.False(iap.RestorePurchase());
		Assert.Empty(_events);
	}

	[Fact]
	public void GooglePaidPurchaseIsConsumedAndUnpaidFails()
	{
		IAPAdaptor iap = Begin();
		Run();

		// PayNextPurchase pays one purchase only, so the first purchase succeeds and the second,
		// unpaid, fails.
		GoogleIAB.PayNextPurchase();
		iap.PurchaseProduct(CashItemType.Sefirah500);
		Run();
		iap.PurchaseProduct(CashItemType.Sefirah500);
		Run();
		Assert.Equal(new[] { "purchase", "fail" }, _events);

		// Consumed: nothing is left to restore, and only the caller grants a purchase.
		Assert.True(iap.RestorePurchase());
		Run();
		Assert.Equal(new[] { "purchase", "fail" }, _events);
		Assert.Equal(0, Save._ownSefirahs);
	}

	[Fact]
	public void GoogleOwnedPackFoundWhenPurchasingIsConsumedAndAddedFirst()
	{
		IAPAdaptor iap = Begin();
		Run();
		// A pack of product 1 left owned at the store is found while buying. It is consumed and
		// granted first, and saved, so its 1100 survives Restart; the new purchase still raises
		// just one purchase event.
		GoogleIAB.OwnPurchase(TestHost.GoogleProductId(1));
		GoogleIAB.PayNextPurchase();

		iap.PurchaseProduct(CashItemType.Sefirah1100);
		Run();

		Assert.Equal(new[] { "purchase" }, _events);
		TestHost.Restart();
		Assert.Equal(1100, Save._ownSefirahs);
	}

	[Fact]
	public void GooglePurchaseAskedWhileThePriceQueryRunsWaitsThenRuns()
	{
		IAPAdaptor iap = Begin();
		// After only one frame the price query is still running. The purchase is held with no
		// event and completes once the frames run.
		EngineHost.RunFrames(1);
		GoogleIAB.PayNextPurchase();

		iap.PurchaseProduct(CashItemType.Sefirah1700);
		Assert.Empty(_events);
		Run();

		Assert.Equal(new[] { "purchase" }, _events);
	}

	[Fact]
	public void GoogleRestoreConsumesAnOwnedPackAndAddsIt()
	{
		IAPAdaptor iap = Begin();
		// Before the price query has finished, RestorePurchase returns false.
		Assert.False(iap.RestorePurchase());
		Run();
		// The owned product 2 is restored once: the first call consumes it and adds 1700. The
		// second call still returns true but finds nothing, so only one restore event is recorded.
		GoogleIAB.OwnPurchase(TestHost.GoogleProductId(2));

		Assert.True(iap.RestorePurchase());
		Run();
		Assert.True(iap.RestorePurchase());
		Run();

		Assert.Equal(new[] { "restore" }, _events);
		Assert.Equal(1700, Save._ownSefirahs);
	}

	[Fact]
	public void NstorePurchaseRecordsThePaymentUntilItCompletesOrIsCancelled()
	{
		// NstoreIAPAdaptor is created before start so it becomes the instance, and its listener
		// name is registered with the activity.
		IAPAdaptor iap = Begin(NstoreIAPAdaptor.CreateSingleInstance);
		UnityPlayerActivity store = UnityPlayer.currentActivity;
		Assert.Equal("NstoreIAPListener", store.listener);

		store.PayNextPurchase();
		iap.PurchaseProduct(CashItemType.Sefirah1100);
		Run();
		// The product id the store received for Sefirah1100.
		Assert.Equal("1000000404", store.productId);
		store.CancelNextPurchase();
		iap.PurchaseProduct(CashItemType.Sefirah500);
		Run();

		Assert.Equal(new[] { "purchase", "cancel" }, _events);
		// After the completed and the cancelled purchase, every payment slot is empty again, with
		// three zero amounts and three null ids.
		Assert.Equal(new int[3], Save._purchasedSefirahs);
		Assert.Equal(new string[3], Save._purchaseIds);
		Assert.Equal(0, Save._ownSefirahs);
	}

	[Fact]
	public void NstoreErrorShowsTheStoreMessageAndLeavesThePaymentForRestore()
	{
		IAPAdaptor iap = Begin(NstoreIAPAdaptor.CreateSingleInstance);

		// Unpaid, the store answers with an error: a fail event, the store's toast, and a payment
		// record in slot 0 (1700 and an id) that is saved across Restart.
		iap.PurchaseProduct(CashItemType.Sefirah1700);
		Run();

		Assert.Equal(new[] { "fail" }, _events);
		Assert.Equal("The payment was not made.", UnityPlayer.currentActivity.toast);
		TestHost.Restart();
		// The adaptor is created again after Restart so IAPAdaptor.instance is the Nstore adaptor
		// for the steps below.
		NstoreIAPAdaptor.CreateSingleInstance();
		Assert.Equal(1700, Save._purchasedSefirahs[0]);
		Assert.NotNull(Save._purchaseIds[0]);

		// A payment of a later start does not pay for the earlier unpaid one.
		UnityPlayer.currentActivity.PayNextPurchase();
		IAPAdaptor.instance.PurchaseProduct(CashItemType.Sefirah500);
		Run();
		// Restore checks slot 0 against the store, which has no receipt for it, so the record is
		// dropped: its id becomes null and nothing is granted.
		Assert.True(IAPAdaptor.instance.RestorePurchase());
		Run();
		Assert.Equal(0, Save._ownSefirahs);
		Assert.Null(Save._purchaseIds[0]);
	}

	[Fact]
	public void NstoreRestoreAddsAPaymentWithAReceiptAndDropsAnUnknownOne()
	{
		IAPAdaptor iap = Begin(NstoreIAPAdaptor.CreateSingleInstance);
		iap.PurchaseProduct(CashItemType.Sefirah500);
		Run();
		iap.PurchaseProduct(CashItemType.Sefirah1700);
		Run();
		// Two unpaid purchases leave records in slots 0 and 1, and only slot 1's id gets a receipt
		// at the store.
		UnityPlayer.currentActivity.ConfirmPayment(Save._purchaseIds[1]);

		// Restore grants slot 1's 1700 with one restore event and drops slot 0, clearing all
		// slots. With nothing left, a second RestorePurchase returns false.
		Assert.True(iap.RestorePurchase());
		Run();

		Assert.Equal(new[] { "fail", "fail", "restore" }, _events);
		Assert.Equal(1700, Save._ownSefirahs);
		Assert.Equal(new int[3], Save._purchasedSefirahs);
		Assert.False(iap.RestorePurchase());
	}

	[Theory]
	[InlineData(typeof(OllehIAPAdaptor), "OllehIAPListener", "0002")]
	[InlineData(typeof(TstoreIAPAdaptor), "TstoreIAPListener", "0901212181")]
	[InlineData(typeof(UplusIAPAdaptor), "UplusIAPListener", "Q02D10482883")]
	public void StoreInitsOnceSendsTheProductIdAndItsAnswerRaisesTheEvent(Type adaptor, string listener, string productId)
	{
		// The adaptor type's static CreateSingleInstance is invoked by reflection before start.
		// Calling Init again leaves initCount at 1.
		IAPAdaptor iap = Begin(() => adaptor.GetMethod("CreateSingleInstance").Invoke(null, null));
		UnityPlayerActivity store = UnityPlayer.currentActivity;
		iap.Init();
		Assert.Equal(1, store.initCount);
		Assert.Equal(listener, store.listener);

		// The same pack is bought three times: unpaid, paid, then cancelled. That gives fail,
		// purchase and cancel in order, and the first call also shows the product id sent.
		iap.PurchaseProduct(CashItemType.Sefirah1100);
		Run();
		Assert.Equal(productId, store.productId);
		store.PayNextPurchase();
		iap.PurchaseProduct(CashItemType.Sefirah1100);
		Run();
		store.CancelNextPurchase();
		iap.PurchaseProduct(CashItemType.Sefirah1100);
		Run();

		Assert.Equal(new[] { "fail", "purchase", "cancel" }, _events);
	}

	[Fact]
	public void NoStoreSellsInDollarsAndEveryPurchaseSucceeds()
	{
		// NoIAPAdaptor answers at once, so the purchase event is recorded without running frames.
		IAPAdaptor iap = Begin(NoIAPAdaptor.CreateSingleInstance);

		iap.PurchaseProduct(CashItemType.Sefirah500);

		Assert.Equal(new[] { "purchase" }, _events);
		Assert.Equal("US$ 0.99", CRCashItemData.GetPriceText(CashItemType.Sefirah500));
	}

	[Fact]
	public void CashItemDataGivesEachPackAndNothingForAnUnknownType()
	{
		TestHost.Fresh();

		Assert.Equal("Sefirah 1100", CRCashItemData.GetNameOfCashItem(CashItemType.Sefirah1100));
		Assert.Equal(1100, CRCashItemData.GetAmountOfCashItem(CashItemType.Sefirah1100));
		Assert.Equal("A bag of 1100 sefirahs.", CRCashItemData.GetDescriptionOfCashItem(CashItemType.Sefirah1100));
		Assert.Equal(CashItemCategory.None, CRCashItemData.GetCategoryOfCashItem(CashItemType.Sefirah1100));
		Assert.Equal(1700, CRCashItemData.GetDataOfCashItem(CashItemType.Sefirah1700)._amount);
		Assert.Equal(2200f, CRCashItemData.GetPriceOfCashItem(CashItemType.Sefirah1100));

		// CashItemType.None has no entry: name and data are null, the amount is -1 and the
		// category is None.
		Assert.Null(CRCashItemData.GetNameOfCashItem(CashItemType.None));
		Assert.Null(CRCashItemData.GetDataOfCashItem(CashItemType.None));
		Assert.Equal(-1, CRCashItemData.GetAmountOfCashItem(CashItemType.None));
		Assert.Equal(CashItemCategory.None, CRCashItemData.GetCategoryOfCashItem(CashItemType.None));
	}

	[Fact]
	public void PriceTextPutsTheUnitWhereTheLanguageDoes()
	{
		TestHost.Fresh();
		// The default currency is won, with the unit after the number. A swapped-in adaptor puts
		// its unit first only when the language matches the currency: yen goes first under
		// Japanese and after under Korean, and yuan goes first under Chinese and after under
		// English.
		Assert.Equal("1,100" + TextManager.GetText("CurrencyUnit_Korea"), CRCashItemData.GetPriceText(CashItemType.Sefirah500));

		new CurrencyIAPAdaptor(IAPCurrencyType.Yen);
		Save._language = LanguageType.Korean;
		Assert.Equal("200" + TextManager.GetText("CurrencyUnit_Japan"), CRCashItemData.GetPriceText(CashItemType.Sefirah1100));
		Save._language = LanguageType.Japanese;
		Assert.Equal(TextManager.GetText("CurrencyUnit_Japan") + "200", CRCashItemData.GetPriceText(CashItemType.Sefirah1100));

		new CurrencyIAPAdaptor(IAPCurrencyType.Yuan);
		Save._language = LanguageType.English;
		Assert.Equal("6.00" + TextManager.GetText("CurrencyUnit_China"), CRCashItemData.GetPriceText(CashItemType.Sefirah500));
		Save._language = LanguageType.Chinese;
		Assert.Equal(TextManager.GetText("CurrencyUnit_China") + "6.00", CRCashItemData.GetPriceText(CashItemType.Sefirah500));
	}
}
