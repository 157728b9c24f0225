/*
 * Null-tolerant helpers for GameObjects: component lookups that return null instead of failing, a
 * fade wrapper that forwards to GuiAction, and removal of MonoBehaviour components from one object
 * or a whole hierarchy.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static cButton GetButton(this GameObject val)
    {
        if (val == null)
            return null;

        var btn = val.GetComponent<cButton>();
        if (btn != null)
            return btn;

        return null;
    }

    public static ObjectData GetObjectData(this GameObject val)
    {
        if (val == null)
            return null;

        var objectData = val.GetComponent<ObjectData>();
        if (objectData != null)
            return objectData;

        return null;
    }

    /// <summary>
    /// Fades the UI object out over duration seconds (GuiAction).
    /// </summary>
    public static void FadeOut(this GameObject uiObject, float duration)
    {
        GuiAction.FadeOut(uiObject, duration);
    }

    public static bool RemoveComponent<T>(this GameObject val) where T : MonoBehaviour
    {
        if (val == null)
            return false;

        // Only the first T found on this object is destroyed; Object.Destroy defers removal to the
        // end of the frame, so GetComponent may still return it during the same frame.
        var component = val.GetComponent<T>() as MonoBehaviour;
        if (component != null)
        {
            Object.Destroy(component);
            return true;
        }
        return false;
    }

    public static void RemoveComponentsInHierarchy<T>(this GameObject val) where T : MonoBehaviour
    {
        if (val == null)
            return;

        val.RemoveComponent<T>();

        // Depth-first: the object itself is handled before each child subtree.
        foreach (Transform child in val.transform)
        {
            child.gameObject.RemoveComponentsInHierarchy<T>();
        }
    }
}
