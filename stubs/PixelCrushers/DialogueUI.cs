// Replacement for the Dialogue System's interaction pieces (PixelCrushers.DialogueSystem[.Wrappers]): Usable,
// StandardUISelectorElements with its UITextField, ProximitySelector and DialogueSystemTrigger.
using UnityEngine;

namespace PixelCrushers
{
    /// <summary>A text field that writes through to a UnityEngine.UI.Text when one is assigned.</summary>
    [System.Serializable]
    public class UITextField
    {
        public UnityEngine.UI.Text uiText;
        private string m_text = string.Empty;

        public string text
        {
            get { return uiText != null ? uiText.text : m_text; }
            set
            {
                m_text = value;
                if (uiText != null) uiText.text = value;
            }
        }
    }
}

namespace PixelCrushers.DialogueSystem
{
    /// <summary>The shared selector UI: the label that shows the use message of what the mouse is over.</summary>
    public class StandardUISelectorElements : MonoBehaviour
    {
        public static StandardUISelectorElements instance;

        public UITextField useMessageText = new UITextField();

        protected virtual void Awake()
        {
            instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }

    /// <summary>
    /// Marks an object the player can use. While the mouse is over it, the selector UI shows its use message
    /// (overrideUseMessage when set); the text is cleared when the mouse leaves.
    /// </summary>
    public class Usable : MonoBehaviour
    {
        public string overrideUseMessage = string.Empty;

        protected virtual void OnMouseEnter()
        {
            var selector = StandardUISelectorElements.instance;
            if (enabled && selector != null && !string.IsNullOrEmpty(overrideUseMessage))
            {
                selector.useMessageText.text = overrideUseMessage;
            }
        }

        protected virtual void OnMouseExit()
        {
            var selector = StandardUISelectorElements.instance;
            if (selector != null) selector.useMessageText.text = string.Empty;
        }
    }

    public enum DialogueSystemTriggerEvent
    {
        None,
        OnUse
    }

    /// <summary>On the player: while it touches a Usable's trigger collider, the use key sends OnUse(the player's
    /// transform) to that usable's object.</summary>
    public class ProximitySelector : MonoBehaviour
    {
        public KeyCode useKey = KeyCode.Space;
        private Usable m_current;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<Usable>() != null) m_current = other.GetComponent<Usable>();
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (m_current != null && other.gameObject == m_current.gameObject) m_current = null;
        }

        private void Update()
        {
            if (m_current == null || !m_current.enabled || !Input.GetKeyDown(useKey)) return;
            foreach (MonoBehaviour receiver in m_current.gameObject.GetComponents<MonoBehaviour>()) EngineLoop.Send(receiver, "OnUse", transform);
        }
    }

    /// <summary>Starts its conversation when its object is used (OnUse), if enabled and no conversation runs.</summary>
    public class DialogueSystemTrigger : MonoBehaviour
    {
        public DialogueSystemTriggerEvent trigger = DialogueSystemTriggerEvent.OnUse;
        public string sequence = string.Empty;
        public string conversation = string.Empty;

        public void OnUse(Transform actor)
        {
            if (enabled && trigger == DialogueSystemTriggerEvent.OnUse && !DialogueManager.isConversationActive)
                DialogueManager.StartConversation(conversation, actor, transform);
        }
    }
}

namespace PixelCrushers.DialogueSystem.Wrappers
{
    /// <summary>Wrapper of Usable under the Wrappers namespace, as the game's components reference it.</summary>
    public class Usable : PixelCrushers.DialogueSystem.Usable
    {
    }

    /// <summary>Wrapper of StandardUISelectorElements under the Wrappers namespace.</summary>
    public class StandardUISelectorElements : PixelCrushers.DialogueSystem.StandardUISelectorElements
    {
    }
}
