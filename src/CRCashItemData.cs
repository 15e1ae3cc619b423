/*
 * Serves cash item lookups from a table built once, on the class's first use, from the
 * `GameData/ItemData` prefab. Most getters scan `WholeItemArray` for the first entry whose `_type`
 * matches and return one of its fields, or a fallback such as null, -1 or `None` when nothing
 * matches. A price comes from the Google IAP adaptor when that module is active and returns a
 * positive value; otherwise it comes from the local column for the adaptor's currency.
 * `GetPriceText` formats that price according to currency and language.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class CRCashItemData
{
	public CRCashItemData()
	{
	}

	/// <summary>
	/// Every getter reads this array, and it is filled by the static initializer, not by the empty
	/// `Init`.
	/// </summary>
	public static readonly CashItemData[] WholeItemArray = GetItemSettings().ToArray();   // 전체 아이템 정보	
	
	// 초기화
	public static void Init()
	{
	}

	// 리소스로부터 아이템 설정 가져오기
	public static List<CashItemData> GetItemSettings()
	{
		// Instantiates a copy of the prefab only to read its list, then destroys the copy.
		GameObject itemDataObject = (GameObject) GameObject.Instantiate(Resources.Load("GameData/ItemData", typeof(GameObject)));			
		
		if(itemDataObject != null)
		{
			// The list reference is taken from the component before its copy is destroyed and is
			// returned as is.
			List<CashItemData> itemSettings = itemDataObject.GetComponent<GameDataCollection>()._sefirahCashDataList;
			GameObject.Destroy(itemDataObject);
			return itemSettings;
		}

		return null;
	}

	// 유료 아이템 데이터 가져오기
	public static CashItemData GetDataOfCashItem(CashItemType type)
	{
		// With duplicate types, the first matching entry wins here and in the other single-field
		// getters.
		int count = WholeItemArray.Length;
		for(int i=0; i<count; i++)
		{
			if(WholeItemArray[i]._type == type)
				return WholeItemArray[i];
		}

		return null;
	}

	// 유료 아이템 이름 가져오기
	public static string GetNameOfCashItem(CashItemType type)
	{
		int count = WholeItemArray.Length;
		for(int i=0; i<count; i++)
		{
			if(WholeItemArray[i]._type == type)
				return WholeItemArray[i]._name;
		}

		return null;
	}

	// 유료 아이템 지급량 가져오기	
	public static int GetAmountOfCashItem(CashItemType type)
	{
		int count = WholeItemArray.Length;
		for(int i=0; i<count; i++)
		{
			if(WholeItemArray[i]._type == type)
				return WholeItemArray[i]._amount;
		}

		// Returns -1 so a missing type can be told apart from an amount of 0.
		return -1;
	}

	public static string GetDescriptionOfCashItem(CashItemType type)
	{
		int count = WholeItemArray.Length;
		for(int i=0; i<count; i++)
		{
			if(WholeItemArray[i]._type == type)
				return WholeItemArray[i]._description;
		}

		return null;
	}

	public static float GetPriceOfCashItem(CashItemType type)
	{
		float price = 0.0f;
		// Only the Google module is queried; any other module always falls back to the local
		// table.
		if(IAPAdaptor.instance.iapModuleType == IAPModuleType.Google)
		{
			GoogleIAPAdaptor googleAdaptor = (GoogleIAPAdaptor)IAPAdaptor.instance;
			price = googleAdaptor.GetPrice(type);
		}
		// For example, if Google returns 0 while loading and the currency is Won, the local
		// `_priceKRW` is shown.
		if(price <= 0.0f)	
		{
			// 로딩중이거나 실패했다면 로컬에 설정된 값으로 표시하도록 한다(0원으로 표시되지 않도록.)

			int count = WholeItemArray.Length;
			// This loop has no early exit, so with duplicate types the last matching entry sets
			// the price.
			for(int i=0; i<count; i++)
			{
				if(WholeItemArray[i]._type == type)
				{
					switch(IAPAdaptor.instance.iapCurrencyType)
					{
					case IAPCurrencyType.Won:
						price = WholeItemArray[i]._priceKRW;
						break;

					case IAPCurrencyType.Yen:
						price = WholeItemArray[i]._priceJPNEN;
						break;

					case IAPCurrencyType.Yuan:
						{
							// Yuan reads the android column; `_priceCHRMB_ios` is not read
							// anywhere here.
							price = WholeItemArray[i]._priceCHRMB_android;					
						}
						break;

					default:		// 미국 달러 기본
						price = WholeItemArray[i]._priceUSDollar;
						break;
					}
				}
			}
		}

		return price;
	}

	public static CashItemCategory GetCategoryOfCashItem(CashItemType type)
	{
		int count = WholeItemArray.Length;
		for(int i=0; i<count; i++)
		{
			if(WholeItemArray[i]._type == type)
				return WholeItemArray[i]._category;
		}

		return CashItemCategory.None;
	}

	public static string GetPriceText(CashItemType type)
	{
		string priceText = null;		
	
		if( priceText == null )
		{			
			// This prefix is used only by the default branch; the other branches replace it with a
			// localized unit.
			string currencyUnit = "US$ ";
			switch(IAPAdaptor.instance.iapCurrencyType)
			{
			case IAPCurrencyType.Won:
				float priceWon = GetPriceOfCashItem(type);
				// `N0` gives no decimals with group separators from the current culture, so 1200
				// becomes "1,200" in English formatting; Yuan uses `N2`.
				string priceTextWon = priceWon.ToString("N0");
				currencyUnit = TextManager.GetText("CurrencyUnit_Korea");
				priceText = priceTextWon + currencyUnit;
				break;

			case IAPCurrencyType.Yen:				
				float priceYen = GetPriceOfCashItem(type);
				string priceTextYen = priceYen.ToString("N0");
				currencyUnit = TextManager.GetText("CurrencyUnit_Japan");
				// For English or Korean the unit follows the number; for any other language it
				// comes first.
				if(GameManager.instance.commonSaveData._language == LanguageType.English
					|| GameManager.instance.commonSaveData._language == LanguageType.Korean)
				{
					priceText = priceTextYen + currencyUnit;
				}
				else
				{
					priceText = currencyUnit + priceTextYen;
				}
				break;

			case IAPCurrencyType.Yuan:				
				float priceYuan = GetPriceOfCashItem(type);
				string priceTextYuan = priceYuan.ToString("N2");
				currencyUnit = TextManager.GetText("CurrencyUnit_China");
				if(GameManager.instance.commonSaveData._language == LanguageType.English
					|| GameManager.instance.commonSaveData._language == LanguageType.Korean)
				{
					priceText = priceTextYuan + currencyUnit;
				}
				else
				{
					priceText = currencyUnit + priceTextYuan;
				}
				break;

			default:
				string priceTextUS = GetPriceOfCashItem(type).ToString();
				priceText = currencyUnit + priceTextUS;
				break;
			}
		}
		
		return priceText;		
	}
}
