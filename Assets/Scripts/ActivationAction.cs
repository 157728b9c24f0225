using UnityEngine;

/// <summary>
/// Shows one of its objects: activateByIndex(i) turns objects[i] on and all the others off.
/// </summary>
public class ActivationAction : MonoBehaviour
{
	public GameObject[] objects;

	public void activateByIndex(int index)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(i == index);
		}
	}
}
