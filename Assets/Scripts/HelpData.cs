/*
 * Component that only carries a color set in the inspector.
 */
using UnityEngine;

public class HelpData : MonoBehaviour {
	
	public Color color;
}
