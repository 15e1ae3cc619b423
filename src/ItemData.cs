using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ItemData
{
	[SerializeField] private ItemIndexType _id;														// 아이템 고유 ID
	[SerializeField] private int _spriteId = 0;										// 스프라이트 ID
	[SerializeField] private int m_ImageId = 0;
	[SerializeField] private ItemUsingClassType _usingClass;										// 적용 직업군
	[SerializeField] private ItemGradeType _gradeType;												// 아이템 등급
	/// <summary>
	/// Null or empty means every class may equip it; Init turns an empty array into null.
	/// </summary>
	[SerializeField] private ClassType[] _allowableClasses = null;									// 착용 가능 클래스(지정안하면 모든 클래스), ex) 전사1, 전사2, 암살자1, 암살자2, 성직자1, 성직자2, 궁수1, 궁수2, 마법사1, 마법사2
	/// <summary>
	/// 0 allows any number held, 1 only one, 2 at most two.
	/// </summary>
	[SerializeField] private int _duplicationCount = 0;												// 중복 소지 가능 갯수(중복 소지가능은 0 하나는 1 두개만 2)
	[SerializeField] private string[] _descriptionKeys = null;										// 설명(자세한 설명을 위해서 4줄 까지 표시)

	[SerializeField] private List<PassiveAbility> _passiveAbilityList = null;						// 패시브 스킬 리스트
	/// <summary>
	/// Null means the shop does not sell this item.
	/// </summary>
	[SerializeField] private ItemMerchantData _merchantData = null;									// 상인 정보(null이면 상점에서 팔지 않는다)
	[SerializeField] private ItemDropEp _dropEpData = null;											// 드롭 Ep 정보

	public ItemData()
	{
	}

	// 객체 삭제
	public void ReleaseSelf()
	{
		if(_allowableClasses != null)
		{
			_allowableClasses = null;
		}

		if(_descriptionKeys != null)
		{
			int count = _descriptionKeys.Length;
			for(int i=0; i<count; i++)
			{
				_descriptionKeys[i] = null;
			}

			_descriptionKeys = null;
		}

		if(_passiveAbilityList != null)		// 삭제
		{
			int count = _passiveAbilityList.Count;
			for(int i=0; i<count; i++)
			{
				if(_passiveAbilityList[i] != null)
				{
					_passiveAbilityList[i].ReleaseSelf();
					_passiveAbilityList[i] = null;
				}
			}
			_passiveAbilityList = null;
		}

		if(_merchantData != null)
		{
			_merchantData.ReleaseSelf();
			_merchantData = null;
		}

		if(_dropEpData != null)
		{
			_dropEpData.ReleaseSelf();
			_dropEpData = null;
		}
	}

	public int ImageId
	{
		get
		{
			return m_ImageId;
		}
	}

	// 아이템 아이디
	public ItemIndexType id
	{
		get
		{
			return _id;
		}
	}

	// 스프라이트 아이디
	public int spriteId
	{
		get
		{
			return _spriteId;
		}
	}

	// 착용 가능한 직업군
	public ItemUsingClassType usingClass
	{
		get
		{
			return _usingClass;
		}
	}

	// 아이템 등급
	public ItemGradeType gradeType
	{
		get
		{
			return _gradeType;
		}
	}

	// 착용 가능한 클래스
	public ClassType[] allowableClasses
	{
		get
		{
			return _allowableClasses;
		}
	}

	// 중복 소지 가능 개수
	public int duplicationCount
	{
		get
		{
			return _duplicationCount;
		}
	}

	// 설명
	public string[] descriptionKeys
	{
		get
		{
			return _descriptionKeys;
		}
	}

	// 패시브 어빌리티
	public List<PassiveAbility> passiveAbilityList
	{
		get
		{
			return _passiveAbilityList;
		}
	}

	// 상인 정보
	public ItemMerchantData merchantData
	{
		get
		{
			return _merchantData;
		}
	}

	// Ep 드롭 정보
	public ItemDropEp dropEpData
	{
		get
		{
			return _dropEpData;
		}
	}

	/// <summary>
	/// Only the single-copy limit gets a text; every other count returns null.
	/// </summary>
	public string descriptionForDuplication
	{
		get
		{
			string duplicationDescription = null;
			if(duplicationCount == 1)
			{
				duplicationDescription = TextManager.GetText("ForbidDuplication_D");
			}

			return duplicationDescription;
		}
	}
	
	// 설정값으로부터 초기화
	public void Init()
	{
		// 패시브 스킬의 수치 정보까지만 초기화 한다.
		foreach(PassiveAbility ability in _passiveAbilityList)
		{
			ability.Init();
		}

		// Collapses empty arrays to null so callers need only test for null.
		if(_allowableClasses != null)
		{
			if(_allowableClasses.Length == 0)
			{
				_allowableClasses = null;
			}
		}

		if(_descriptionKeys != null)
		{
			if(_descriptionKeys.Length == 0)
			{
				_descriptionKeys = null;
			}
		}
	}
}
