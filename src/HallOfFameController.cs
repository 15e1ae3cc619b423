/*
 * Ties BuildingController to the HallOfFame through the name it returns.
 */
using UnityEngine;

public class HallOfFameController : BuildingController
{
	protected override string buildingName
	{
		get { return "HallOfFame"; }
	}
}
