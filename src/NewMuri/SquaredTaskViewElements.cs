/*
 * Task view elements that expose the scene's compressed layout; SquaredTaskModePanel reads it
 * through ISquaredTaskElements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NewMuri
{
    public class SquaredTaskViewElements : JALVOTIA.SolvirelTaskViewElements, ISquaredTaskElements
    {
	    [SerializeField] private SquaredCompressedLayout squaredCompressedLayout;

        public SquaredCompressedLayout SquaredCompressedLayout
        {
            get { return squaredCompressedLayout; }
            set { squaredCompressedLayout = value; }
        }
    }
}
