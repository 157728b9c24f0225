/// <summary>
/// Lets callers set displayed text without depending on a concrete label type.
/// </summary>
public interface ILabel
{
	void SetText(string text);
}
