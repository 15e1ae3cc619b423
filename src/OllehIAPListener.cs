using UnityEngine;

public class OllehIAPListener : IAPListener
{
}
