using UnityEngine;

public class HallOfFameController : BuildingController
{
}
