using UnityEngine;

/// <summary>
/// Inspector space with a heading above the fields that follow.
/// </summary>
public class SpaceAttribute : PropertyAttribute
{
	public readonly string label;

	public SpaceAttribute(string label)
	{
		this.label = label;
	}
}
