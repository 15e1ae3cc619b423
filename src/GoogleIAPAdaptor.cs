/*
 * Drives Google Play in-app billing for three fixed currency packs through a small state machine,
 * so only one billing request is in flight at a time. The public calls (Init, PurchaseProduct,
 * RestorePurchase) claim a state through ChangeState and send a GoogleIAB request. The listener's
 * callbacks then advance or finish that flow, return to None and run any purchase that was
 * reserved while the adaptor was busy. A purchase first queries the inventory: an unconsumed
 * earlier purchase of the same product is consumed and granted before the new purchase is sent,
 * and a successful purchase is consumed before onPurchase is raised. A restore consumes and grants
 * every owned purchase, and _restoreCount counts the callbacks so the restore knows when it is
 * done.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public sealed class GoogleIAPAdaptor : IAPAdaptor
{
    /// <summary>
    /// Which billing request is in progress. None means idle; every other value blocks new requests
    /// until a callback moves the adaptor back to None.
    /// </summary>
    private enum GoogleIAPState
    {
        None,
        Init,
        Purchase,
        Consume,
        QueryInventory,
        Restore
    }

    // 개발자 연동용 페이로드(상품별로 다른 페이로드로 사용 가능)
    private static readonly string[] _developerPayload = {
        "Sefirah500. Thank you!!!",
        "You have purchased the Sefirah1100. Thank you very much!!!",
        "Wow! Sefirah11700. You are realy sefirah mania. Good job!!!"
	};

    // 구글 인앱 상품 ID
    private string[] _productIds;

    // 인앱 상품 금액
    private int[] _productPrices;

    // 이벤트 리스너
    private GoogleIAPListener _eventListener;

    // 현재 진행 되는 product ID
    private string _currentProductId;

    // 현재 진행 되는 payload
    private string _currentPayload;

    // 구매 진행시 orderId 저장용
    private string _purchasedOrderId;

    // google IAP 현재 상태
    private GoogleIAPState _currentState;

    // 현재 상태에 따라 지연 실행될 상태
    private GoogleIAPState _reservedState;

    // 현재 상태에 따라 지연 실행될 구매 아이템
    private CashItemType _reservedCashItem;

    // 구매 이후에 수신된 콜백 갯수(복원시 [consume}purchase 시작 조건 판별용)
    private int _restoreCount;

    // 구매완료된 상품 내역
    private List<GooglePurchase> _purchaseList;

    // FIX : 구글 IAP > 콜백 수신 처리 조건 : 백키 처리, 중복 수신 방지
    private bool _isReceivedCB = true;

    /// <summary>
    /// Private, so the only instance comes from CreateSingleInstance. It builds a listener
    /// GameObject, points the base class's _listener at it and subscribes all eight billing
    /// callbacks, which ReleaseSelf removes again.
    /// </summary>
    private GoogleIAPAdaptor()
    {
        _productIds = new string[]
        {// Google IAP의 ProductID(반드시 숫자 영문 및 '.'으로만 만들어야 함)
			"com.priteriagames.sefirah.google.iab.sefirah500",
			"com.priteriagames.sefirah.google.iab.sefirah1100",
			"com.priteriagames.sefirah.google.iab.sefirah1700"
		};
        // One price slot per product ID, all zero until a successful inventory query fills them
        // through SetCashItemPrice.
        _productPrices = new int[_productIds.Length];
        _iapModuleType = IAPModuleType.Google;
        _iapCurrencyType = IAPCurrencyType.Won;

        // Billing results arrive as events on this component, so every handler below is subscribed
        // as soon as it exists.
        GameObject go = new GameObject("GoogleIAPListener", typeof(GoogleIAPListener));
        _eventListener = go.GetComponent<GoogleIAPListener>();
        _listener = _eventListener;

        _eventListener.onBillingSupportedEvent += OnBillingSupportedEvent;
        _eventListener.onBillingNotSupportedEvent += OnBillingNotSupportedEvent;
        _eventListener.onQueryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        _eventListener.onQueryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        _eventListener.onPurchaseSucceededEvent += OnPurchaseSucceededEvent;
        _eventListener.onPurchaseFailedEvent += OnPurchaseFailedEvent;
        _eventListener.onConsumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
        _eventListener.onConsumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
    }

    /// <summary>
    /// Google IAP 객체
    /// </summary>
    public static void CreateSingleInstance()
    {
        // Creates the adaptor only once; later calls keep the existing _instance.
        if (_instance == null)
            _instance = new GoogleIAPAdaptor();
    }

    /// <summary>
    /// Unbinds the billing service and detaches every handler that the constructor subscribed, so
    /// no later callback reaches this adaptor, then drops the listener and the per-request IDs.
    /// </summary>
    public override void ReleaseSelf()
    {
        base.ReleaseSelf();
        GoogleIAB.unbindService();

        _eventListener.onBillingSupportedEvent -= OnBillingSupportedEvent;
        _eventListener.onBillingNotSupportedEvent -= OnBillingNotSupportedEvent;
        _eventListener.onQueryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        _eventListener.onQueryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        _eventListener.onPurchaseSucceededEvent -= OnPurchaseSucceededEvent;
        _eventListener.onPurchaseFailedEvent -= OnPurchaseFailedEvent;
        _eventListener.onConsumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
        _eventListener.onConsumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
        _eventListener = null;
        _currentProductId = null;
        _currentPayload = null;
        _purchasedOrderId = null;
        if (_productIds != null)
        {
            for (int i = 0, imax = _productIds.Length; i < imax; ++i)
                _productIds[i] = null;
            _productIds = null;
        }
    }

    public override void Init()
    {
        // Init only starts from the idle state. The result comes back through
        // OnBillingSupportedEvent or OnBillingNotSupportedEvent, and until then _isInit stays
        // false, so the other public calls return early.
        if (_isInit == false && ChangeState(GoogleIAPState.Init))
            GoogleIAB.init(GooglePlayDownloader.PUBLIC_KEY);
    }

    public override void PurchaseProduct(CashItemType type)
    {// 반드시 탈옥 체크 후 호출할 것!
        if (_isInit == false)
            return;
        // Only one reservation is kept: a second call while busy replaces the reserved item, and
        // RunReservedState retries it once the current work returns to None.
        if (ChangeState(GoogleIAPState.Purchase) == false)
        {// Storekit이 현재 다른 작업을 진행 중.
            GameManager.instance.ShowWaitingPopup();
            _reservedState = GoogleIAPState.Purchase;
            _reservedCashItem = type;
            return;
        }

        _currentProductId = null;
        // Maps the cash item to its product ID and payload by index; an item type outside these
        // three leaves _currentProductId null, and nothing is sent.
        switch (type)
        {
            case CashItemType.Sefirah500:
                {
                    _currentProductId = _productIds[0];
                    _currentPayload = _developerPayload[0];
                }
                break;
            case CashItemType.Sefirah1100:
                {
                    _currentProductId = _productIds[1];
                    _currentPayload = _developerPayload[1];
                }
                break;
            case CashItemType.Sefirah1700:
                {
                    _currentProductId = _productIds[2];
                    _currentPayload = _developerPayload[2];
                }
                break;
        }
        if (_currentProductId != null)
        {
            _purchasedOrderId = null;
            GameManager.instance.ShowWaitingPopup();
            // The purchase does not start yet. The inventory query runs first so that
            // OnQueryInventorySucceededEvent can consume an earlier unconsumed purchase of the
            // same product before buying again.
            GoogleIAB.queryInventory(_productIds);
        }
    }

    public override bool RestorePurchase()
    {
        if (_isInit == false)
            return false;

        // FIX : 구글 IAP > 백키로 구매 취소 시 콜백 수신되지 않음 : 백키 처리, 중복 수신 방지
        if ( _isReceivedCB == false )
        {
            // A purchase was sent and no callback ever came back, so the adaptor is still in
            // Purchase. Forcing it to None lets the restore below start instead of being refused.
            _isReceivedCB = true;
            GameManager.instance.HideWaitingPopup();
            ChangeState(GoogleIAPState.None);
        }
        
        // Returns false while another request is in progress; unlike a purchase, a refused restore
        // is not reserved.
        bool isStart = ChangeState(GoogleIAPState.Restore);
        if (isStart)
        {
            // Reset so that an inventory with no purchases finishes the restore at once in
            // OnQueryInventorySucceededEvent.
            _restoreCount = 0;
            GoogleIAB.queryInventory(_productIds);
        }
        return isStart;
    }

    /// <summary>
    /// 인앱 상품 금액(서버와 핸드폰 등 기타상황을 고려하여 자체 금액을 반환)
    /// </summary>
    /// <param name="type"> 현금성아이템 종류</param>
    /// <returns> 인앱 상품 금액 </returns>
    public int GetPrice(CashItemType type)
    {
        // Stays 0 for an item type outside the three packs, and each slot is also 0 until an
        // inventory query has stored the prices.
        int price = 0;
        switch (type)
        {
            case CashItemType.Sefirah500:
                {
                    price = _productPrices[0];
                }
                break;
            case CashItemType.Sefirah1100:
                {
                    price = _productPrices[1];
                }
                break;
            case CashItemType.Sefirah1700:
                {
                    price = _productPrices[2];
                }
                break;
        }
        return price;
    }

    /// <summary>
    /// Fills _productPrices from the store's SKU list by matching product IDs. SKUs with other IDs
    /// are skipped, and a null list changes nothing.
    /// </summary>
    private void SetCashItemPrice(List<GoogleSkuInfo> skuInfoList)
    {
        if (skuInfoList != null)
        {
            int count = skuInfoList.Count;
            if (_productPrices == null)
                _productPrices = new int[count];

            for (int i = 0; i < count; ++i)
            {
                GoogleSkuInfo skuInfo = skuInfoList[i];
                // Drops the first character and all commas before parsing, so "₩1,100" becomes
                // 1100; anything left that is not an integer makes Convert.ToInt32 throw.
                int price = Convert.ToInt32(skuInfo.price.Substring(1).Replace(",", System.String.Empty));
                if (skuInfo.productId.Equals(_productIds[0]))
                    _productPrices[0] = price;
                else if (skuInfo.productId.Equals(_productIds[1]))
                    _productPrices[1] = price;
                else if (skuInfo.productId.Equals(_productIds[2]))
                    _productPrices[2] = price;
            }
        }
    }

    /// <summary>
    /// Allows one request at a time: from None any state may be taken, while a busy state only
    /// accepts None. The return value tells the caller whether it now owns the state; for example,
    /// asking for Purchase during QueryInventory returns false and leaves QueryInventory in place.
    /// </summary>
    private bool ChangeState(GoogleIAPState changingState)
    {
        bool isChanged = false;
        switch (_currentState)
        {// 각 요청들간 순서를 필요로 하거나 동시에 실행 될 경우 처리
            case GoogleIAPState.None:
                {// 무소속상태면 무조건 변경 가능
                    _currentState = changingState;
                    isChanged = true;
                }
                break;
            case GoogleIAPState.Init:
            case GoogleIAPState.Purchase:
            case GoogleIAPState.Consume:
            case GoogleIAPState.QueryInventory:
            case GoogleIAPState.Restore:
                {// 진행 중인 작업은 무소속 상태로만 변경 가능
                    if (changingState == GoogleIAPState.None)
                    {
                        _currentState = changingState;
                        isChanged = true;
                    }
                }
                break;
        }
        return isChanged;
    }

    private void RunReservedState()
    {// 현재 진행중인 IAP관련 작업을 완료하여 무소속 상태가 돼었을 때 지연 실행될 상태 호출
        // Resets the state to None first, so that a reserved PurchaseProduct can claim the
        // Purchase state.
        ChangeState(GoogleIAPState.None);
        switch (_reservedState)
        {
            case GoogleIAPState.Purchase:
                {
                    // The waiting popup shown when this purchase was reserved stays up, because
                    // the purchase flow continues.
                    PurchaseProduct(_reservedCashItem);
                    // Cleared after the retry, so the same item is not bought again when the next
                    // request completes.
                    _reservedState = GoogleIAPState.None;
                }
                break;
            case GoogleIAPState.None:
                {
                    // Nothing is waiting, so the popup from the finished request is closed.
                    GameManager.instance.HideWaitingPopup();
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// Grants the currency for a consumed purchase by adding the pack's amount to _ownSefirahs and
    /// saving the profile; a product ID that matches none of the three packs grants nothing.
    /// </summary>
    private void ProcessConsumeProduct(string productId)
    {// 실제 상품에 따라 아이템 지급해주기
        CashItemType type = CashItemType.None;
        if (_productIds[0].Equals(productId))
            type = CashItemType.Sefirah500;
        else if (_productIds[1].Equals(productId))
            type = CashItemType.Sefirah1100;
        else if (_productIds[2].Equals(productId))
            type = CashItemType.Sefirah1700;

        if(type != CashItemType.None)
        {
            GameManager.instance.commonSaveData._ownSefirahs += CRCashItemData.GetDataOfCashItem(type)._amount;
            GameManager.instance.SaveProfile();
        }
    }

    private void OnBillingSupportedEvent()
    {// BillingSupported SetUp 성공 => Init 요청 성공 처리
        // Every callback sets _isReceivedCB back to true, marking that no sent request is still
        // waiting for an answer.
        _isReceivedCB = true;
        _isInit = true;
        // Leaves Init first, because ChangeState only allows QueryInventory from None; the
        // follow-up query loads the prices.
        ChangeState(GoogleIAPState.None);

        if (ChangeState(GoogleIAPState.QueryInventory))
            GoogleIAB.queryInventory(_productIds);
    }

    private void OnBillingNotSupportedEvent(string error)
    {// BillingSupported SetUp 실패 => Init 요청 실패 처리
        _isReceivedCB = true;
        _isInit = false;
        ChangeState(GoogleIAPState.None);
    }

    private void OnQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {// QueryInventory 성공 처리
        _isReceivedCB = true;
        // Stays true unless an unconsumed purchase of the product being bought is found.
        bool doPurchase = true;
        if (purchases != null && 0 < purchases.Count)
        {// 미 소모 아이템 들이 있을 경우(소모 아이템 소모 후 다시 처리해 줘야 됨)
            // In Restore, each consume request sent below answers with one success or one failure
            // callback, and both decrement this count. For example, two owned purchases give 2,
            // and the restore ends when the second callback brings the count to 0.
            _restoreCount = purchases.Count;
            for (int i = 0, imax = purchases.Count; i < imax; ++i)
            {
                GooglePurchase purchase = purchases[i];
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    // In Purchase, only the first owned purchase of the current product matters;
                    // its order ID is kept so the consume callback can recognise it.
                    if (_currentState == GoogleIAPState.Purchase)
                    {
                        if (purchase.productId.Equals(_currentProductId))
                        {
                            doPurchase = false;
                            _purchasedOrderId = purchase.orderId;
                            break;
                        }
                    }
                    else if (_currentState == GoogleIAPState.Restore)
                        GoogleIAB.consumeProduct(purchase.productId);
                }
            }
        }

        switch (_currentState)
        {
            // Either buys now, or first consumes the leftover purchase; that consume's success
            // callback then grants it and sends the new purchase.
            case GoogleIAPState.Purchase:
                {
                    if (doPurchase)
                    {
                        // Marks a purchase as sent with no callback yet; RestorePurchase relies on
                        // this flag to recover when no answer ever arrives.
                        _isReceivedCB = false;
                        GoogleIAB.purchaseProduct(_currentProductId, _currentPayload);
                    }
                    else
                        GoogleIAB.consumeProduct(_currentProductId);
                }
                break;
            case GoogleIAPState.Restore:
                {
                    // Kept so the consume callbacks can check that a consumed order belongs to
                    // this restore.
                    _purchaseList = purchases;
                    if (_restoreCount == 0)
                    {// 복구가능한 아이템이 없는경우
                        _purchaseList = null;
                        ChangeState(GoogleIAPState.None);
                        RunReservedState();
                    }
                }
                break;
            case GoogleIAPState.QueryInventory:
                {
                    // This is the query started after billing setup; storing the prices here is
                    // what makes GetPrice return non-zero values.
                    SetCashItemPrice(skus);
                    ChangeState(GoogleIAPState.None);
                    RunReservedState();
                }
                break;
        }
    }

    private void OnQueryInventoryFailedEvent(string error)
    {// QueryInventory 실패 처리
        _isReceivedCB = true;
        // Only a failed purchase query is reported to the player, but every failure returns to
        // None and runs any reserved purchase.
        switch (_currentState)
        {
            case GoogleIAPState.Purchase:
                {
                    GameManager.instance.HideWaitingPopup();
                    if (_eventListener.onFailToPurchase != null)
                        _eventListener.onFailToPurchase();
                }
                break;
        }
        ChangeState(GoogleIAPState.None);
        RunReservedState();
    }

    private void OnPurchaseSucceededEvent(GooglePurchase purchase)
    {// 구매 성공(Consume상품 소모 처리)
        _isReceivedCB = true;
        // Leaves Purchase so that Consume can be claimed, since ChangeState never moves directly
        // between two busy states.
        ChangeState(GoogleIAPState.None);

        if (_currentProductId.Equals(purchase.productId))
        {
            ChangeState(GoogleIAPState.Consume);
            // Kept so that OnConsumePurchaseSucceededEvent finishes only on the consume of this
            // exact order.
            _purchasedOrderId = purchase.orderId;
            GoogleIAB.consumeProduct(purchase.productId);
        }
        else
        {// 잘못된 productId
            // The adaptor is already back at None here, so no consume follows.
            GameManager.instance.HideWaitingPopup();
            if (_eventListener.onFailToPurchase != null)
                _eventListener.onFailToPurchase();
        }
    }

    private void OnPurchaseFailedEvent(string error)
    {// 구매 실패 
        _isReceivedCB = true;
        // A failed purchase always closes the popup, frees the state and raises onFailToPurchase;
        // reserved work is not run from this path.
        GameManager.instance.HideWaitingPopup();
        ChangeState(GoogleIAPState.None);
        if (_eventListener.onFailToPurchase != null)
            _eventListener.onFailToPurchase();
    }

    private void OnConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        _isReceivedCB = true;
        // Routes a consume result by the current state. In Purchase and Consume, a consume whose
        // order ID does not match the remembered one is ignored.
        switch (_currentState)
        {
            case GoogleIAPState.Purchase:
                {
                    if ((_purchasedOrderId != null) && _purchasedOrderId.Equals(purchase.orderId))
                    {// 미 소모 아이템 처리 후 구매 ㄱ
                        _purchasedOrderId = null;
                        // Grants the leftover purchase, then sends the real purchase;
                        // _isReceivedCB is cleared again because a purchase callback is now
                        // awaited.
                        ProcessConsumeProduct(purchase.productId);
                        _isReceivedCB = false;
                        GoogleIAB.purchaseProduct(_currentProductId, _currentPayload);
                    }
                }
                break;
            case GoogleIAPState.Consume:
                {
                    if ((_purchasedOrderId != null) && _purchasedOrderId.Equals(purchase.orderId))
                    {
                        _purchasedOrderId = null;
                        _currentProductId = null;
                        // Ends a normal purchase: the state returns to None and onPurchase is
                        // raised; reserved work is not run from this path.
                        GameManager.instance.HideWaitingPopup();
                        ChangeState(GoogleIAPState.None);
                        if (_eventListener.onPurchase != null)
                            _eventListener.onPurchase();
                    }
                }
                break;
            case GoogleIAPState.Restore:
                {
                    // Consume callbacks that arrive after the count has reached 0 are ignored.
                    if (0 < _restoreCount)
                    {// 회복가능 아이템 복구 완료
                        _restoreCount--;
                        for (int i = 0, imax = _purchaseList.Count; i < imax; ++i)
                        {
                            // Only orders from the inventory snapshot are granted and reported
                            // through onRestorePurchase, and the count drops either way.
                            if (_purchaseList[i].orderId.Equals(purchase.orderId))
                            {
                                ProcessConsumeProduct(purchase.productId);
                                if (_eventListener.onRestorePurchase != null)
                                    _eventListener.onRestorePurchase();
                                break;
                            }
                        }
                        if (_restoreCount == 0)
                        {// 복구 가능 아이템 모두 처리 시 현재 명령어 처리 후 지연 호출 대기 실행
                            ChangeState(GoogleIAPState.None);
                            RunReservedState();
                        }
                    }
                }
                break;
        }
    }

    private void OnConsumePurchaseFailedEvent(string error)
    {// 소모 실패
        _isReceivedCB = true;
        // In Purchase and Consume, a failure abandons the purchase and raises onFailToPurchase. In
        // Restore, a failed consume grants nothing but still counts toward finishing, so one bad
        // item cannot stall the restore.
        switch (_currentState)
        {
            case GoogleIAPState.Purchase:
                {
                    GameManager.instance.HideWaitingPopup();
                    ChangeState(GoogleIAPState.None);
                    if (_eventListener.onFailToPurchase != null)
                        _eventListener.onFailToPurchase();
                }
                break;
            case GoogleIAPState.Consume:
                {
                    _purchasedOrderId = null;
                    _currentProductId = null;
                    GameManager.instance.HideWaitingPopup();
                    ChangeState(GoogleIAPState.None);
                    if (_eventListener.onFailToPurchase != null)
                        _eventListener.onFailToPurchase();
                }
                break;
            case GoogleIAPState.Restore:
                {// 소모(Consume) 실패시 다음 소모(Consume) 시도, 모두 종료되면 지연요청 처리
                    if (0 < _restoreCount)
                    {
                        _restoreCount--;
                        if (_restoreCount == 0)
                        {
                            ChangeState(GoogleIAPState.None);
                            RunReservedState();
                        }
                    }
                }
                break;
        }
    }
}
