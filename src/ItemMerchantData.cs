using UnityEngine;
using EasyMotion2D;
using System;

[System.Serializable]
public class ItemMerchantData
{
	/// <summary>
	/// Never set by the constructor; -1 unless serialized data supplies a value.
	/// </summary>
	[SerializeField] private int _sellPrice = -1;

	public ItemMerchantData(bool ableToBuying,
							int price,
							int allowStageNumber)
	{
		_ableToBuying = ableToBuying;
		_price = price;
		_allowStageNumber = allowStageNumber;
	}

	// 고정 값
	public static readonly float SELL_PRICE_RATIO = 0.3f;

	// 정보 데이터
	public bool _ableToBuying;		// 구매 가능 여부
	public bool _sefirahOnly;
	public int _price;				// 가격(구매가)
	/// <summary>
	/// Stage condition for buying, given as a packed number like the example.
	/// </summary>
	public int _allowStageNumber;	// 판매 가능 스테이지(구매 가능 스테이지 조건) ex) 20@@20
	
	public int sellPrice
	{
		get
		{
			return _sellPrice;
		}
	}

	// 객체 삭제
	public void ReleaseSelf()
	{
	}
}
