/*
 * Ties BuildingController to the Pub through the name it returns.
 */
using UnityEngine;

public class PubController : BuildingController
{
	protected override string buildingName
	{
		get { return "Pub"; }
	}
}
