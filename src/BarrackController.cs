using UnityEngine;

public class BarrackController : BuildingController
{
}
