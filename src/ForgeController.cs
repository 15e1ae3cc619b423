/*
 * Ties BuildingController to the Forge through the name it returns.
 */
using UnityEngine;

public class ForgeController : BuildingController
{
	protected override string buildingName
	{
		get { return "Forge"; }
	}
}
