/*
 * Runs a gamified task inside its own game scene, which is loaded additively. BeginTask reuses the
 * scene when it is already loaded under the name the stage asks for. Otherwise it unloads the
 * current scene first and then loads the new one. After loading, the order is fixed: the
 * SetupScene event, then SetupTask, then the quit callback is registered, then controller.Begin.
 * The only state shared across calls is currentScene, which tracks the last loaded game scene.
 * Finishing or aborting unloads that scene and calls the caller's callback once unloading
 * completes.
 */
using System;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameSceneManager
{
    /// <summary>
    /// The game scene from the most recent load. Before any load it is the default Scene, whose
    /// isLoaded is false.
    /// </summary>
    private static Scene currentScene;

    /// <summary> Begins the specified gamified task. This function will automatically load and unload any necessary scenes. </summary>
    /// <param name="stageInfo">The current gamified task stage info.</param>
    /// <param name="taskConfig">The current generic config for the stage.</param>
    /// <param name="controller">The controller to use for the stage.</param>
    /// <param name="onFinish">A callback for when the task finishes normally.</param>
    /// <param name="onAbort">A callback for when the task finishes abnormally.</param>
    public static void BeginTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig, ITaskController controller, Action onFinish, Action onAbort)
    {
        // The scene is reused only if it is still loaded and its name matches exactly. In that
        // case SetupScene is not triggered again, and only the task is restarted.
        if (currentScene.isLoaded && currentScene.name.Equals(stageInfo.GamifiedProperties.GameSceneName))
        {
            StartTask(stageInfo, taskConfig, controller, onFinish, onAbort);
            return;
        }

        // If no scene is loaded, UnloadCurrentScene calls its callback at once, so the first task
        // goes straight to loading.
        UnloadCurrentScene(() 
            => LoadGameScene(stageInfo, taskConfig, controller, onFinish, onAbort));
    }

    private static void LoadGameScene(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig, ITaskController controller, Action onFinish, Action onAbort)
    {
        string gameSceneName = stageInfo.GamifiedProperties.GameSceneName;
        Guid contextId = GlobalServiceProvider.GetContextId(stageInfo.GetType());
        // A default Guid means no context is registered for this stage type, so no mapping is
        // made.
        if (contextId != default)
            GlobalServiceProvider.MapSceneToContext(gameSceneName, contextId);
        SceneLoaderUtil.LoadScene(gameSceneName, (Scene loadedScene) =>
        {
            currentScene = loadedScene;
            // The loaded scene becomes active, so objects created later by the task land in the
            // game scene.
            if (SceneManager.GetActiveScene() != currentScene)
                SceneManager.SetActiveScene(currentScene);

            TaskEventManager.Instance.TriggerEvent(TaskEvent.SetupScene, stageInfo);
            StartTask(stageInfo, taskConfig, controller, onFinish, onAbort);
        });
    }

    private static void StartTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig, ITaskController controller, Action onFinish, Action onAbort)
    {
        // The mapping is repeated here because the reuse path in BeginTask skips LoadGameScene.
        Guid contextId = GlobalServiceProvider.GetContextId(stageInfo.GetType());
        if (contextId != default)
            GlobalServiceProvider.MapSceneToContext(stageInfo.GamifiedProperties.GameSceneName, contextId);

        TaskEventManager.Instance.TriggerEvent(TaskEvent.SetupTask, stageInfo, taskConfig);

        // This path is shared by normal completion and by a quit that is not an abort.
        // UnloadGameSceneOnFinish decides whether the caller must wait for an unload.
        void FinishTask()
        {
            if (stageInfo.GamifiedProperties.UnloadGameSceneOnFinish)
                UnloadCurrentScene(onFinish);
            else
                onFinish();
        }

        // When abort is true, the scene is always unloaded before onAbort runs, whatever
        // UnloadGameSceneOnFinish says.
        TaskEventManager.Instance.TriggerEvent<Action<bool>>(TaskEvent.SetupQuitCallback, abort =>
        {
            if (abort)
                UnloadCurrentScene(onAbort);
            else
                FinishTask();
        });
        // The controller's result value is discarded. Finishing through the controller always goes
        // through FinishTask.
        controller.Begin(_ => FinishTask());
    }

    private static void UnloadCurrentScene(Action finishedCallback)
    {
        // Events are cleared on every path, even when no scene is loaded, before the next setup
        // events are triggered.
        TaskEventManager.Instance.ClearEvents(); 
        if (currentScene.isLoaded)
        {
            GlobalServiceProvider.ClearContextMapping(currentScene.name);
            SceneLoaderUtil.UnloadScene(currentScene, finishedCallback);
        }
        else
            finishedCallback?.Invoke();
    }

    /// <summary>
    /// Unloads the current game scene and then calls finishedCallback. If nothing is loaded, it
    /// calls the callback at once.
    /// </summary>
    public static void AbortTask(Action finishedCallback)
    {
        UnloadCurrentScene(finishedCallback);
    }
}
