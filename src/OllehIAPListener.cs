using UnityEngine;

/// <summary>
/// Receives the store's answers to a purchase, sent by its native side to this object.
/// </summary>
public class OllehIAPListener : StoreIAPListener
{
}
