// Stand-in for Unity's Animator (UnityEngine) and the UnityEngine.Playables namespace: parameters, layer weights and
// the played state per layer are kept as data; states have no clips, so each lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal int hash;
        internal float normalized;

        public int fullPathHash
        {
            get { return hash; }
        }
    }

    public class Animator : Behaviour
    {
        class LayerState
        {
            public string name;
            public int hash;
            public float startNormalized;
            public float startTime;
            public float weight;
        }

        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        RuntimeAnimatorController controller;
        float _speed = 1f;
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Assigning a different controller rebinds: states and parameters start over.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (!ReferenceEquals(controller, value))
                {
                    controller = value;
                    Rebind();
                }
            }
        }

        public bool isInitialized
        {
            get { return controller != null && isActiveAndEnabled; }
        }

        /// <summary>Unity's CRC32 of the name, as Animator.StringToHash.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            int hash = unchecked((int)~crc);
            hashNames[hash] = name;
            return hash;
        }

        /// <summary>Layer -1 is the base layer here; an unset time starts a new state at 0 and leaves a playing one be.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        /// <summary>Hash 0 keeps the layer's current state and only sets its time.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0)
            {
                layer = 0;
            }
            LayerState s = Layer(layer);
            if (stateNameHash != 0 && stateNameHash != s.hash)
            {
                s.hash = stateNameHash;
                string name;
                s.name = hashNames.TryGetValue(stateNameHash, out name) ? name : null;
                if (float.IsNegativeInfinity(normalizedTime))
                {
                    normalizedTime = 0f;
                }
            }
            if (!float.IsNegativeInfinity(normalizedTime))
            {
                s.startNormalized = normalizedTime;
                s.startTime = Time.time;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s = Layer(layerIndex);
            return new AnimatorStateInfo { stateName = s.name, hash = s.hash, normalized = Normalized(s) };
        }

        /// <summary>The base layer (0) always weighs 1, as in Unity.</summary>
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex != 0)
            {
                Layer(layerIndex).weight = weight;
            }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        LayerState Layer(int index)
        {
            LayerState s;
            if (!layers.TryGetValue(index, out s))
            {
                // Unity's base layer always weighs 1; the others start at 0.
                s = new LayerState { weight = index == 0 ? 1f : 0f, startTime = Time.time };
                layers[index] = s;
            }
            return s;
        }

        float Normalized(LayerState s)
        {
            return s.startNormalized + (Time.time - s.startTime) * _speed;
        }

        void Rebind()
        {
            layers.Clear();
            floats.Clear();
            bools.Clear();
        }

        // Unity resets an Animator's state and parameters when it is disabled.
        void OnDisable()
        {
            Rebind();
        }
    }
}

namespace UnityEngine.Playables
{
    // Only the namespace is imported by src (NewGame.cs).
}
