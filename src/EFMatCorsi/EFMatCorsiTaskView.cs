/*
 * Task-level view for the Corsi task. Presenting it activates the container transform from its
 * EFMatCorsiTaskViewElements, and its config type carries no settings.
 */
using UnityEngine;
using UnityEngine.UI;

using Cysharp.Threading.Tasks;
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiTaskView : GeneralTaskView
    {
        private EFMatCorsiTaskViewElements _elements => Elements as EFMatCorsiTaskViewElements;

        private EFMatCorsiTaskViewConfig _config => Config as EFMatCorsiTaskViewConfig;

        /// <summary>
        /// Exposes the cast elements, which are null if Elements is not an
        /// EFMatCorsiTaskViewElements.
        /// </summary>
        public EFMatCorsiTaskViewElements GetElements => _elements;

        #region Layout and Visibility

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }

        #endregion
    }

    public class EFMatCorsiTaskViewConfig : ITaskViewConfig
    {

    }

}
