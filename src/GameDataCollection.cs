using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's data, loaded as the prefab "GameData/ItemData".
/// </summary>
public class GameDataCollection : MonoBehaviour
{
	public List<CashItemData> _sefirahCashDataList;
}
