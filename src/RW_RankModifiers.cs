using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The named modifiers of one upgrade rank (boost or burtout), held in GameData, with their
/// typed look-ups.
/// </summary>
[System.Serializable]
public class RW_RankModifiers
{
	public List<Modifier> ModifierList;

	public float ModifierFloatValue(string name)
	{
		Modifier modifier = FindModifier(name);
		return modifier != null ? modifier.floatValue : 0f;
	}

	public int ModifierIntValue(string name)
	{
		Modifier modifier = FindModifier(name);
		return modifier != null ? modifier.intValue : 0;
	}

	public bool ModifierBoolValue(string name)
	{
		Modifier modifier = FindModifier(name);
		return modifier != null && modifier.boolValue;
	}

	public string ModifierStringValue(string name)
	{
		Modifier modifier = FindModifier(name);
		return modifier != null ? modifier.Value : null;
	}

	/// <summary>
	/// A missing modifier is logged and reads as 0, false or null.
	/// </summary>
	private Modifier FindModifier(string name)
	{
		if (ModifierList != null)
		{
			foreach (Modifier modifier in ModifierList)
			{
				if (modifier.name == name)
				{
					return modifier;
				}
			}
		}
		RW_Log.Error(GetType().DeclaringType + " rank has no modifier named " + name);
		return null;
	}
}
