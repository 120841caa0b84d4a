using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CoreSessionTimer;
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI;
using RALNOFEN.UI.Panels;
using Serialization;
using Stimuli;
using UnityEngine;

/// <summary>
/// Runs a battery: walks its stages in order, skips those whose GetShouldRun is false, and hands
/// each to the runner, panel or bootstrapper that takes its type. The stage's panel calls
/// AdvanceBatteryStage when it is done (or AbortBattery when the user quit). Sub, hub and
/// progression batteries run in place of their stage. At the end the menu comes back.
/// </summary>
public static class BatteryManager
{
    private class Frame
    {
        public BatteryInfo Battery;
        public int Index = -1;

        /// <summary>
        /// For a stage run on behalf of a progression: called instead of going on when it ends.
        /// </summary>
        public Action OnDone;
    }

    private static readonly List<Frame> frames = new List<Frame>();
    private static readonly Dictionary<Type, Action<BatteryStageInfo>> runners = new Dictionary<Type, Action<BatteryStageInfo>>
    {
        [typeof(InstructionsStageInfo)] = stage => RunInstructions((InstructionsStageInfo)stage),
        [typeof(SessionTimerStageInfo)] = stage => RunSessionTimer((SessionTimerStageInfo)stage),
        [typeof(SharedAssessmentStageInfo)] = stage => RunAssessment(((SharedAssessmentStageInfo)stage).GetAssessment()),
        [typeof(IncrementProgressStageInfo)] = stage => RunIncrementProgress((IncrementProgressStageInfo)stage),
    };

    private static MenuManager menuManager;
    private static GlobalRuntimeContext scriptContext;
    private static Guid contextId;
    private static TaskCompletionSource<bool> completion;
    private static bool inLoop;
    private static string runningBatteryName;
    private static bool advancePending;
    private static BatteryStageInfo runningStage;

    /// <summary>
    /// A battery began: its name, the battery number and its start time.
    /// </summary>
    public static event Action<string, int, double> BatteryBegun;

    /// <summary>
    /// A battery ended: its summary ("Battery": the name, "Completed").
    /// </summary>
    public static event Action<LightJson.JsonObject> BatteryEnded;

    public static event Action<BatteryStageInfo> BatteryStageBegun;
    public static event Action<BatteryStageInfo> BatteryStageEnded;

    public static bool IsRunning => frames.Count > 0;

    /// <summary>
    /// Whether the last battery that ended ran to its end (false when aborted).
    /// </summary>
    public static bool LastRunCompleted { get; private set; }

    /// <summary>
    /// The battery at the top of the run (not a sub battery).
    /// </summary>
    public static BatteryInfo CurrentBattery => frames.Count > 0 ? frames[0].Battery : null;

    /// <summary>
    /// Starts the battery; the task ends true when the battery ran to its end, false when it was
    /// aborted.
    /// </summary>
    public static Task<bool> RunBattery(BatteryInfo batteryInfo, MenuManager menuManager, GlobalRuntimeContext scriptContext)
    {
        if (IsRunning)
        {
            Debug.LogError($"BatteryManager: {batteryInfo?.Name} requested while {CurrentBattery.Name} runs.");
            return Task.FromResult(false);
        }
        if (batteryInfo == null)
        {
            Debug.LogError("BatteryManager: no battery to run.");
            return Task.FromResult(false);
        }

        BatteryManager.menuManager = menuManager != null ? menuManager : UnityEngine.Object.FindObjectOfType<MenuManager>();
        BatteryManager.scriptContext = scriptContext ?? new GlobalRuntimeContext();
        contextId = GlobalServiceProvider.BeginContext();
        completion = new TaskCompletionSource<bool>();
        frames.Add(new Frame { Battery = batteryInfo });
        runningBatteryName = batteryInfo.Name;

        Debug.Log($"[BatteryManager] Running battery {batteryInfo.Name} ({batteryInfo.StageCount} stages)");
        LogManager.StartBatteryLog(batteryInfo.Name, batteryInfo.Serialize());
        BatteryBegun?.Invoke(batteryInfo.Name, RALNOFEN.Users.SettingsMenu.BatteryNumber, RALNOFEN.Utility.Epoch.Time);
        Task<bool> task = completion.Task;
        AdvanceBatteryStage();
        return task;
    }

