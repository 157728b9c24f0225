using UnityEngine;

/// <summary>
/// Moves its object along the belt while activated: speed units per second toward -z, where the
/// level parts come from (ProcLevelManager places each next part further along +z). A negative
/// speed runs the belt backwards, as the tutorial scroll-back does.
/// </summary>
public class SimpleMover : MonoBehaviour
{
	public SaveFloat speed = new SaveFloat();

	private bool activated;

	public void activate()
	{
		activated = true;
	}

	public void deactivate()
	{
		activated = false;
	}

	void Update()
	{
		if (activated)
		{
			transform.position -= Vector3.forward * (speed.eValue * Time.deltaTime);
		}
	}
}
