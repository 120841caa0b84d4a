/*
 * Loads scenes additively and unloads them asynchronously, reporting back through callbacks.
 * Loading runs as a coroutine on CoroutineUtility.Mono and checks once per frame until the
 * operation is done. Unloading uses the operation's completed event instead. If Unity returns no
 * operation, an error is logged and the callback is never called.
 */
using UI.Fade.Transition;

using System;
using System.Collections;

using RALNOFEN.Utility;

using UI.Scene.Fade;

using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoaderUtil
{
    public static void LoadScene(string name, Action<Scene> onLoad)
    {
        CoroutineUtility.Mono.StartCoroutine(LoadSceneCoroutine(name, onLoad));
    }

    private static IEnumerator LoadSceneCoroutine(string name, Action<Scene> onLoad)
    {
        AsyncOperation loadOperation;

        // Additive mode leaves the scenes that are already loaded in place.
        loadOperation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        if (loadOperation == null)
        {
            Debug.LogError($"Failed to load scene {name}");
            yield break;
        }

        while (!loadOperation.isDone)
            yield return null;

        // The AsyncOperation does not expose the new Scene, so the scene is found by name after
        // loading finishes.
        Scene loadedScene = SceneManager.GetSceneByName(name);
        onLoad?.Invoke(loadedScene);
    }

    public static void UnloadScene(Scene scene, Action onFinish)
    {
        AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync(scene);
        if (unloadOperation == null)
        {
            Debug.LogError($"Failed to unload scene {scene.name}");
            return;
        }

        // Runs onFinish once Unity reports that the unload is complete, not when this method
        // returns.
        unloadOperation.completed += _ => onFinish?.Invoke();
    }
}
