using UnityEngine;

public class ForgeController : BuildingController
{
}
