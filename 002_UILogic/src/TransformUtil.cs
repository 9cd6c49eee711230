/*
 * Extension methods that set single components of a Transform's world position, local position,
 * local scale and local rotation. Others copy one Transform's local values onto another or reset
 * the local values. Each setter reads the current vector, replaces one component and writes the
 * whole vector back, because Unity returns these vectors by value.
 */
using UnityEngine;

/// <summary>
/// Transform操作工具
/// </summary>
public static class TransformUtil
{
    /// <summary>
    /// 设置一个Transform的local属性
    /// </summary>
    /// <param name="t">设置的Transform</param>
    /// <param name="o">拷贝的Transform</param>
    public static void SetTranformLocal(this Transform t, Transform o)
    {
        // Copies one component at a time through the single-axis setters, so position, scale and
        // rotation each take three writes; o.transform is o itself.
        t.SetLocalPositionX(o.transform.localPosition.x);
        t.SetLocalPositionY(o.transform.localPosition.y);
        t.SetLocalPositionZ(o.transform.localPosition.z);

        t.SetLocalScaleX(o.transform.localScale.x);
        t.SetLocalScaleY(o.transform.localScale.y);
        t.SetLocalScaleZ(o.transform.localScale.z);

        // Rotation is copied as Euler angles, one axis per call, and each call reads back the
        // angles left by the previous one.
        t.SetLocalRotationX(o.transform.localEulerAngles.x);
        t.SetLocalRotationY(o.transform.localEulerAngles.y);
        t.SetLocalRotationZ(o.transform.localEulerAngles.z);
    }

    /// <summary>
    /// 设置位置的X分量
    /// </summary>
    public static void SetPositionX(this Transform t,float x)
    {
        // Writes the world position, so a child's localPosition changes to match.
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    /// <summary>
    /// 设置位置的Y分量
    /// </summary>
    public static void SetPositionY(this Transform t,float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    /// <summary>
    /// 设置位置的Z分量
    /// </summary>
    public static void SetPositionZ(this Transform t, float z)
    {
        t.position = new Vector3(t.position.x, t.position.y, z);
    }

    /// <summary>
    /// 设置Local位置的X分量
    /// </summary>
    public static void SetLocalPositionX(this Transform t, float x)
    {
        // The local setters work relative to the parent, and without a parent the local position
        // equals the world one.
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }

    /// <summary>
    /// 设置Local位置的Y分量
    /// </summary>
    public static void SetLocalPositionY(this Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }

    /// <summary>
    /// 设置Local位置的Z分量
    /// </summary>
    public static void SetLocalPositionZ(this Transform t, float z)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
    }

    /// <summary>
    /// 设置Local缩放的X分量
    /// </summary>
    public static void SetLocalScaleX(this Transform t, float x)
    {
        // Only the local scale changes; the world size also depends on the scales of the parents.
        t.localScale = new Vector3(x, t.localScale.y, t.localScale.z);
    }

    /// <summary>
    /// 设置Local缩放的Y分量
    /// </summary>
    public static void SetLocalScaleY(this Transform t, float y)
    {
        t.localScale = new Vector3(t.localScale.x, y, t.localScale.z);
    }

    /// <summary>
    /// 设置Local缩放的Z分量
    /// </summary>
    public static void SetLocalScaleZ(this Transform t, float z)
    {
        t.localScale = new Vector3(t.localScale.x, t.localScale.y, z);
    }

    /// <summary>
    /// 设置Local旋转
    /// </summary>
    /// <param name="t">Transform对象</param>
    /// <param name="x">X分量</param>
    /// <param name="y">Y分量</param>
    /// <param name="z">Z分量</param>
    public static void SetRotation(this Transform t, float x, float y, float z)
    {
        // Sets all three axes in one call, with none of the per-axis read-back the single-axis
        // rotation setters use.
        t.transform.localRotation = Quaternion.Euler(x, y, z);
    }

    /// <summary>
    /// 设置Local旋转的X分量
    /// </summary>
    public static void SetLocalRotationX(this Transform t, float x)
    {
        // localEulerAngles comes back in the 0 to 360 range Unity reports, which can differ from
        // the angles set earlier while describing the same rotation.
        t.transform.localRotation = Quaternion.Euler(x, t.localEulerAngles.y, t.localEulerAngles.z);
    }

    /// <summary>
    /// 设置Local旋转的Y分量
    /// </summary>
    public static void SetLocalRotationY(this Transform t, float y)
    {
        t.transform.localRotation = Quaternion.Euler(t.localEulerAngles.x, y, t.localEulerAngles.z);
    }

    /// <summary>
    /// 设置Local旋转的Z分量
    /// </summary>
    public static void SetLocalRotationZ(this Transform t, float z)
    {
        t.transform.localRotation = Quaternion.Euler(t.localEulerAngles.x, t.localEulerAngles.y, z);
    }

    /// <summary>
    /// 重置Local旋转，位置，缩放
    /// </summary>
    public static void ReSetLocalAll(this Transform t)
    {
        t.localPosition = Vector3.zero;
        // Zero Euler angles give the identity rotation, so together with zero position and unit
        // scale the object matches its parent's space exactly.
        t.localEulerAngles = Vector3.zero;
        t.localScale = Vector3.one;
    }
}
