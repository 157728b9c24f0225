using UnityEngine;

/// <summary>
/// Layout info on a grid or separator prefab: x is its local x in the grid, y the height it takes
/// up below itself.
/// </summary>
public class ExtendedTransformationInfo : MonoBehaviour
{
	public Vector3 position;

	public Vector3 getPosition()
	{
		return position;
	}
}
