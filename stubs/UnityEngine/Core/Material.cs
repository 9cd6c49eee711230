// Stand-in for the Unity engine: Material and Shader; they hold the values set on them, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // Only names that were set on this material count here, while Unity's HasProperty is
            // true for every property the shader declares, even one that was never set.
            return m_Values.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value)
        {
            m_Values[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            object v;
            return m_Values.TryGetValue(propertyName, out v) ? (Color)v : Color.white;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Values[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            object v;
            return m_Values.TryGetValue(propertyName, out v) ? (float)v : 0f;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            m_Values[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            object v;
            return m_Values.TryGetValue(propertyName, out v) ? (Texture)v : null;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>Every shader name is known; the same name gives the same Shader.</summary>
        public static Shader Find(string name)
        {
            // An unknown name makes a new Shader here, while Unity's Shader.Find returns null for
            // a shader it cannot find.
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }
}
