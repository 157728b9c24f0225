/*
 * Component that only stores a free-form comment string on its game object.
 */
using UnityEngine;

public class CommentBox : MonoBehaviour {
	[TextAreaAttribute("Comment", 45)]
	public string comment;
}
