/// <summary>
/// Holds one flag, active, which starts out true.
/// </summary>
public class Data
{		
	public bool active = true;
}
