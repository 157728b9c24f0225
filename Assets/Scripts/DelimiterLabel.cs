/*
 * Reformats a label's text with number delimiters unless it already contains a period.
 */
using UnityEngine;

public partial class DelimiterLabel : MonoBehaviour
{
    public UILabel label;
    public void setHostObject(object o)
    {
        Debug.Log("delimiter");
        if (!label.text.Contains("."))
        {
            label.text = hlpManager.nummeric.delimiter(label.text);
        }
    }
}
