using UnityEngine;
using UnityEngine.UI;
using TMPro;

using JALVOTIA;
namespace NewVelveTor
{
	/// <summary>
	/// Adds no behaviour; it only views elements and config as VelveTor types.
	/// </summary>
	public class VelveTorTaskView : SolvirelTaskView
	{
        private VelveTorTaskViewElements _elements => Elements as VelveTorTaskViewElements;
        private VelveTorTaskViewConfig _config => Config as VelveTorTaskViewConfig;
    }
}
