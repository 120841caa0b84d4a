/*
 * Assembles an ICoreTaskTros from parts handed in through the Set methods. These are the tros
 * object and its config, plus, for both intro and outro, an activity, its config, a view, the view
 * config and the view elements. BuildCoreTaskTros first wires each activity to a view, creating a
 * plain CoreTroActivityView when none was given, then pushes every config onto the objects that
 * exist. Each config step skips silently when its target or its config is missing. The Set methods
 * only store values; nothing is applied until BuildCoreTaskTros runs.
 */
using JALVOTIA;
using MuriMulti;
using TaskPattern;
using UnityEngine;

namespace CoreTP
{
    public class CoreTaskTrosBuilder : ITaskBuilder
    {
        ICoreTaskTros _taskTros;
        ICoreTaskTrosConfig _taskTrosConfig;

        ICoreTroActivity _taskIntro;
        ICoreTroActivityConfig _taskIntroConfig;
        ICoreTroActivityView _taskIntroView;
        ICoreTroActivityViewConfig _taskIntroViewConfig;
        ICoreTroActivityViewElements _taskIntroViewElements;

        ICoreTroActivity _taskOutro;
        ICoreTroActivityConfig _taskOutroConfig;
        ICoreTroActivityView _taskOutroView;
        ICoreTroActivityViewConfig _taskOutroViewConfig;
        ICoreTroActivityViewElements _taskOutroViewElements;

        /// <summary>
        /// Without a tros object nothing is built and null comes back. Intro and outro are attached
        /// before ConfigureTros so that a view created during the build also receives its view
        /// config.
        /// </summary>
        public virtual ICoreTaskTros BuildCoreTaskTros()
        {
            if(_taskTros == null) return _taskTros;
            _taskTros.SetIntro(BuildTaskIntro());
            _taskTros.SetOutro(BuildTaskOutro());
            ConfigureTros();
            return _taskTros;
        }

        /// <summary>
        /// Applies the tros config first, then the intro and its view, then the outro and its view.
        /// Each is applied only when both the target and its config are present.
        /// </summary>
        protected virtual ITaskBuilder ConfigureTros()
        {
            if(_taskTros != null && _taskTrosConfig != null)
            {
                _taskTros.SetConfig(_taskTrosConfig);
            }
            ConfigureTaskIntro();
            ConfigureTaskOutro();
            return this;
        }

        public virtual ITaskBuilder SetTaskTros(ICoreTaskTros taskTros)
        {
            _taskTros = taskTros;
            return this;
        }

        public virtual ITaskBuilder SetTaskTrosConfig(ICoreTaskTrosConfig taskTrosConfig)
        {
            _taskTrosConfig = taskTrosConfig;
            return this;
        }

        /// <summary>
        /// Returns null when no intro activity was set, and in that case no default view is
        /// created.
        /// </summary>
        protected virtual ICoreTroActivity BuildTaskIntro()
        {
            if(_taskIntro == null) return _taskIntro;
            return _taskIntro.SetView(BuildTaskIntroView());
        }

        /// <summary>
        /// Applies the activity config first, then hands over to ConfigureTaskIntroView for the
        /// view.
        /// </summary>
        public virtual ITaskBuilder ConfigureTaskIntro()
        {
            if(_taskIntro != null && _taskIntroConfig != null)
            {
                _taskIntro.SetConfiguration(_taskIntroConfig); 
            }
            ConfigureTaskIntroView();
            return this;
        }

        public virtual ITaskBuilder SetTaskIntro(ICoreTroActivity intro)
        {
            _taskIntro = intro;
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroConfig(ICoreTroActivityConfig introConfig)
        {
            _taskIntroConfig = introConfig;
            return this;
        }

        /// <summary>
        /// Creates a default view only if none was supplied, and always overwrites its elements
        /// with the stored ones, even when those are null.
        /// </summary>
        protected virtual ICoreTroActivityView BuildTaskIntroView()
        {
            if(_taskIntroView == null)
            {
                _taskIntroView = new CoreTroActivityView();
            }
            _taskIntroView.SetElements(_taskIntroViewElements);
            return _taskIntroView;
        }

        /// <summary>
        /// Configures the view directly rather than through the activity's SetViewConfig.
        /// </summary>
        public virtual ITaskBuilder ConfigureTaskIntroView()
        {
            if(_taskIntroView != null && _taskIntroViewConfig != null)
            {
                _taskIntroView.SetConfig(_taskIntroViewConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroView(ICoreTroActivityView introView)
        {
            _taskIntroView = introView;
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroViewConfig(ICoreTroActivityViewConfig introViewConfig)
        {
            _taskIntroViewConfig = introViewConfig;
            return this;
        }

        public virtual ITaskBuilder SetTaskIntroViewElements(ICoreTroActivityViewElements introViewElements)
        {
            _taskIntroViewElements = introViewElements;
            return this;
        }

        /// <summary>
        /// Mirrors BuildTaskIntro, using the outro fields.
        /// </summary>
        protected virtual ICoreTroActivity BuildTaskOutro()
        {
            if(_taskOutro == null) return _taskOutro;
            return _taskOutro.SetView(BuildTaskOutroView());
        }

        /// <summary>
        /// Mirrors ConfigureTaskIntro, using the outro activity, config and view.
        /// </summary>
        public virtual ITaskBuilder ConfigureTaskOutro()
        {
            if(_taskOutro != null && _taskOutroConfig != null)
            {
                _taskOutro.SetConfiguration(_taskOutroConfig); 
            }
            ConfigureTaskOutroView();
            return this;
        }

        public virtual ITaskBuilder SetTaskOutro(ICoreTroActivity outro)
        {
            _taskOutro = outro;
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroConfig(ICoreTroActivityConfig outroConfig)
        {
            _taskOutroConfig = outroConfig;
            return this;
        }

        /// <summary>
        /// Same rule as for the intro: a default view if none was given, with its elements always
        /// overwritten.
        /// </summary>
        protected virtual ICoreTroActivityView BuildTaskOutroView()
        {
            if(_taskOutroView == null)
            {
                _taskOutroView = new CoreTroActivityView();
            }
            _taskOutroView.SetElements(_taskOutroViewElements);
            return _taskOutroView;
        }

        public virtual ITaskBuilder ConfigureTaskOutroView()
        {
            if(_taskOutroView != null && _taskOutroViewConfig != null)
            {
                _taskOutroView.SetConfig(_taskOutroViewConfig);
            }
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroView(ICoreTroActivityView outroView)
        {
            _taskOutroView = outroView;
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroViewConfig(ICoreTroActivityViewConfig outroViewConfig)
        {
            _taskOutroViewConfig = outroViewConfig;
            return this;
        }

        public virtual ITaskBuilder SetTaskOutroViewElements(ICoreTroActivityViewElements outroViewElements)
        {
            _taskOutroViewElements = outroViewElements;
            return this;
        }
    }
}
