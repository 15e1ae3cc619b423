/*
 * Ties BuildingController to the Barrack through the name it returns.
 */
using UnityEngine;

public class BarrackController : BuildingController
{
	protected override string buildingName
	{
		get { return "Barrack"; }
	}
}
