using UnityEngine;

/// <summary>
/// Receives the Tapjoy plug-in's messages.
/// </summary>
public class TapjoyAdListener : AdListener
{
}