    /// <summary>
    /// Ends the current stage and starts the next one that should run.
    /// </summary>
    public static void AdvanceBatteryStage()
    {
        if (!IsRunning) return;

        // A stage that ends while it is being started (a runner with nothing to wait for) is
        // continued by the loop below rather than by a nested call.
        if (inLoop)
        {
            advancePending = true;
            return;
        }

        inLoop = true;
        try
        {
            do
            {
                advancePending = false;
                StartNextStage();
            } while (advancePending && IsRunning);
        }
        finally
        {
            inLoop = false;
        }
    }

    /// <summary>
    /// Ends the battery before its end. isPrevMenu: the user left on purpose, back to the menu
    /// they came from.
    /// </summary>
    public static void AbortBattery(bool isPrevMenu)
    {
        if (!IsRunning) return;
        Debug.Log($"[BatteryManager] Battery {runningBatteryName} aborted");
        EndBattery(false);
    }

    public static bool HasConfiguration<T>() where T : class, IBatteryStageConfiguration => GetConfiguration<T>() != null;

    /// <summary>
    /// The configuration of this type carried by the running battery (the innermost sub battery
    /// first), null when none carries one.
    /// </summary>
    public static T GetConfiguration<T>() where T : class, IBatteryStageConfiguration
    {
        for (int i = frames.Count - 1; i >= 0; i--)
        {
            T configuration = frames[i].Battery.GetConfiguration<T>();
            if (configuration != null) return configuration;
        }
        return null;
    }

    private static void StartNextStage()
    {
        EndRunningStage();
        while (IsRunning)
        {
            Frame frame = frames[frames.Count - 1];
            frame.Index++;
            if (frame.Index >= frame.Battery.StageCount)
            {
                frames.RemoveAt(frames.Count - 1);
                if (frame.OnDone != null)
                {
                    frame.OnDone();
                    return;
                }
                if (frames.Count == 0)
                {
                    EndBattery(true);
                    return;
                }
                continue;
            }

            BatteryStageInfo stage = frame.Battery.Stages[frame.Index];
            if (!stage.GetShouldRun(scriptContext))
            {
                Debug.Log($"[BatteryManager] Skipping stage {frame.Index} ({stage.DisplayStageTypeText})");
                continue;
            }

            Debug.Log($"[BatteryManager] Stage {frame.Index}: {stage.DisplayStageTypeText} {stage.DisplayName}");
            GlobalServiceProvider.MapStageToContext(stage.GetType(), contextId);
            int frameRate = stage.GetTargetFrameRate();
            if (frameRate > 0) Application.targetFrameRate = frameRate;

            try
            {
                runningStage = stage;
                BatteryStageBegun?.Invoke(stage);
                RunStage(stage);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogError($"[BatteryManager] Stage {stage.DisplayStageTypeText} failed; battery aborted.");
                EndBattery(false);
            }
            return;
        }
    }

    private static void EndRunningStage()
    {
        BatteryStageInfo stage = runningStage;
        runningStage = null;
        if (stage != null) BatteryStageEnded?.Invoke(stage);
    }

