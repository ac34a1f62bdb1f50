// Replacement for the Dialogue System's DialogueManager, Sequencer and SequencerCommand (PixelCrushers.DialogueSystem):
// sequences like "GiveMoney(500); GiveItem(Plant\Seed, Tomato, 3)" run as SequencerCommand<Name> components; and its
// conversations in their plainest form (entries of text and sequence, shown in order on a subtitle with a continue button).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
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

        private static readonly Dictionary<string, Conversation> m_conversations = new Dictionary<string, Conversation>();

        /// <summary>True while a conversation runs.</summary>
        public static bool isConversationActive
        {
            get { return m_instance != null && m_instance.activeConversation != null; }
        }

        /// <summary>Adds a conversation to the dialogue database (one of the same title is replaced).</summary>
        public static void AddConversation(Conversation conversation)
        {
            m_conversations[conversation.Title] = conversation;
        }

        /// <summary>Starts the conversation of that title: its first entry is shown and its sequence played.</summary>
        public static void StartConversation(string title, Transform actor, Transform conversant)
        {
            instance.StartConversation(m_conversations[title]);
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

    /// <summary>A conversation of the dialogue database: its title and its entries, said in order.</summary>
    [Serializable]
    public class Conversation
    {
        public string Title;
        public List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();
    }

    /// <summary>An entry: its text ([var=Name] and [lua(Function(args))] tags filled in) and the sequence it plays.</summary>
    [Serializable]
    public class DialogueEntry
    {
        public string DialogueText = string.Empty;
        public string Sequence = string.Empty;
    }

    /// <summary>The component behind DialogueManager: persists across scenes and owns the sequencer and the dialogue
    /// UI, a "Dialogue Panel" with the "SubtitleText" of the current entry and a "ContinueButton" to the next.</summary>
    public class DialogueSystemController : MonoBehaviour
    {
        private Sequencer m_sequencer;
        public Conversation activeConversation;
        private int m_entry;
        private GameObject m_panel;
        private UnityEngine.UI.Text m_subtitle;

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
            m_panel = new GameObject("Dialogue Panel");
            m_panel.transform.SetParent(transform, false);
            m_subtitle = new GameObject("SubtitleText", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            m_subtitle.transform.SetParent(m_panel.transform, false);
            var next = new GameObject("ContinueButton", typeof(UnityEngine.UI.Button));
            next.transform.SetParent(m_panel.transform, false);
            next.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Continue);
            m_panel.SetActive(false);
        }

        public void StartConversation(Conversation conversation)
        {
            activeConversation = conversation;
            m_entry = -1;
            Continue();
        }

        /// <summary>Shows the next entry and plays its sequence; past the last entry the conversation ends.</summary>
        public void Continue()
        {
            m_entry++;
            bool open = activeConversation != null && m_entry < activeConversation.dialogueEntries.Count;
            m_panel.SetActive(open);
            if (!open)
            {
                activeConversation = null;
                return;
            }
            DialogueEntry entry = activeConversation.dialogueEntries[m_entry];
            sequencer.PlaySequence(entry.Sequence);
            m_subtitle.text = Regex.Replace(entry.DialogueText, @"\[var=(\w+)\]|\[lua\((\w+)\(([^)]*)\)\)\]", m => m.Groups[1].Success
                ? DialogueLua.GetVariable(m.Groups[1].Value).AsString
                : Lua.CallFunction(m.Groups[2].Value, m.Groups[3].Value.Split(',')).AsString);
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
