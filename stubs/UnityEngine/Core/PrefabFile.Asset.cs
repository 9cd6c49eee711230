// Stand-in for the Unity engine: the data assets that are no prefab, each a plain JSON file beside the
// prefab files: a ScriptableObject or another asset class (`<name>.asset`, `{ "type": "<class>",
// <serialized fields or properties> }`, e.g. a RuntimeAnimatorController and its clips) and a
// Material (`<name>.mat`, `{ "shader": "<shader name>" }`). As the engine's serializer leaves them, a
// loaded asset's serialized strings, arrays and lists are never null (empty when the file gives none);
// its references to other assets stay empty.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static partial class PrefabFile
    {
        /// <summary>The asset of a `.asset` or `.mat` file's text, or null when it is not of the asked type.</summary>
        internal static Object LoadAsset(string file, byte[] data, Type type)
        {
            Object asset;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(data, s_Options))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement v;
                    if (Path.GetExtension(file).ToLowerInvariant() == ".mat")
                    {
                        asset = new Material(Shader.Find(root.TryGetProperty("shader", out v) ? v.GetString() : "Standard"));
                    }
                    else
                    {
                        Type t = AssetType(root.GetProperty("type").GetString());
                        asset = (Object)Create(t);
                        Apply(new Build { File = file }, asset, root, false);
                        foreach (FieldInfo f in SerializedFields(t))
                        {
                            if (f.GetValue(asset) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray || IsList(f.FieldType)))
                            {
                                f.SetValue(asset, f.FieldType == typeof(string) ? string.Empty : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : (IList)Activator.CreateInstance(f.FieldType));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new FormatException(file + ": " + e.Message, e);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>An asset class: an engine object that is neither a GameObject nor a component.</summary>
        private static bool IsAsset(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
        }

        /// <summary>An asset class by its short or full name.</summary>
        private static Type AssetType(string name)
        {
            Type t = ComponentType(name);
            if (!IsAsset(t))
            {
                throw new FormatException(name + " is no asset class");
            }
            return t;
        }
    }
}
