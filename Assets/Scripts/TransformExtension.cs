/*
 * Transform helpers that reset, copy or set single coordinates in local or world space, ease a
 * local coordinate toward zero on each call, and find the nearest ancestor marked as a prefab root
 * through ObjectData. The alignToZero methods scale by Time.deltaTime, so they are meant to be
 * called once per frame.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Sets local position and rotation to zero and scale to one; resetLocalTransform does the
    /// same.
    /// </summary>
    public static void resetTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void resetLocalTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Only world position and rotation are reset; scale is left as it is, since a transform has no
    /// settable world scale.
    /// </summary>
    public static void resetGlobalTransform(this Transform transform)
    {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }

    public static void ResetLocalRotation(this Transform transform)
    {
        transform.localRotation = Quaternion.identity;
    }

    public static void setPositionEqual(this Transform transform, Transform source)
    {
        transform.position = source.position;
    }

    public static void setPositionRotationEqual(this Transform transform, Transform source)
    {
        transform.position = source.position;
        transform.rotation = source.rotation;
    }

    /// <summary>
    /// Changes only the local x and keeps y and z; the setGlobal variants below do the same in
    /// world space.
    /// </summary>
    public static void setX(this Transform transform, float x)
    {
        var pos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = pos;
    }

    public static void setY(this Transform transform, float y)
    {
        var pos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = pos;
    }

    public static void setZ(this Transform transform, float z)
    {
        var pos = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = pos;
    }

    public static void setGlobalX(this Transform transform, float x)
    {
        var pos = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = pos;
    }

    public static void setGlobalY(this Transform transform, float y)
    {
        var pos = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = pos;
    }

    public static void setGlobalZ(this Transform transform, float z)
    {
        var pos = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = pos;
    }

    public static void alignToZeroX(this Transform transform, float speed)
    {
        var tmpX = transform.localPosition.x;

        // Removes a speed * deltaTime share of the distance per call: x = 2, speed = 5, deltaTime
        // = 0.02 gives 2 - 0.2 = 1.8, so the value shrinks proportionally rather than at a fixed
        // rate.
        tmpX -= tmpX * speed * Time.deltaTime;
        // Snaps to exactly zero once within 0.01, since the proportional step alone never reaches
        // it.
        if (Mathf.Abs(tmpX) < 0.01f)
            tmpX = 0;

        var pos = new Vector3(tmpX, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = pos;
    }

    public static void alignToZeroY(this Transform transform, float speed)
    {
        var tmpY = transform.localPosition.y;

        tmpY -= tmpY * speed * Time.deltaTime;
        if (Mathf.Abs(tmpY) < 0.01f)
            tmpY = 0;

        var pos = new Vector3(transform.localPosition.x, tmpY, transform.localPosition.z);
        transform.localPosition = pos;
    }

    public static void alignToZeroZ(this Transform transform, float speed)
    {
        var tmpZ = transform.localPosition.z;

        tmpZ -= tmpZ * speed * Time.deltaTime;
        if (Mathf.Abs(tmpZ) < 0.01f)
            tmpZ = 0;

        var pos = new Vector3(transform.localPosition.x, transform.localPosition.y, tmpZ);
        transform.localPosition = pos;
    }

    /// <summary>
    /// recursive root-object check
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    private static Transform checkParentForRoot(Transform trans)
    {
        // A transform with no parent ends the climb and is returned, so a hierarchy with no marked
        // root yields its topmost transform.
        if (trans.parent == null)
            return trans;

        // The start transform itself is never tested here; getPrefabRoot checks it before calling.
        trans = trans.parent;
        var objData = trans.GetComponent<ObjectData>();
        if (objData)
        {
            if (objData.isPrefabRoot)
                return trans;

            // A parent with ObjectData but isPrefabRoot false is skipped the same way as one
            // without ObjectData.
            trans = checkParentForRoot(trans);
        }
        else
        {
            trans = checkParentForRoot(trans);
        }

        return trans;
    }

    /// <summary>
    /// Returns trans when it carries ObjectData marked isPrefabRoot, otherwise the nearest such
    /// ancestor, or the topmost transform if none is marked.
    /// </summary>
    public static Transform getPrefabRoot(this Transform trans)
    {
        var objData = trans.GetComponent<ObjectData>();
        if(objData && objData.isPrefabRoot)
            return trans;

        return checkParentForRoot(trans);
    }
}
