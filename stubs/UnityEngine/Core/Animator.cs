// Stand-in for the Unity engine: Animator and its controller. Parameters and the played state are kept; no pose is computed.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<int, object> m_Params = new Dictionary<int, object>();
        private int m_State;
        private float m_StateLength;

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

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// layer and normalizedTime are ignored in this stub, while Unity plays the state on the
        /// given layer, starting from that normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = StringToHash(stateName);
            m_StateLength = 0f;
            if (runtimeAnimatorController != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (clip != null && clip.name == stateName)
                    {
                        m_StateLength = clip.length;
                    }
                }
            }
        }

        public void StopPlayback()
        {
        }

        /// <summary>
        /// layerIndex is ignored and the state set by Play shows at once; in Unity the state asked
        /// for is read from that layer, and a Play call shows there only after the animator's next
        /// update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, m_StateLength);
        }

        internal override void OnCloned()
        {
            m_Params = new Dictionary<int, object>(m_Params);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;
        private readonly float m_Length;

        internal AnimatorStateInfo(int name, float length)
        {
            m_Name = name;
            m_Length = length;
        }

        /// <summary>Seconds of the clip named like the state that Play started (0 when there is none).</summary>
        public float length
        {
            get { return m_Length; }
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

        /// <summary>
        /// No particles are kept, so Clear does nothing here; in Unity it removes the system's live
        /// particles, and its children's too when withChildren is true.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }
    }
}
