using System;

/// <summary>
/// One paid shop item as loaded from the item data prefab; prices are local fallbacks for when the
/// store gives none.
/// </summary>
[System.Serializable]
public class CashItemData
{
	public CashItemType _type;														// 아이템 타입
	public CashItemCategory _category = CashItemCategory.None;						// 아이템 구매 카테고리
	public string _name = null;														// 이름
	public string _description = null;												// 설명
	public int _amount;																// 구매시 지급되는 양
	public float _priceUSDollar = 0.0f;												// 구매 가격(미국 달러)
	public float _priceKRW = 0.0f;													// 구매 가격(한국 원화)
	public float _priceJPNEN = 0.0f;												// 구매 가격(일본 엔화)
	public float _priceCHRMB_android = 0.0f;										// 구매 가격(중국 위안화)
	/// <summary>
	/// Not read by the price lookup here, which always uses the Android yuan price.
	/// </summary>
	public float _priceCHRMB_ios = 0.0f;											// 구매 가격(중국 위안화)

	// 객체 삭제
	public void ReleaseSelf()
	{
		_name = null;
		_description = null;
	}
}
