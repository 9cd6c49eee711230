using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Role models shown on the screens, one to a numbered place: built from an appearance, put under
/// the screen's transform, and then shown, hidden, turned, tinted, moved and animated by number.
/// </summary>
public static class RenderTextureManager
{
    private static Dictionary<int, BodyController> mModelAy = new Dictionary<int, BodyController>();

    private static BodyController GetModel(int idx)
    {
        BodyController body;
        return mModelAy.TryGetValue(idx, out body) && body != null ? body : null;
    }

    /// <summary>
    /// Builds the model of the appearance in place idx (replacing what was there) under parent;
    /// endCallback gets the place and the model; isShow shows it at once.
    /// </summary>
    public static IEnumerator ShowModel_Complete(int idx, Transform parent, Appearance appearance,
        Action<int, GameObject> endCallback = null, bool isShow = true)
    {
        yield return CoroutineMgr.StartCoroutineEx(Singleton<CombineBodySys>.Inst.LoadCombineModel(appearance)).coroutine;
        ClearModel(idx);
        BodyController body = Singleton<CombineBodySys>.Inst.CreateBody(appearance);
        if (body == null)
        {
            yield break;
        }
        mModelAy[idx] = body;
        body.transform.SetParent(parent, false);
        body.transform.localPosition = Vector3.zero;
        body.transform.localRotation = Quaternion.identity;
        body.transform.localScale = Vector3.one;
        if (parent != null)
        {
            GFunction.SetChildObjLayer(body.gameObject, parent.gameObject.layer);
        }
        body.gameObject.SetActive(isShow);
        if (endCallback != null)
        {
            // A whole model (OB, MOB) is the prefab's copy under the body, its own Animator in it.
            endCallback(idx, body.CompleteBody != null ? body.CompleteBody : body.gameObject);
        }
    }

    private static void ClearModel(int idx)
    {
        BodyController body = GetModel(idx);
        if (body != null)
        {
            Singleton<CombineBodySys>.Inst.ReturnBody(body);
        }
        mModelAy.Remove(idx);
    }

    public static void AppearModel(int idx)
    {
        BodyController body = GetModel(idx);
        if (body != null)
        {
            body.gameObject.SetActive(true);
        }
    }

    public static void HideModel(int idx)
    {
        BodyController body = GetModel(idx);
        if (body != null)
        {
            body.gameObject.SetActive(false);
        }
    }

    public static void HideAll()
    {
        foreach (BodyController body in mModelAy.Values)
        {
            if (body != null)
            {
                body.gameObject.SetActive(false);
            }
        }
    }

    public static void ClearAll()
    {
        List<int> keys = new List<int>(mModelAy.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            ClearModel(keys[i]);
        }
    }

    public static void PlayAni(int idx, EPlayAniType type)
    {
        BodyController body = GetModel(idx);
        if (body == null || body.Animator == null)
        {
            return;
        }
        switch (type)
        {
            case EPlayAniType.Idle:
                body.Animator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Idle);
                break;
            case EPlayAniType.Ready:
                body.Animator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Ready);
                break;
            case EPlayAniType.Weak:
                body.Animator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Weak);
                break;
            case EPlayAniType.Hit:
                body.Animator.SetTrigger(GConst.Animator_Trigger_Hit);
                break;
            default:
                body.Animator.SetInteger(GConst.Animator_Int_Attack, (int)type);
                break;
        }
    }

    public static void SetEulerAngles(int idx, Vector3 angles)
    {
        BodyController body = GetModel(idx);
        if (body != null)
        {
            body.transform.localEulerAngles = angles;
        }
    }

    public static void SetPosition(int idx, Vector3 pos)
    {
        BodyController body = GetModel(idx);
        if (body != null)
        {
            body.transform.localPosition = pos;
        }
    }

    public static void SetModelColor(int idx, Color color)
    {
        BodyController body = GetModel(idx);
        if (body == null)
        {
            return;
        }
        Renderer renderer = body.SkinnedMeshRenderer != null ? (Renderer)body.SkinnedMeshRenderer : body.MeshRenderer;
        if (renderer != null && renderer.material != null)
        {
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// The chosen model is tinted with the choice colour.
    /// </summary>
    public static void SetModelChoose(byte idx, Color color)
    {
        SetModelColor(idx, color);
    }

    /// <summary>
    /// A model moved from place from to the empty place to.
    /// </summary>
    public static void SetInfoPos(byte from, byte to)
    {
        BodyController body = GetModel(from);
        mModelAy.Remove(from);
        if (body != null)
        {
            mModelAy[to] = body;
        }
    }

    /// <summary>
    /// The models of places a and b change places.
    /// </summary>
    public static void ChangeInfoPos(byte a, byte b)
    {
        BodyController bodyA = GetModel(a);
        BodyController bodyB = GetModel(b);
        mModelAy.Remove(a);
        mModelAy.Remove(b);
        if (bodyA != null)
        {
            mModelAy[b] = bodyA;
        }
        if (bodyB != null)
        {
            mModelAy[a] = bodyB;
        }
    }
}
