/// <summary>
/// A value VariablesConsole shows: its current text and, where kept, an average of recent numbers.
/// </summary>
public class AvarageVariable
{
	float floatValue;

	public virtual float FloatValue
	{
		get { return floatValue; }
		set
		{
			floatValue = value;
			StringValue = value.ToString();
		}
	}

	public string StringValue { get; set; }

	/// <summary>
	/// The average as text, or null when there is none.
	/// </summary>
	public virtual string StringAvarageValue
	{
		get { return null; }
	}
}
