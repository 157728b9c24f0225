/*
 * Changes only the alpha of a UIWidget's color and keeps its RGB. startValue is applied once in
 * Start when setOnStart is set, and every frame when onUpdate is set.
 */
using UnityEngine;

public class SetAlpha : MonoBehaviour
{

    public float startValue = 1f;
    public UIWidget widget;
    public bool setOnStart = false;
    public bool onUpdate = false;

    // Use this for initialization
    void Start()
    {
        if (setOnStart)
        {
            widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, startValue);
        }
    }

    public void setAlpha(float alpha)
    {
        widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, alpha);
    }

    void Update()
    {
        if (onUpdate)
        {
            setAlpha(startValue);
        }
    }
}
