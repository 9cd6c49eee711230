/*
 * Base classes for UI views that wrap a GameObject and display one data value.
 * GUIViewCreater.Create either finds or attaches the view component and then calls Init on it. A
 * GUIView redraws through SyncDataToUI whenever Data is set, shows or hides its base object
 * through Visible, and can duplicate itself with Clone.
 */
using System;

using UnityEngine;

public abstract class InitializeGUIView : MonoBehaviour {
    public abstract void Init(GameObject baseObject, string[] componentNames);
}

public abstract class GUIView<DataType> : InitializeGUIView {
    protected DataType _data = default(DataType);
    protected GameObject _baseObject;
    protected string[] _compomentNames;

    protected bool _isInit = false;

    protected bool _visible;
    
    protected int _index = -1;
   
    public abstract void SyncDataToUI();

    public virtual int Index {
        get {
            return this._index;
        }
        set {
            this._index = value;
        }
    }

    public virtual DataType Data {
        get {
            return this._data;
        }
        set {
            // When DataType is a value type, the null check never matches, so every set redraws
            // the view.
            if (value == null) return;
            this._data = value;
            this.SyncDataToUI();
        }
    }

    public virtual bool Visible {
        get {
            return this._visible;
        }
        set {
            this._visible = value;
            this.SetVisible(this._visible);
        }
    }

    protected void SetVisible(bool visible) {
        this._baseObject.SetActive(visible);
    }

    public GUIView<DataType>  Clone() {
        // The copy gets the same parent, scale, position and layer as the original. It must carry
        // a GUIView<DataType> component, which is then initialized with the original's component
        // names.
        GameObject copy = (GameObject)GameObject.Instantiate(this._baseObject);
        copy.transform.parent = this._baseObject.transform.parent;
        copy.transform.localScale = this._baseObject.transform.localScale;
        copy.transform.localPosition = this._baseObject.transform.localPosition;
        copy.layer = this._baseObject.layer;
        GUIView<DataType> script = copy.GetComponent(typeof(GUIView<DataType>)) as GUIView<DataType>;
        script.Init(copy, this._compomentNames);
        return script;
    }
}

public class GUIViewCreater {
    public static T Create<T>(GameObject baseObject, string[] componentNames = null) where T: InitializeGUIView, new() {
        // An existing component is reused instead of adding a second one. Init runs either way, so
        // calling Create again re-initializes it.
        T script = baseObject.GetComponent<T>();

        if (script == null) {
            script = baseObject.AddComponent<T>();

        }

        script.Init(baseObject, componentNames);

        return script;
    }
}
