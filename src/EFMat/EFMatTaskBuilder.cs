/*
 * Assembles a task from parts chosen by overridable Use methods. BaseBuilder fills a transitional
 * task builder with the task and its view, an optional core intro and outro, an optional task
 * intro and outro, the trial and its sequence controller, the stimulus, responder and response
 * views, the trial and summary loggers and an accumulator. BuildTask then builds it with
 * BuilderConfig. Most defaults return null or a plain general part, so a subclass shapes the task
 * by overriding the Use methods it needs. Of the public properties, BaseBuilder reads only
 * TaskConfig, for timing, and BuildTask passes BuilderConfig on.
 */
using TaskPattern;
using CoreSequence;
using CoreTP;
using System.Threading.Tasks;

namespace EFMat
{
public class EFMatTaskBuilder
{
    public ITaskDataSource DataSource { get; set; }
    public ITaskConfig TaskConfig { get; set; }
    public ITaskViewElements ViewElements { get; set; }
    public ITaskBuilderConfig BuilderConfig { get; set; }

    public virtual ITask BuildTask()
    {
        // BaseBuilder is virtual, so a subclass can replace the whole assembly as well as single
        // parts.
        return BaseBuilder().Build(BuilderConfig);
    }

    //
    // Build base task
    //

    protected virtual GeneralTaskBuilder BaseBuilder()
    {
        CoreTransitionalTaskBuilder builder = new CoreTransitionalTaskBuilder();
        
        // Each Set call takes whatever its Use method returns, and a default of null is passed on
        // as is.
        builder.SetTask(UseTask());
        builder.SetTaskView(UseTaskView());
        builder.SetTaskViewElements(UseTaskViewElements());
        
        // The core intro and outro go in before the task intro and outro. Each of these steps asks
        // for its extra Use parts only if its activity is present.
        AddCoreTaskTros(builder);
        AddTaskIntro(builder);
        AddTaskOuter(builder);
        
        builder.SetTrial(UseTrial());
        builder.SetTrialSequenceController(UseTrialSequenceController());
        builder.SetStimulusView(UseStimulusView());
        builder.SetStimulusViewElements(UseStimulusViewElements());

        builder.SetResponder(UseResponder());
        // Timing comes from TaskConfig only when it implements ITaskTimingConfigSource; otherwise,
        // including when TaskConfig is null, the responder gets no timing config.
        ITaskTimingConfig tc = TaskConfig is ITaskTimingConfigSource source ? source.TimingConfig : null;
        builder.SetResponderConfig(UseResponderConfig(tc));
        builder.SetResponseView(UseResponseView());
        builder.SetResponseViewElements(UseResponseViewElements());

        builder.SetTrialLogger(UseTrialLogger());

        builder.SetSummaryLogger(UseSummaryLogger());
        
        builder.SetAccumulator(UseAccumulator());
        
        return builder;
    }

    protected virtual void AddTaskIntro(GeneralTaskBuilder builder)
    {
        ITaskActivity introActivity = UseTaskIntro();
        // The intro's config, view and elements are requested only when an activity exists.
        // Because UseTaskIntro returns null by default, the EFmatTaskIntroView from
        // UseTaskIntroView is created only once a subclass supplies an intro.
        builder.SetTaskIntro(introActivity);

        if (introActivity != null)
        {
            builder.SetTaskIntroConfig(UseTaskIntroConfig());
            builder.SetTaskIntroView(UseTaskIntroView());
            builder.SetTaskIntroViewConfig(UseTaskIntroViewConfig());
            builder.SetTaskIntroViewElements(UseTaskIntroViewElements());
        }
    }

    protected virtual void AddTaskOuter(GeneralTaskBuilder builder)
    {
        ITaskActivity outroActivity = UseTaskOutro();
        // The outro follows the same rule: GeneralTroActivityView from UseTaskOutroView is created
        // only once UseTaskOutro returns an activity.
        builder.SetTaskOutro(outroActivity);

        if (outroActivity != null)
        {
            builder.SetTaskOutroConfig(UseTaskOutroConfig());
            builder.SetTaskOutroView(UseTaskOutroView());
            builder.SetTaskOutroViewConfig(UseTaskOutroViewConfig());
            builder.SetTaskOutroViewElements(UseTaskOutroViewElements());
        }
    }

