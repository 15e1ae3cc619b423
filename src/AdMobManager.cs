/*
 * An empty subclass of Prime31's AbstractManager, adding no members of its own.
 */
using UnityEngine;
using Prime31;

public class AdMobManager : AbstractManager
{
}
