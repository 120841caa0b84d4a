/*
 * Default view for intro and outro activities. Present shows the elements' container and wires its
 * default button, Dismiss unwires it, and taps are forwarded to whatever handler the activity
 * registered. Config and Elements are injected through the fluent setters and must be in place
 * before Present.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace CoreTP
{
    public class CoreTroActivityView: ICoreTroActivityView, ICoreDefaultTapHandler
    {
        public ICoreTroActivityViewConfig Config { get; protected set; }
        public ICoreTroActivityViewElements Elements { get; protected set; }

        public void Present()
        {
            PreparePresent();
            AddListeners();
            // Elements and its Container must both be set, as neither is null-checked here.
            Elements.Container.gameObject.SetActive(true);
            DoPresent();
        }

        protected virtual void PreparePresent()
        {

        }

        protected virtual void DoPresent()
        {
        }

        public void Dismiss()
        {
            // Clearing the handler first means a late click reaches no activity.
            DefaultTapHandler = null;
            RemoveListeners();
            DoDismiss();
        }

        protected virtual void DoDismiss()
        {

        }

        public async virtual UniTask<bool> TransIn(ICoreTroTransitionProperties transitionProperties)
        {
            // Waits 0.33 seconds whatever transition properties are passed.
            await UniTask.Delay(TimeSpan.FromSeconds(0.33f));
            return false;
        }

        public async virtual UniTask<bool> TransOut(ICoreTroTransitionProperties transitionProperties)
        {

            return false;
        }

        protected virtual void AddListeners()
        {
            // Clearing first keeps repeated Present calls from stacking duplicate click listeners.
            // RemoveAllListeners drops every runtime listener on that button, not only the one
            // added here, and every click reports index 0.
            RemoveListeners();
            DefaultButton()?.onClick.AddListener(() => DefaultTap(0));
        }

        protected virtual void RemoveListeners()
        {
            DefaultButton()?.onClick.RemoveAllListeners();
        }

        private Button DefaultButton()
        {
            // Yields null when the elements lack the tap source interface or have no
            // DefaultTapElement. Otherwise it returns the Button on that element's GameObject.
            var sourceElements = Elements as ICoreDefaultTapElementSource;
            if(sourceElements == null) return null;
            if(sourceElements.DefaultTapElement == null) return null;
            return sourceElements.DefaultTapElement.gameObject.GetComponent<Button>();
        }


        public virtual ICoreTroActivityView SetConfig(ICoreTroActivityViewConfig activityViewConfig)
        {
            Config = activityViewConfig;
            return this;
        }

        public ICoreTroActivityView SetElements(ICoreTroActivityViewElements activityViewElements)
        {
            Elements = activityViewElements;
            return this;
        }

        public System.Action<object, int> DefaultTapHandler {get; protected set;}

        public virtual void DefaultTap(int index)
        {
            DefaultTapHandler?.Invoke(this, index);
        }

        public void SetDefaultTapHandler(Action<object, int> tapHandler)
        {
            DefaultTapHandler = tapHandler;
        }
    }
}
