/// <summary>
/// An AvarageVariable that averages the last size numbers set.
/// </summary>
public class AvarageFloat : AvarageVariable
{
	/// <summary>
	/// A ring buffer: with size 3, the fourth value set overwrites slot 0, the oldest.
	/// </summary>
	float[] samples;
	int count;
	int next;

	public AvarageFloat(int size)
	{
		// A size below 1 still keeps one slot, so the modulo in the setter never divides by zero.
		samples = new float[size > 0 ? size : 1];
	}

	public override float FloatValue
	{
		set
		{
			base.FloatValue = value;
			samples[next] = value;
			next = (next + 1) % samples.Length;
			if (count < samples.Length)
				count++;
		}
	}

	public override string StringAvarageValue
	{
		get
		{
			if (count == 0)
				return null;
			float sum = 0f;
			// Slots fill from 0, so the first count slots hold only values that were set, whether
			// or not the buffer has wrapped.
			for (int i = 0; i < count; i++)
				sum += samples[i];
			return (sum / count).ToString("0.##");
		}
	}
}
