using UnityEngine;

public class TstoreIAPListener : IAPListener
{
}
