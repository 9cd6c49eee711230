// Stand-in for the Unity engine: Animator and its controller. Parameters and the played state are kept; no pose is computed.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<int, object> m_Params = new Dictionary<int, object>();
        private int m_State;
        private float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>The engine's id for a parameter or state name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(StringToHash(name)); }

        public float GetFloat(string name)
        {
            object v;
            return m_Params.TryGetValue(StringToHash(name), out v) && v is float ? (float)v : 0f;
        }

        public int GetInteger(string name)
        {
            object v;
            return m_Params.TryGetValue(StringToHash(name), out v) && v is int ? (int)v : 0;
        }

        public bool GetBool(string name)
        {
            object v;
            return m_Params.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = StringToHash(stateName);
            m_StateStart = Time.time;
        }

        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, (Time.time - m_StateStart) * speed);
        }

        internal override void OnCloned()
        {
            m_Params = new Dictionary<int, object>(m_Params);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;
        private readonly float m_Time;

        internal AnimatorStateInfo(int name, float time)
        {
            m_Name = name;
            m_Time = time;
        }

        public int fullPathHash
        {
            get { return m_Name; }
        }

        public float length
        {
            get { return 1f; }
        }

        public float normalizedTime
        {
            get { return m_Time / length; }
        }

        public bool IsName(string name)
        {
            return m_Name != 0 && Animator.StringToHash(name) == m_Name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
        }
    }
}
