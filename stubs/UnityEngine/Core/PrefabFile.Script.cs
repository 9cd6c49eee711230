// Stand-in for the Unity engine: an object made as the editor makes one when a script is added to
// it in a scene: its serialized fields filled by the blank rule of prefab files. The host's test
// scenes start from it.
using System;
using System.Text;

namespace UnityEngine
{
    public static class ScriptObject
    {
        /// <summary>
        /// A new active object named after the script, holding it, its serialized fields filled as
        /// a prefab file's are (blank children for references, values from the field initializers).
        /// </summary>
        public static GameObject Create(Type script)
        {
            string text = "{ \"name\": \"" + script.Name + "\", \"components\": [ { \"type\": \"" + script.FullName + "\" } ] }";
            GameObject template = PrefabFile.Load(script.Name, Encoding.UTF8.GetBytes(text));
            GameObject go = Object.Instantiate(template);
            go.name = script.Name;
            return go;
        }
    }
}
