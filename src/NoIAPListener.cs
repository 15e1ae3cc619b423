/*
 * An IAPListener that adds no members of its own.
 */
using UnityEngine;

public class NoIAPListener : IAPListener
{
}