    //
    // Use base task
    //

    protected virtual GeneralTask UseTask()
    {
        return new GeneralTask();
    }

    protected virtual GeneralTaskView UseTaskView()
    {
        return new GeneralTaskView();
    }

    protected virtual ITaskViewElements UseTaskViewElements()
    {
        return null;
    }

    //
    // Core task TROS
    //

    protected virtual void AddCoreTaskTros(CoreTransitionalTaskBuilder builder)
    {
        ICoreTaskTros taskTros = UseCoreTaskTros();
        
        // With no core tros activity, no tros builder is set and none of the core intro or outro
        // hooks run.
        if (taskTros == null)
        {
            return;
        }
        
        // The tros builder is set on the task builder before builder.CoreTrosBuilder is used for
        // the activity, its config and its intro and outro.
        builder.SetCoreTaskTrosBuilder(UseCoreTaskTrosBuilder());
        builder.CoreTrosBuilder.SetTaskTros(taskTros);
        
        builder.CoreTrosBuilder.SetTaskTrosConfig(UseCoreTaskTrosConfig());
        AddCoreTaskIntro(builder.CoreTrosBuilder);
        AddCoreTaskOutro(builder.CoreTrosBuilder);
    }

    protected virtual ICoreTaskTros UseCoreTaskTros()
    {
        return null;
    }
    
    protected virtual ICoreTaskTrosConfig UseCoreTaskTrosConfig()
    {
        return null;
    }
    
    protected virtual CoreTaskTrosBuilder UseCoreTaskTrosBuilder()
    {
        return new CoreTaskTrosBuilder();
    }
    
    //
    // Core Task intro
    //

    protected virtual void AddCoreTaskIntro(CoreTaskTrosBuilder builder)
    {
        ICoreTroActivity introActivity = UseCoreTaskIntro();
        // As with the task intro, the core intro's config, view, view config and elements are
        // requested only when UseCoreTaskIntro gives an activity.
        builder.SetTaskIntro(introActivity);

        if (introActivity != null)
        {
            builder.SetTaskIntroConfig(UseCoreTaskIntroConfig());
            builder.SetTaskIntroView(UseCoreTaskIntroView());
            builder.SetTaskIntroViewConfig(UseCoreTaskIntroViewConfig());
            builder.SetTaskIntroViewElements(UseCoreTaskIntroViewElements());
        }
    }

    protected virtual ICoreTroActivity UseCoreTaskIntro()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityConfig UseCoreTaskIntroConfig()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityView UseCoreTaskIntroView()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityViewConfig UseCoreTaskIntroViewConfig()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityViewElements UseCoreTaskIntroViewElements()
    {
        return null;
    }

    //
    // Core Task outro
    //

    protected virtual void AddCoreTaskOutro(CoreTaskTrosBuilder builder)
    {
        ICoreTroActivity outroActivity = UseCoreTaskOutro();
        // The core outro's parts are likewise requested only for a non-null outro activity.
        builder.SetTaskOutro(outroActivity);

        if (outroActivity != null)
        {
            builder.SetTaskOutroConfig(UseCoreTaskOutroConfig());
            builder.SetTaskOutroView(UseCoreTaskOutroView());
            builder.SetTaskOutroViewConfig(UseCoreTaskOutroViewConfig());
            builder.SetTaskOutroViewElements(UseCoreTaskOutroViewElements());
        }
    }

    protected virtual ICoreTroActivity UseCoreTaskOutro()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityConfig UseCoreTaskOutroConfig()
    {
        return null;
    }

    protected virtual ICoreTroActivityView UseCoreTaskOutroView()
    {
        return null;
    }

    protected virtual ICoreTroActivityViewConfig UseCoreTaskOutroViewConfig()
    {
        return null;
    }
    
    protected virtual ICoreTroActivityViewElements UseCoreTaskOutroViewElements()
    {
        return null;
    }

    //
    // Task intro
    //

    protected virtual ITaskActivity UseTaskIntro()
    {
        return null;
    }
    
    protected virtual ITaskActivityConfig UseTaskIntroConfig()
    {
        return null;
    }

