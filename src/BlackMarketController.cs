/*
 * Ties BuildingController to the BlackMarket through the name it returns.
 */
using UnityEngine;

public class BlackMarketController : BuildingController
{
	protected override string buildingName
	{
		get { return "BlackMarket"; }
	}
}
