/*
 * A serializable set of twelve boolean flags that `ItemData` keeps as its drop data; `ReleaseSelf`
 * has nothing to free.
 */
using System;

[System.Serializable]
public class ItemDropEp
{
	// 아이템 드롭 Ep
	public bool _1_YG1;
	public bool _2_YG2; 
	public bool _3_YG3; 
	public bool _4_GD1;  
	public bool _5_GD2;  
	public bool _6_GD3;  
	public bool _7_NF1;
	public bool _8_NF2;
	public bool _9_NF3;
	public bool _10_NF_ARENA1;
	public bool _11_NF_ARENA2;
	public bool _12_NF_Inanna;

	public ItemDropEp()
	{
	}

	// 객체 삭제
	public void ReleaseSelf()
	{
	}
}