    private static void RunStage(BatteryStageInfo stage)
    {
        // Runners are for their exact type, so a task stage deriving from a runner's stage still
        // reaches its own panel first.
        if (runners.TryGetValue(stage.GetType(), out var runner))
        {
            runner(stage);
            return;
        }

        // Sub, conditional, hub and progression batteries: a stage that names a stored battery
        // (GetBattery) runs it in its place; with a progression controller, in the order the
        // controller picks.
        MethodInfo getBattery = stage.GetType().GetMethod("GetBattery", Type.EmptyTypes);
        if (getBattery != null && getBattery.ReturnType == typeof(BatteryInfo))
        {
            var battery = (BatteryInfo)getBattery.Invoke(stage, null);
            IProgressionSubBatteryController controller = battery != null ? CreateProgressionController(stage, battery) : null;
            if (controller != null)
                RunProgression(controller, stage);
            else
                RunSubBattery(battery, stage);
            return;
        }

        // Local assessments (and local PL assessments): a stage that holds an assessment runs it
        // by its task type.
        PropertyInfo assessment = stage.GetType().GetProperties().FirstOrDefault(p => typeof(AssessmentInfo).IsAssignableFrom(p.PropertyType));
        if (assessment != null)
        {
            RunAssessment((AssessmentInfo)assessment.GetValue(stage));
            return;
        }

        // A stage that does its own work (EyeTrackingStart, EyeTrackingStop) runs it, then the
        // battery goes on.
        MethodInfo execute = stage.GetType().GetMethod("Execute", Type.EmptyTypes);
        if (execute != null)
        {
            RunExecute(stage, execute);
            return;
        }

        if (RunOnPanel(stage.GetType(), stage)) return;

        foreach (var pair in runners)
        {
            if (pair.Key.IsInstanceOfType(stage))
            {
                pair.Value(stage);
                return;
            }
        }

        Debug.LogError($"[BatteryManager] No panel or runner takes stage type {stage.GetType().Name}; it is passed over.");
        AdvanceBatteryStage();
    }

    /// <summary>
    /// Execute() plain, or awaited when it gives a task, on a screen cleared of the menu (the
    /// stage has no panel); the battery goes on when it is done.
    /// </summary>
    private static void RunExecute(BatteryStageInfo stage, MethodInfo execute)
    {
        if (menuManager != null) menuManager.HideCurrent();
        object result;
        try
        {
            result = execute.Invoke(stage, null);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }

        if (result is Task task)
            AdvanceWhenDone(stage, task);
        else
            AdvanceBatteryStage();
    }

