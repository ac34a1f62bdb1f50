// Replacement for the Dialogue System's DialogueManager, Sequencer and SequencerCommand (PixelCrushers.DialogueSystem):
// sequences like "GiveMoney(500); GiveItem(Plant\Seed, Tomato, 3)" run as SequencerCommand<Name> components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        private static DialogueSystemController m_instance;

        /// <summary>The persistent Dialogue Manager object; created when first needed.</summary>
        public static DialogueSystemController instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = UnityEngine.Object.FindObjectOfType<DialogueSystemController>();
                    if (m_instance == null)
                    {
                        var go = new GameObject("Dialogue Manager");
                        UnityEngine.Object.DontDestroyOnLoad(go);
                        m_instance = go.AddComponent<DialogueSystemController>();
                    }
                }
                return m_instance;
            }
        }

        /// <summary>True while a conversation runs. Nothing in the game starts a Dialogue System conversation
        /// (its chats go through its own ChatDialoagUIManager), so none is ever active.</summary>
        public static bool isConversationActive
        {
            get { return false; }
        }

        /// <summary>Resets the dialogue database: the Lua variable table is emptied.</summary>
        public static void ResetDatabase()
        {
            DialogueLua.ResetVariables();
        }

        /// <summary>Sends "UpdateTracker" to every live component so quest trackers can refresh.</summary>
        public static void SendUpdateTracker()
        {
            var receivers = new List<MonoBehaviour>(EngineLoop.Live<MonoBehaviour>());
            foreach (var receiver in receivers)
            {
                if (receiver != null) EngineLoop.Send(receiver, "UpdateTracker", null);
            }
        }

        /// <summary>Runs a sequence through the Dialogue Manager's sequencer.</summary>
        public static Sequencer PlaySequence(string sequence)
        {
            Sequencer sequencer = instance.sequencer;
            sequencer.PlaySequence(sequence);
            return sequencer;
        }
    }

    /// <summary>The component behind DialogueManager: persists across scenes and owns the sequencer.</summary>
    public class DialogueSystemController : MonoBehaviour
    {
        private Sequencer m_sequencer;

        public Sequencer sequencer
        {
            get
            {
                if (m_sequencer == null)
                {
                    m_sequencer = GetComponent<Sequencer>();
                    if (m_sequencer == null) m_sequencer = gameObject.AddComponent<Sequencer>();
                }
                return m_sequencer;
            }
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Runs sequences: each ';'-separated command "Name(p1, p2, ...)" becomes a SequencerCommandName component on
    /// this GameObject with its trimmed parameters; the engine runs its Start/Update until it calls Stop().
    /// A name with no command class but a Lua function registered under it calls that function instead.
    /// </summary>
    public class Sequencer : MonoBehaviour
    {
        private static Dictionary<string, Type> m_commandTypes;
        private readonly List<SequencerCommand> m_activeCommands = new List<SequencerCommand>();

        /// <summary>True while any command started by this sequencer has not stopped.</summary>
        public bool isPlaying
        {
            get
            {
                m_activeCommands.RemoveAll(c => c == null);
                return m_activeCommands.Count > 0;
            }
        }

        public void PlaySequence(string sequence)
        {
            if (string.IsNullOrEmpty(sequence)) return;
            foreach (string commandText in sequence.Split(';'))
            {
                string text = commandText.Trim();
                if (text.Length == 0) continue;
                string commandName = text;
                string[] parameters = new string[0];
                int open = text.IndexOf('(');
                if (open >= 0)
                {
                    commandName = text.Substring(0, open).Trim();
                    int close = text.LastIndexOf(')');
                    string inner = close > open ? text.Substring(open + 1, close - open - 1) : text.Substring(open + 1);
                    if (inner.Trim().Length > 0)
                    {
                        parameters = inner.Split(',');
                        for (int i = 0; i < parameters.Length; i++) parameters[i] = parameters[i].Trim();
                    }
                }
                RunCommand(commandName, parameters);
            }
        }

        private void RunCommand(string commandName, string[] parameters)
        {
            Type type = FindCommandType(commandName);
            if (type != null)
            {
                var command = (SequencerCommand)gameObject.AddComponent(type);
                command.Initialize(this, parameters);
                m_activeCommands.Add(command);
            }
            else if (Lua.IsRegistered(commandName))
            {
                Lua.CallFunction(commandName, parameters);
            }
            else
            {
                Debug.LogWarning("Dialogue System: Can't find any built-in sequencer command named " + commandName + "() or a sequencer command component named SequencerCommand" + commandName + "()");
            }
        }

        internal void OnCommandStopped(SequencerCommand command)
        {
            m_activeCommands.Remove(command);
        }

        private static Type FindCommandType(string commandName)
        {
            if (m_commandTypes == null)
            {
                m_commandTypes = new Dictionary<string, Type>();
                Type[] types;
                try
                {
                    types = typeof(SequencerCommand).Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || !typeof(SequencerCommand).IsAssignableFrom(t)) continue;
                    if (t.Name.StartsWith("SequencerCommand", StringComparison.Ordinal) && t.Name.Length > "SequencerCommand".Length)
                    {
                        m_commandTypes[t.Name.Substring("SequencerCommand".Length)] = t;
                    }
                }
            }
            Type type;
            return m_commandTypes.TryGetValue(commandName, out type) ? type : null;
        }
    }

    /// <summary>Base of the game's sequencer commands: a component holding its parameters until it calls Stop().</summary>
    public abstract class SequencerCommand : MonoBehaviour
    {
        protected string[] parameters = new string[0];
        private Sequencer m_sequencer;
        private bool m_stopped;

        public Sequencer sequencer { get { return m_sequencer; } }

        internal void Initialize(Sequencer sequencer, string[] parameters)
        {
            m_sequencer = sequencer;
            this.parameters = parameters ?? new string[0];
        }

        /// <summary>Parameter i, or null when there are fewer parameters.</summary>
        public string GetParameter(int i)
        {
            return (parameters != null && i >= 0 && i < parameters.Length) ? parameters[i] : null;
        }

        /// <summary>Ends the command: it is removed from the sequencer and destroyed.</summary>
        public void Stop()
        {
            if (m_stopped) return;
            m_stopped = true;
            if (m_sequencer != null) m_sequencer.OnCommandStopped(this);
            Destroy(this);
        }
    }
}
