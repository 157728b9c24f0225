using UnityEngine;

/// <summary>
/// Inspector text area with a label and a height in pixels for a string field.
/// </summary>
public class TextAreaAttribute : PropertyAttribute
{
	public readonly string label;
	public readonly int height;

	public TextAreaAttribute(string label, int height)
	{
		this.label = label;
		this.height = height;
	}
}
