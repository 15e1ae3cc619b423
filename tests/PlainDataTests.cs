/*
 * Loads a prefab holding an ItemData and a SoundData, so both arrive as Unity deserializes them,
 * then checks what their setup methods do to that state. ArrayList.ToList is checked on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Gives the prefab serialized fields that carry the two plain data classes.
/// </summary>
public class ItemHolder : MonoBehaviour
{
	public ItemData _item;
	public SoundData _sound;
}

// The plain data classes as Unity's deserialization leaves them: empty arrays, lists filled.
public class PlainDataTests
{
	private static ItemHolder Load()
	{
		TestHost.Fresh();
		GameObject prefab = (GameObject)Resources.Load("Test/ItemHolder", typeof(GameObject));
		// Each load follows Fresh and instantiates a new copy, so every test gets its own data.
		return ((GameObject)Object.Instantiate(prefab)).GetComponent<ItemHolder>();
	}

	[Fact]
	public void ItemDataInitTurnsEmptyArraysToNullAndReadiesPassiveAbilities()
	{
		ItemData item = Load()._item;
		Assert.NotNull(item.allowableClasses);

		// Before Init an empty serialized array is non-null with length zero; Init replaces such
		// arrays with null and initializes every passive ability.
		item.Init();

		Assert.Null(item.allowableClasses);
		Assert.Null(item.descriptionKeys);
		Assert.All(item.passiveAbilityList, ability => Assert.True(ability.isInit));
	}

	[Fact]
	public void SoundDataSelectsOneOfItsClipsUntilReleased()
	{
		SoundData sound = Load()._sound;
		List<string> names = new List<string>();
		// Fifty draws are expected to hit both clips, and the set count shows no third clip is
		// returned.
		for(int i = 0; i < 50; i++)
		{
			names.Add(sound.SelectClip().name);
		}

		Assert.Contains("Sound/Hit_01", names);
		Assert.Contains("Sound/Hit_02", names);
		Assert.Equal(2, new HashSet<string>(names).Count);

		// After ReleaseSelf, SelectClip returns null.
		sound.ReleaseSelf();
		Assert.Null(sound.SelectClip());
	}

	[Fact]
	public void ArrayListToListKeepsOrder()
	{
		ArrayList list = new ArrayList { "a", "b", "c" };
		Assert.Equal(new List<string> { "a", "b", "c" }, list.ToList<string>());
	}
}
