/*
 * Assembles the ordered list of rule-switch tasks for one run from the launcher's config.
 * BuildTasks empties the list and calls CreateDataSource to build and configure a shared
 * EFMatRuleSwitchDataSource. It then either builds a single mode and returns early (the new
 * tutorial, or the one stage or stage pair named by taskOnlyType), or builds the full run: a
 * splash, then the color, shape and mixed stages, each gated by its enable flag. Every Build
 * helper creates a concrete task builder with the shared DataSource and ViewElements and its own
 * ShallowCloneConfig copy of TaskConfg, calls BuildTask and appends the result, so call order
 * becomes task order.
 */
using System.Collections.Generic;
using System.Linq;
using EFMat;
using TaskPattern;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Builds the tasks required to perform the standard EF MAT Task (Splash, Tutorial, Practice, and Remedial) combined RuleSwitch
    /// </summary>
    public class EFMatRuleSwitchTasks : EFMatCongruency.EFMatCongruencyTasks
    {
        /// <summary>
        /// Required IDataAccessor implementing EFMatRuleSwitchTasks
        /// </summary>
        public IEFMatRuleSwitchDataAccessor DataAccessor;

        /// <summary>
        /// Builds the required tasks
        /// </summary>
        public override void BuildTasks()
        {
            // _tasks starts empty on every call, so a repeated BuildTasks begins from nothing and
            // does not add to tasks built earlier.
            _tasks = new List<ITask>();

            // Must run before any Build helper, because each builder is handed this.DataSource,
            // which CreateDataSource assigns. It also casts TaskConfg, so a config that is not an
            // EFMatRuleSwitchTaskConfig fails there before reaching the checks below.
            CreateDataSource();

            // This is the concrete type of config provided by the launcher.
            EFMatRuleSwitchTaskConfig config = TaskConfg as EFMatRuleSwitchTaskConfig;

            // enableNewTutorial is checked before taskOnlyType, so when it is true the run is only
            // the new tutorial: no splash, and taskOnlyType and the enable flags are ignored.
            if (config.enableNewTutorial)
            {
                BuildNewTutorial();
                return;
            }

            // Each taskOnlyType value below builds just its stage, or its practice-plus-remedial
            // pair, and returns, skipping the splash and all enable flags. The values are checked
            // one after another and each returns, so at most one branch runs. For example,
            // ColorPracticeAndRemedial yields exactly two tasks: color practice, then color
            // remedial.
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedAssessment)
            {
                // The mixed assessment alone, through the general task-only builder.
                BuildTaskOnly();
                return;
            }

            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorPractice)
            {
                BuildColorPracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorPracticeAndRemedial)
            {
                BuildColorPracticeAndRemedialOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorAssessment)
            {
                BuildColorAssessmentOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapePractice)
            {
                BuildShapePracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapePracticeAndRemedial)
            {
                BuildShapePracticeAndRemedialOnly();
                return;
            }

            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapeAssessment)
            {
                BuildShapeAssessmentOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedPractice)
            {
                BuildMixedPracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedPracticeAndRemedial)
            {
                BuildMixedPracticeAndRemedialOnly();
                return;
            }


            // ---- letters
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterPractice)
            {
                // The letter, number and letter-number values mirror the color and shape ones:
                // practice alone, practice followed by remedial, or assessment alone, each with
                // its own builder type.
                BuildLetterPracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterPracticeAndRemedial)
            {
                BuildLetterPracticeAndRemedialOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterAssessment)
            {
                BuildLetterAssessmentOnly();
                return;
            }

            
            // ---- numbers
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberPractice)
            {
                BuildNumberPracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberPracticeAndRemedial)
            {
                BuildNumberPracticeAndRemedialOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberAssessment)
            {
                BuildNumberAssessmentOnly();
                return;
            }

            
            
            // ---- letter number
            
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberPractice)
            {
                BuildLetterNumberPracticeOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberPracticeAndRemedial)
            {
                BuildLetterNumberPracticeAndRemedialOnly();
                return;
            }
            
            if (config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberAssessment)
            {
                BuildLetterNumberAssessmentOnly();
                return;
            }

            // Reached only when enableNewTutorial is false and taskOnlyType matched none of the
            // values above; in that case the splash is the first task of the run.
            this.BuildSplash();

            // Color
            if (config.enableColorTutorial)
            {
                // Each stage's tutorial comes before its practice, remedial and assessment tasks.
                this.BuildColorTutorial();
            }

            // Remedial is nested inside the practice check, so enableColorRemedial has no effect
            // unless enableColorPractice is also true, and the remedial task always follows the
            // practice task directly.
            if (config.enableColorPractice)
            {
                this.BuildColorPractice();

                if (config.enableColorRemedial)
                {
                    this.BuildColorRemedial();
                }
            }

            // Color assessment comes after color practice and remedial. It sets AssessmentTask,
            // which a later shape assessment overwrites.
            if (config.enableColorAssessment)
            {
                this.BuildColorAssessment();
            }

            // Shape
            if (config.enableShapeTutorial)
            {
                this.BuildShapeTutorial();
            }

            // The shape stages follow the color pattern: remedial is built only together with
            // practice.
            if (config.enableShapePractice)
            {
                this.BuildShapePractice();

                if (config.enableShapeRemedial)
                {
                    this.BuildShapeRemedial();
                }
            }

            // With both assessments enabled, AssessmentTask ends up holding the shape assessment,
            // because it is built after the color one.
            if (config.enableShapeAssessment)
            {
                this.BuildShapeAssessment();
            }

            // Mixed
            if (config.enableMixedTutorial)
            {
                this.BuildTutorial();
            }

            // The mixed stages use the base tutorial, practice and remedial builders, and remedial
            // again depends on practice. For example, with all three mixed flags true, the last
            // three tasks are the mixed tutorial, practice and remedial.
            if (config.enableMixedPractice)
            {
                this.BuildPractice();

                if (config.enableMixedRemedial)
                {
                    this.BuildRemedial();
                }
            }

            // assessment not supported yet.
        }

        /// <summary>
        /// Adds one mixed assessment task built by EFMatRuleSwitchTaskOnlyTaskBuilder. Unlike
        /// BuildAssessment, it leaves AssessmentTask unchanged.
        /// </summary>
        private void BuildTaskOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        
        /// <summary>
        /// Adds a single task from EFMatRuleSwitchNewTutorialTaskBuilder, which reuses the
        /// assessment pipeline with a tutorial trial sequence controller and a null intro.
        /// </summary>
        private void BuildNewTutorial()
        {
            this.Tasks.Add(new EFMatRuleSwitchNewTutorialTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds letter practice alone, using EFMatRuleSwitchPracticeLettersTaskBuilder, the same
        /// builder the letter pair below starts with.
        /// </summary>
        private void BuildLetterPracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeLettersTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds two tasks in a fixed order, practice then remedial. Each builder gets its own
        /// ShallowCloneConfig result rather than sharing one config.
        /// </summary>
        private void BuildLetterPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeLettersTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());

            this.Tasks.Add(new EFMatRuleSwitchLetterRemedialTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds the letter assessment alone; AssessmentTask is not set on this path.
        /// </summary>
        private void BuildLetterAssessmentOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchLetterAssessmentTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds number practice alone through EFMatRuleSwitchPracticeNumbersTaskBuilder.
        /// </summary>
        private void BuildNumberPracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeNumbersTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds number practice followed by number remedial, each from its own config copy; the
        /// practice builder is the same one BuildNumberPracticeOnly uses.
        /// </summary>
        private void BuildNumberPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeNumbersTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());

            this.Tasks.Add(new EFMatRuleSwitchNumberRemedialTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds the number assessment alone, without recording it in AssessmentTask.
        /// </summary>
        private void BuildNumberAssessmentOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchNumberAssessmentTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }


        /// <summary>
        /// Adds letter-number practice alone. Whether letter-number item configurators and loggers
        /// are used inside it depends on the config's stimType, not on this helper.
        /// </summary>
        private void BuildLetterNumberPracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchLetterNumberPracticeTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds letter-number practice, then letter-number remedial.
        /// </summary>
        private void BuildLetterNumberPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchLetterNumberPracticeTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());

            this.Tasks.Add(new EFMatRuleSwitchLetterNumberRemedialTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds the letter-number assessment alone; AssessmentTask is left as it is.
        /// </summary>
        private void BuildLetterNumberAssessmentOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchLetterNumberAssessmentTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds color practice alone through the task-only color practice builder, not the
        /// EFMatRuleSwitchPracticeColorsTaskBuilder of the full run.
        /// </summary>
        private void BuildColorPracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeColorsTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds the color assessment alone. Unlike BuildColorAssessment, it does not record the
        /// task in AssessmentTask.
        /// </summary>
        private void BuildColorAssessmentOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchColorAssessmentTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds the task-only color practice, then the task-only color remedial, in that order.
        /// </summary>
        private void BuildColorPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeColorsTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());

            this.Tasks.Add(new EFMatRuleSwitchRemedialColorsTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds shape practice alone through its task-only builder.
        /// </summary>
        private void BuildShapePracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeShapesTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds shape practice followed by shape remedial, each from a separate config copy.
        /// </summary>
        private void BuildShapePracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeShapesTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
            
            this.Tasks.Add(new EFMatRuleSwitchRemedialShapesTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        
        /// <summary>
        /// Adds the shape assessment alone; AssessmentTask is not touched.
        /// </summary>
        private void BuildShapeAssessmentOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchShapeAssessmentTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }
        
        /// <summary>
        /// Adds mixed practice alone through EFMatRuleSwitchPracticeTaskOnlyTaskBuilder.
        /// </summary>
        private void BuildMixedPracticeOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Adds mixed practice, then mixed remedial; both builders are the task-only variants.
        /// </summary>
        private void BuildMixedPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatRuleSwitchPracticeTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
            
            this.Tasks.Add(new EFMatRuleSwitchRemedialTaskOnlyTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Builds a task as defined by a concrete ITaskBuilder implementation (A GeneralTaskBuilder) and adds it to the Tasks list
        /// </summary>
        private void BuildSplash()
        {
            // The splash is built from the same shared DataSource and ViewElements as every later
            // task in the run.
            this.Tasks.Add(new EFMatRuleSwitchSplashTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildColorTutorial()
        {
            // The color tutorial builder supplies a Colors mock trial, tutorial text and the color
            // tutorial view elements.
            this.Tasks.Add(new EFMatRuleSwitchColorTutorialTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildColorPractice()
        {
            // Color practice uses the color_practice dataset and a single-rule practice task, plus
            // the practice stimulus view inherited from the mixed practice builder.
            this.Tasks.Add(new EFMatRuleSwitchPracticeColorsTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildColorRemedial()
        {
            // Called only from inside the color practice check, so it always directly follows
            // BuildColorPractice.
            this.Tasks.Add(new EFMatRuleSwitchRemedialColorsTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildColorAssessment()
        {
            // The color assessment uses the color_assessment dataset. After the Add, LastTask
            // reads this task back so AssessmentTask refers to it.
            this.Tasks.Add(new EFMatRuleSwitchColorAssessmentTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
            
            // Used to pass summary to later tasks.
            this.AssessmentTask = this.LastTask();
        }

        private void BuildShapeTutorial()
        {
            // The shape tutorial builder is added only when enableShapeTutorial is true, after all
            // enabled color stages.
            this.Tasks.Add(new EFMatRuleSwitchShapeTutorialTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildShapePractice()
        {
            // Shape practice uses the shape_practice dataset with the same single-rule practice
            // task type as color practice.
            this.Tasks.Add(new EFMatRuleSwitchPracticeShapesTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildShapeRemedial()
        {
           // Called only when shape practice was just built, so it comes directly after that task.
           this.Tasks.Add(new EFMatRuleSwitchRemedialShapesTaskBuilder {
               DataSource = this.DataSource,
               TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
               ViewElements = this.ViewElements,
               BuilderConfig = null 
           }.BuildTask());
        }

        private void BuildShapeAssessment()
        {
            // After the Add, LastTask picks up the shape assessment and stores it in
            // AssessmentTask, replacing any color assessment stored earlier in the same run.
            this.Tasks.Add(new EFMatRuleSwitchShapeAssessmentTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
            
            // Used to pass summary to later tasks.
            this.AssessmentTask = this.LastTask();
        }

        private void BuildTutorial()
        {
            // The mixed tutorial uses the base tutorial builder directly, not a color or shape
            // subclass.
            this.Tasks.Add(new EFMatRuleSwitchTutorialTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildPractice()
        {
            // The mixed practice builder uses the mixed_practice dataset, the mixed practice task
            // and the practice feedback stimulus view.
            this.Tasks.Add(new EFMatRuleSwitchPracticeTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        private void BuildRemedial()
        {
            // Mixed remedial, built only right after mixed practice.
            this.Tasks.Add(new EFMatRuleSwitchRemedialTaskBuilder
            {
                DataSource = this.DataSource,
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
        }

        /// <summary>
        /// Builds a task as defined by a concrete ITaskBuilder implementation (A GeneralTaskBuilder) and adds it to the Tasks list
        /// </summary>
        private void BuildAssessment()
        {
            // Builds the mixed assessment from the mixed_assessment dataset with the base
            // assessment builder. Like the color and shape assessment helpers, it then records the
            // built task in AssessmentTask.
            this.Tasks.Add(new EFMatRuleSwitchAssessmentTaskBuilder
            {
                DataSource = this.DataSource,
                // shallow clone the config because we modify the view elements to control stim/response display.
                // without the clone, that would wipe out stim/response on all tasks.
                TaskConfig = this.ShallowCloneConfig(this.TaskConfg),
                ViewElements = this.ViewElements,
                BuilderConfig = null
            }.BuildTask());
            
            // Used to pass summary to later tasks.
            this.AssessmentTask = this.LastTask();
        }

        
        private EFMatRuleSwitchTask LastTask()
        {
            // Runs right after an Add, so the list has at least one element. The as-cast gives
            // null if BuildTask returned a task that is not an EFMatRuleSwitchTask, and
            // AssessmentTask then becomes null.
            return this.Tasks.Last() as EFMatRuleSwitchTask;
        }


        /// <summary>
        /// Overrides the base data source creation so the rule-switch settings reach the data
        /// source. Both casts are preconditions: TaskConfg must be an EFMatRuleSwitchTaskConfig and
        /// its TimingConfig an EFMatRuleSwitchTimingConfig, or reading their members throws
        /// NullReferenceException. DataAccessor is read here, so it must be assigned before
        /// BuildTasks runs.
        /// </summary>
        protected override void CreateDataSource()
        {
            EFMatRuleSwitchDataSource DS = new EFMatRuleSwitchDataSource();
            
            // This is the concrete type of config provided by the launcher.
            EFMatRuleSwitchTaskConfig config = TaskConfg as EFMatRuleSwitchTaskConfig;

            // Dig into timing config provided by launcher to obtain task timing.
            EFMatRuleSwitchTimingConfig timingConfig = config.TimingConfig as EFMatRuleSwitchTimingConfig;
            
            // The enable flags and taskOnlyType are copied as they are, so the data source sees
            // the same stage selection BuildTasks acts on. UsingLetterNumber is derived: it is
            // true only when stimType is LetterNumbers, and any other stim type gives false. The
            // timing values come from the timing config, and the assessment sets come from the
            // task config.
            DS.Configure(new EFMatRuleSwitchDataSourceConfig
            {
                stimulusSets = this.ViewElements.stimulusSets,
                dataAccessor = this.DataAccessor,
                // enable/disable individual tasks
                taskOnlyType = config.taskOnlyType,
                enableColorTutorial = config.enableColorTutorial,
                enableColorPractice = config.enableColorPractice,
                enableColorRemedial = config.enableColorRemedial,
                enableColorAssessment = config.enableColorAssessment,
                enableShapeTutorial = config.enableShapeTutorial,
                enableShapePractice = config.enableShapePractice,
                enableShapeRemedial = config.enableShapeRemedial,
                enableShapeAssessment = config.enableShapeAssessment,
                enableMixedTutorial = config.enableMixedTutorial,
                enableMixedPractice = config.enableMixedPractice,
                enableMixedRemedial = config.enableMixedRemedial,

                // configuration of the data source
                ruleSwitchDatasetConfig = new EFMatRuleSwitchDatasetConfig
                {
                    UsingLetterNumber = config.stimType == EFMatCongruency.EFMatCongruencyDatasetItem.StimType.LetterNumbers,
                    letterNumberAssessmentSets = config.letterNumberAssessmentSets,
                    
                    // settings for computer generated sequences. not used when server is providing sequence.
                    SequenceGenerator = config.sequenceGenerator,
                    MaxRepeatExactType = config.maxRepeatExactType,
                    MaxRepeatSwitch = config.maxRepeatSwitch,
                    MaxRepeatCongruent = config.maxRepeatCongruent,
                    MaxRepeatIncongruent = config.maxRepeatIncongruent,
                    MaxRepeatCongruentSwitch = config.maxRepeatCongruentSwitch,
                    MaxRepeatIncongruentSwitch = config.maxRepeatIncongruentSwitch
                },
                stimType = config.stimType,
                preTaskTime = timingConfig.preTaskTime,
                stimDisplayTime = timingConfig.stimDisplayTime,
                mixedAssessmentSets = config.mixedAssessmentSets,
                colorAssessmentSets = config.colorAssessmentSets,
                shapeAssessmentSets = config.shapeAssessmentSets
            });
            
            // DataSource is assigned only after Configure has run, so every builder created
            // afterwards receives a configured source.
            DataSource = DS;
        }


        /// <summary>
        /// Every Build helper calls this once per builder, so no builder receives TaskConfg itself;
        /// each copy comes from EFMatCloneUtil.ShallowClone. The method is virtual, so a subclass
        /// can change how each copy is made.
        /// </summary>
        protected virtual EFMatCongruency.EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruency.EFMatCongruencyTaskConfig taskConfg)
        {
            // shallow clone the config because we modify the view elements to control stim/response display.
            // without the clone, that would wipe out stim/response on all tasks.
            return EFMatCloneUtil.ShallowClone<EFMatCongruency.EFMatCongruencyTaskConfig>(taskConfg);
        }
    } // class
} // namespace
