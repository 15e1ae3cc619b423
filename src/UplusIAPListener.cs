using UnityEngine;

public class UplusIAPListener : IAPListener
{
}