    protected virtual ITaskView UseTaskIntroView()
    {
        return new EFmatTaskIntroView();
    }

    protected virtual ITaskViewConfig UseTaskIntroViewConfig()
    {
        return null;
    }
    
    protected virtual ITaskViewElements UseTaskIntroViewElements()
    {
        return null;
    }

    //
    // Task outro
    //

    protected virtual ITaskActivity UseTaskOutro()
    {
        return null;
    }
    
    protected virtual ITaskActivityConfig UseTaskOutroConfig()
    {
        return null;
    }

    protected virtual ITaskView UseTaskOutroView()
    {
        return new GeneralTroActivityView();
    }

    protected virtual ITaskViewConfig UseTaskOutroViewConfig()
    {
        return null;
    }

    protected virtual ITaskViewElements UseTaskOutroViewElements()
    {
        return null;
    }
    
    //
    // Trial
    //
    
    protected virtual GeneralTaskTrial UseTrial()
    {
        return new GeneralTaskTrial();
    }
    
    protected virtual GeneralTrialSequenceController UseTrialSequenceController()
    {
        return null;
    }
    
    //
    // Stimulus view
    //
    
    protected virtual GeneralTaskView UseStimulusView()
    {
        // The stimulus and response views default to new general views, while their elements
        // default to null.
        return new GeneralTaskView();
    }
    
    protected virtual ITaskViewElements UseStimulusViewElements()
    {
        return null;
    }
    
    //
    // Responder
    //
    
    protected virtual GeneralTaskResponder UseResponder()
    {
        return new GeneralTaskResponder();
    }
    
    /// <summary>
    /// The cast gives null when the timing config is not a GeneralTaskTimingConfig, so the
    /// responder config then carries no timing at all.
    /// </summary>
    protected virtual GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
    {
        return new GeneralTaskResponderConfig()
        {
            timingConfig = timingConfig as GeneralTaskTimingConfig
        };
    }
    
    //
    // Response View
    //
    
    protected virtual GeneralTaskResponseView UseResponseView()
    {
        return new GeneralTaskResponseView();
    }
    
    protected virtual ITaskViewElements UseResponseViewElements()
    {
        return null;
    }

    /// <summary>
    /// The keyboard config passes through only when it is a GeneralTaskResponseKeyboardInput; any
    /// other type, or none, gives a config with a null input object.
    /// </summary>
    protected virtual ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(ITaskResponseViewKeyboardInputConfig keyboardConfig = null)
    {
        return new GeneralTaskResponseKeyboardInputConfig
        {
            keyboardInputObject = keyboardConfig as GeneralTaskResponseKeyboardInput    
        };
    }
    
    //
    // Logging
    //
    
    protected virtual GeneralTaskTrialLogger UseTrialLogger()
    {
        // The trial logger, summary logger and accumulator default to the EFMat types, while most
        // parts here default to plain general types or null.
        return new EFMatTrialLogger();
    }

    protected virtual GeneralTaskSummaryLogger UseSummaryLogger()
    {
        return new EFMatSummaryLogger();
    }
    
    //
    // Accumulator
    //
    
    protected virtual GeneralTaskAccumulator UseAccumulator()
    {
        return new EFMatAccumulator();
    }
    
    //
    // Sequence Algorithm
    //
    
    protected SimpleSequenceAlgorithm UseSimpleSequenceAlgorithm()
    {
        // Not virtual, so each call returns a new instance of exactly this type.
        return new SimpleSequenceAlgorithm();
    }

    protected SimpleSequenceAlgorithmConfig UseSimpleSequenceAlgorithmConfig(int len)
    {
        return new SimpleSequenceAlgorithmConfig(len);
    }

    protected InfiniteSequenceAlgorithm UseInfiniteSequenceAlgorithm()
    {
        return new InfiniteSequenceAlgorithm();
    }

    protected virtual ITaskAlgorithm UseAlgorithm()
    {
        return null;
    }
    
    protected virtual ITaskAlgorithmConfig UseAlgorithmConfig()
    {
        return null;
    }
    
    //
    // Item Configurator
    //

    protected virtual ITaskItemConfigurator UseItemConfigurator()
    {
        return null;
    }

    protected virtual ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
    {
        return null;
    }
}
}
