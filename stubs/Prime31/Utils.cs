// Stand-in for Prime31's Utils (namespace Prime31): logs an object the plug-ins hand back.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Builds one log line recursively: dictionaries as {key: value, ...}, lists as [a, b], null as
    /// "null", and anything else by ToString.
    /// </summary>
    public static class Utils
    {
        /// <summary>Logs dictionaries and lists with their contents, anything else by ToString.</summary>
        public static void logObject(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Append(sb, obj);
            Debug.Log(sb.ToString());
        }

        private static void Append(StringBuilder sb, object obj)
        {
            IDictionary dict = obj as IDictionary;
            if (dict != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    sb.Append(first ? "" : ", ").Append(e.Key).Append(": ");
                    Append(sb, e.Value);
                    first = false;
                }
                sb.Append('}');
                return;
            }
            IList list = obj as IList;
            if (list != null)
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    sb.Append(i == 0 ? "" : ", ");
                    Append(sb, list[i]);
                }
                sb.Append(']');
                return;
            }
            sb.Append(obj == null ? "null" : obj.ToString());
        }
    }
}
