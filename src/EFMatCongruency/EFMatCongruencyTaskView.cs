/*
 * Task view that shows its container when presented and exposes its elements, cast to the
 * congruency type, through GetElements; an elements object of another type gives null.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskView : GeneralTaskView
    {
        protected EFMatCongruencyTaskViewElements _elements => Elements as EFMatCongruencyTaskViewElements;
        public EFMatCongruencyTaskViewElements GetElements => _elements;

	    protected override bool DoPresent()
	    {
	        _elements.container.gameObject.SetActive(true);
            return false;
	    }

	}
}
