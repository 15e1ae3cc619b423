using UnityEngine;

public class PubController : BuildingController
{
}
