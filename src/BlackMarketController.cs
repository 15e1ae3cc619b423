using UnityEngine;

public class BlackMarketController : BuildingController
{
}
