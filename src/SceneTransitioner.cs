using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers;

public static class SceneTransitioner
{
    /// <summary>
    /// The coroutine runs on the SaveSystem instance, so it keeps running after the scene that
    /// started it is unloaded.
    /// </summary>
    public static void LoadScene(string sceneNameAndSpawnpoint)
    {
        SaveSystem.instance.StartCoroutine(LoadSceneInternal(sceneNameAndSpawnpoint));
    }

    static IEnumerator LoadSceneInternal(string sceneNameAndSpawnpoint) 
    {
        // Tell the Save System that we're about to leave this scene:
        SaveSystem.BeforeSceneChange();

        // Handle optional spawnpoint. Name is format: scenename@spawnpoint
        var sceneName = sceneNameAndSpawnpoint;
        // With no '@' the spawnpoint stays empty, and playerSpawnpoint ends up null.
        var spawnpointName = string.Empty;
        if (sceneNameAndSpawnpoint.Contains("@"))
        {
            var parts = sceneNameAndSpawnpoint.Split('@');
            sceneName = parts[0];
            // Given "Farm@" the split yields an empty second part, which is also treated as no
            // spawnpoint.
            spawnpointName = (parts.Length > 1) ? parts[1] : null;
        }

        // Load the scene with SceneTransitionManager, if it exists, otherwise use regular loading:
        var transitionManager = Object.FindObjectOfType<SceneTransitionManager>();
        if (transitionManager == null)
        {
            // GameObject.Find can only see the spawnpoint once this load has finished.
            yield return SceneManager.LoadSceneAsync(sceneName); // No transition manager.

            // Set the player spawn point now that the scene has loaded:
            SaveSystem.playerSpawnpoint = string.IsNullOrEmpty(spawnpointName) ? null : GameObject.Find(spawnpointName);
        }
        else
        {
            yield return SaveSystem.instance.StartCoroutine(LoadSceneInternalTransitionCoroutine(transitionManager, sceneName, spawnpointName));
        }
    }

    static IEnumerator LoadSceneInternalTransitionCoroutine(SceneTransitionManager transitionManager, string sceneName, string spawnpointName)
    {
        // Play the transition manager's OnScreen animation to 'close screen', then begin loading the scene. When
        // the animation finishes, the 'screen is closed' perpetually and only opens when the new scene is ready:
        yield return SaveSystem.instance.StartCoroutine(transitionManager.LeaveScene());
        // The operation is shared through SaveSystem so that other code can watch the load
        // progress. It is cleared once the load is done; a second load in flight waits on its own.
        var operation = SaveSystem.currentAsyncOperation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
        SaveSystem.currentAsyncOperation = null;

        // Set the player spawn point now that the scene has loaded:
        SaveSystem.playerSpawnpoint = string.IsNullOrEmpty(spawnpointName) ? null : GameObject.Find(spawnpointName);

        // Play the transition manager's OnScreen animation to 'open screen'. 
        SaveSystem.instance.StartCoroutine(transitionManager.EnterScene());
    }
}
