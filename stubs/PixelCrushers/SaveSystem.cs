// Replacement for Pixel Crushers' Save System (PixelCrushers): the persistent SaveSystem (scene changes with
// "Scene@Spawnpoint", player spawnpoint, saved game data), SavedGameData and SceneTransitionManager.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers
{
    /// <summary>
    /// Persistent manager (DontDestroyOnLoad) that changes scenes and records/applies the saved game data.
    /// Scene loading is handed on to the game's own SceneTransitioner, which runs its coroutine on this
    /// instance and sets playerSpawnpoint once the scene has loaded.
    /// </summary>
    public class SaveSystem : MonoBehaviour
    {
        public const int Version = 1;
        internal const string DialogueSystemKey = "DialogueSystem";

        private static SaveSystem m_instance;
        private static SavedGameData m_savedGameData = new SavedGameData();

        /// <summary>The GameObject the player is placed on after a scene change; null when none is pending.</summary>
        public static GameObject m_playerSpawnpoint;

        /// <summary>The scene load in progress (set by SceneTransitioner while a transition manager is used).</summary>
        public static AsyncOperation currentAsyncOperation { get; set; }

        /// <summary>The one SaveSystem; created on a new persistent GameObject if the scene has none.</summary>
        public static SaveSystem instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = Object.FindObjectOfType<SaveSystem>();
                    if (m_instance == null)
                    {
                        var go = new GameObject("Save System");
                        DontDestroyOnLoad(go);
                        m_instance = go.AddComponent<SaveSystem>();
                    }
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Setting a spawnpoint moves the player (the object tagged "Player") onto it at once. The value stays
        /// set until the game clears it, so the game's Player can finish its own arrival handling.
        /// </summary>
        public static GameObject playerSpawnpoint
        {
            get { return m_playerSpawnpoint; }
            set
            {
                m_playerSpawnpoint = value;
                if (value == null) return;
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                if (players != null && players.Length > 0 && players[0] != null)
                {
                    players[0].transform.position = value.transform.position;
                }
            }
        }

        private void Awake()
        {
            if (m_instance != null && m_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (m_instance == this) m_instance = null;
        }

        /// <summary>Loads "SceneName" or "SceneName@SpawnpointName" (handed on to SceneTransitioner).</summary>
        public static void LoadScene(string sceneNameAndSpawnpoint)
        {
            SceneTransitioner.LoadScene(sceneNameAndSpawnpoint);
        }

        /// <summary>Forgets the saved game data and loads the given scene as the start of a new game.</summary>
        public static void RestartGame(string startingSceneName)
        {
            ClearSavedGameData();
            m_playerSpawnpoint = null;
            LoadScene(startingSceneName);
        }

        /// <summary>Called just before the current scene is left: keeps the current data in the cache.</summary>
        public static void BeforeSceneChange()
        {
            m_savedGameData = RecordSavedGameData();
        }

        /// <summary>Records the current state (scene name and the Dialogue System's variables).</summary>
        public static SavedGameData RecordSavedGameData()
        {
            var data = new SavedGameData();
            data.version = Version;
            data.sceneName = SceneManager.GetActiveScene().name;
            data.SetData(DialogueSystemKey, DialogueLua.RecordVariables());
            m_savedGameData = data;
            return data;
        }

        /// <summary>Applies recorded data: restores the Dialogue System's variables.</summary>
        public static void ApplySavedGameData(SavedGameData savedGameData)
        {
            if (savedGameData == null) return;
            m_savedGameData = savedGameData;
            string dialogueData = savedGameData.GetData(DialogueSystemKey);
            if (dialogueData != null)
            {
                DialogueLua.ApplyVariables(dialogueData);
            }
        }

        /// <summary>Empties the cached saved game data.</summary>
        public static void ClearSavedGameData()
        {
            m_savedGameData = new SavedGameData();
        }
    }

    /// <summary>Saved game data: the scene it was recorded in and one data string per key.</summary>
    [System.Serializable]
    public class SavedGameData
    {
        [System.Serializable]
        public class SaveRecord
        {
            public string key;
            public string data;
        }

        public int version;
        public string sceneName;
        public List<SaveRecord> m_list = new List<SaveRecord>();

        internal string GetData(string key)
        {
            foreach (var record in m_list)
            {
                if (record.key == key) return record.data;
            }
            return null;
        }

        internal void SetData(string key, string data)
        {
            foreach (var record in m_list)
            {
                if (record.key == key)
                {
                    record.data = data;
                    return;
                }
            }
            m_list.Add(new SaveRecord { key = key, data = data });
        }
    }

    /// <summary>
    /// Covers the screen while a scene changes: LeaveScene shows the cover and waits leaveSceneDuration;
    /// EnterScene waits enterSceneDuration and hides the cover again (real time, unaffected by timeScale).
    /// </summary>
    public class SceneTransitionManager : MonoBehaviour
    {
        public GameObject screenCover;
        public float leaveSceneDuration = 0.5f;
        public float enterSceneDuration = 0.5f;

        public IEnumerator LeaveScene()
        {
            if (screenCover != null) screenCover.SetActive(true);
            if (leaveSceneDuration > 0) yield return new WaitForSecondsRealtime(leaveSceneDuration);
        }

        public IEnumerator EnterScene()
        {
            if (enterSceneDuration > 0) yield return new WaitForSecondsRealtime(enterSceneDuration);
            if (screenCover != null) screenCover.SetActive(false);
        }
    }
}