    private static async void AdvanceWhenDone(BatteryStageInfo stage, Task task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Debug.LogError($"[BatteryManager] Stage {stage.DisplayStageTypeText} failed; battery aborted.");
            if (runningStage == stage) EndBattery(false);
            return;
        }
        if (runningStage == stage) AdvanceBatteryStage();
    }

    private static void RunInstructions(InstructionsStageInfo stage)
    {
        InstructionsPanel panel = menuManager.InstructionsPanel;
        menuManager.ShowModePanel(panel);
        panel.Show(stage, AdvanceBatteryStage);
    }

    private static void RunSessionTimer(SessionTimerStageInfo stage)
    {
        SessionTimerManager.Instance.RunBatteryStage(stage);
        AdvanceBatteryStage();
    }

    /// <summary>
    /// Adds IncrementBy (or the value its key names) to the progress variable of the script
    /// context (0 when it was never set), then the battery goes on.
    /// </summary>
    private static void RunIncrementProgress(IncrementProgressStageInfo stage)
    {
        stage.InitializeParameters(scriptContext);
        scriptContext.SetValue(stage.CurProgress, scriptContext.GetValueOrDefault<double>(stage.CurProgress) + stage.IncrementBy);
        AdvanceBatteryStage();
    }

    private static void RunSubBattery(BatteryInfo battery, BatteryStageInfo stage)
    {
        if (battery == null)
        {
            Debug.LogError($"[BatteryManager] Battery of stage {stage.DisplayName} not found; it is passed over.");
        }
        else
        {
            frames.Add(new Frame { Battery = battery });
        }
        AdvanceBatteryStage();
    }

    /// <summary>
    /// The controller its ControllerProperties name (XProperties: the class X), made with the
    /// stage, the properties, the progression scheme, the battery's stages, the script context and
    /// the battery's context id. Null when the stage has none.
    /// </summary>
    private static IProgressionSubBatteryController CreateProgressionController(BatteryStageInfo stage, BatteryInfo battery)
    {
        object properties = stage.GetType().GetProperty("ControllerProperties")?.GetValue(stage);
        if (properties == null || !properties.GetType().Name.EndsWith("Properties")) return null;

        string controllerName = properties.GetType().FullName.Substring(0, properties.GetType().FullName.Length - "Properties".Length);
        Type controllerType = properties.GetType().Assembly.GetType(controllerName);
        if (controllerType == null || !typeof(IProgressionSubBatteryController).IsAssignableFrom(controllerType)) return null;

        object scheme = stage.GetType().GetProperty("ProgressionSchemeJson")?.GetValue(stage);
        object schemeJson = scheme?.GetType().GetProperty("ProcessedData")?.GetValue(scheme) ?? new LightJson.JsonValue();
        return (IProgressionSubBatteryController)Activator.CreateInstance(controllerType,
            stage, properties, schemeJson, battery.Stages, scriptContext, contextId);
    }

    /// <summary>
    /// Each stage the controller picks runs on its own (as a one-stage battery), and the
    /// controller hears of its end before picking the next.
    /// </summary>
    private static async void RunProgression(IProgressionSubBatteryController controller, BatteryStageInfo stage)
    {
        try
        {
            await controller.InitializeAsync();
            for (BatteryStageInfo next = await controller.GetNextStageToRun(); next != null && IsRunning; next = await controller.GetNextStageToRun())
            {
                var done = new TaskCompletionSource<bool>();
                frames.Add(new Frame { Battery = new BatteryInfo(stage.DisplayName, next), OnDone = () => done.TrySetResult(true) });
                AdvanceBatteryStage();
                await done.Task;
                await controller.OnStageFinished(next);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            controller.CleanUp();
        }
        AdvanceBatteryStage();
    }

    /// <summary>
    /// An assessment runs on the panel (or bootstrapper) of its task configuration's type.
    /// </summary>
    private static void RunAssessment(AssessmentInfo assessment)
    {
        if (assessment == null || assessment.TaskConfiguration == null)
        {
            Debug.LogError("[BatteryManager] Assessment (or its task configuration) missing; it is passed over.");
            AdvanceBatteryStage();
            return;
        }

        if (!RunOnPanel(assessment.TaskConfiguration.GetType(), assessment))
        {
            Debug.LogError($"[BatteryManager] No panel takes assessments of {assessment.TaskConfiguration.GetType().Name}; it is passed over.");
            AdvanceBatteryStage();
        }
    }

    /// <summary>
    /// Finds the panel and bootstrapper named after the stage type (XStageInfo: the newer
    /// XNewTaskModePanel before XModePanel, XTaskModePanel, XEngine, XBootstrapper ...), walking
    /// up the type's bases, and begins the stage (or assessment) on it.
    /// </summary>
    private static bool RunOnPanel(Type stageType, object task)
    {
        for (Type type = stageType; type != null && type != typeof(object); type = type.BaseType)
        {
            string[] prefixes = NamePrefixes(type.Name);

            ModePanel panel = prefixes.Select(p => p + "NewTaskModePanel")
                .Concat(prefixes.SelectMany(p => new[] { p + "ModePanel", p + "TaskModePanel", p + "Engine", p + "TaskEngine" }))
                .Select(menuManager.GetModePanel)
                .FirstOrDefault(x => x != null);
            Type bootstrapperType = prefixes
                .SelectMany(p => new[] { p + "Bootstrapper", p + "TaskBootstrapper" })
                .Select(FindBootstrapperType)
                .FirstOrDefault(x => x != null);

            if (panel == null && bootstrapperType != null)
            {
                // A task stage deriving from another task's stage runs on that task's panel.
                panel = BasePanel(type.BaseType) ?? menuManager.GetModePanel(typeof(TaskModePanel));
            }
            if (panel == null) continue;

            var bootstrapper = bootstrapperType != null ? (GeneralTaskBootstrapper)Activator.CreateInstance(bootstrapperType) : null;
            Begin(panel, task, bootstrapper);
            return true;
        }

        // Else a panel with an entry method for exactly this stage type, whatever its name.
        if (task.GetType() != stageType) return false;
        ModePanel owner = menuManager.ModePanels.FirstOrDefault(x =>
            EntryMethods(x.GetType(), stageType).Any(m => m.GetParameters()[0].ParameterType == stageType));
        if (owner == null) return false;
        Begin(owner, task, null);
        return true;
    }

    /// <summary>
    /// The public methods of a panel that take a task of this type first, and after it only the
    /// context and the bootstrapper; those asking for more of them first.
    /// </summary>
    private static IEnumerable<MethodInfo> EntryMethods(Type panelType, Type taskType) =>
        panelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.GetParameters().Length > 0 && m.GetParameters()[0].ParameterType.IsAssignableFrom(taskType))
            .Where(m => m.GetParameters().Skip(1).All(p =>
                p.ParameterType == typeof(GlobalRuntimeContext) || p.ParameterType == typeof(GeneralTaskBootstrapper)))
            .OrderByDescending(m => m.GetParameters().Length);

    private static ModePanel BasePanel(Type stageType)
    {
        for (Type type = stageType; type != null && type != typeof(object); type = type.BaseType)
        {
            ModePanel panel = NamePrefixes(type.Name)
                .SelectMany(p => new[] { p + "ModePanel", p + "TaskModePanel" })
                .Select(menuManager.GetModePanel)
                .FirstOrDefault(x => x != null);
            if (panel != null) return panel;
        }
        return null;
    }

    private static string[] NamePrefixes(string typeName)
    {
        string prefix = typeName.EndsWith("StageInfo") ? typeName.Substring(0, typeName.Length - "StageInfo".Length) : typeName;
        string withoutTask = prefix.EndsWith("Task") ? prefix.Substring(0, prefix.Length - "Task".Length) : prefix;
        return prefix == withoutTask ? new[] { prefix } : new[] { prefix, withoutTask };
    }

    private static Type FindBootstrapperType(string name)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type;
            try { type = assembly.GetType(name, false); }
            catch { continue; }
            if (type != null && !type.IsAbstract && typeof(GeneralTaskBootstrapper).IsAssignableFrom(type)) return type;
        }
        return null;
    }

    private static void Begin(ModePanel panel, object task, GeneralTaskBootstrapper bootstrapper)
    {
        menuManager.ShowModePanel(panel);

        if (panel is IBatteryStageEntryPoint entryPoint)
        {
            entryPoint.Setup(contextId, scriptContext, OnStageFinished);
            if (bootstrapper != null) entryPoint.SetBootstrapper(bootstrapper);
        }

        // The panel's BeginTask that takes this stage (or assessment), with the context and
        // bootstrapper where it asks for them.
        MethodInfo begin = EntryMethods(panel.GetType(), task.GetType()).FirstOrDefault(m => m.Name == "BeginTask")
            ?? EntryMethods(panel.GetType(), task.GetType()).FirstOrDefault(m => m.GetParameters()[0].ParameterType == task.GetType());
        if (begin == null)
        {
            throw new InvalidOperationException($"{panel.GetType().Name} has no BeginTask for {task.GetType().Name}");
        }

        object[] args = begin.GetParameters()
            .Select((p, i) => i == 0 ? task : p.ParameterType == typeof(GlobalRuntimeContext) ? (object)scriptContext : bootstrapper)
            .ToArray();
        try
        {
            begin.Invoke(panel, args);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    private static void OnStageFinished(FinishBatteryStageParams result)
    {
        if (result != null && result.IsAborting)
            AbortBattery(true);
        else
            AdvanceBatteryStage();
    }

    private static void EndBattery(bool completed)
    {
        string name = runningBatteryName;
        EndRunningStage();
        frames.Clear();
        LastRunCompleted = completed;
        advancePending = false;
        GlobalServiceProvider.EndContext(contextId);
        Debug.Log($"[BatteryManager] Battery {name} {(completed ? "finished" : "ended")}");
        LogManager.GetBatteryLog().LogJsonObject("BatteryEnd", RALNOFEN.Utility.Epoch.Time, new LightJson.JsonObject
        {
            ["BatteryName"] = name,
            ["Completed"] = completed
        });
        LogManager.FinishBatteryLog();
        BatteryEnded?.Invoke(new LightJson.JsonObject { ["Battery"] = name, ["Completed"] = completed });

        if (menuManager != null)
        {
            menuManager.ShowUserMenu();
        }

        var done = completion;
        completion = null;
        done?.TrySetResult(completed);
    }
}
