/*
 * Stores the settings JalvotiaGradientStyleObserver writes onto a UIGradient. The inspector limits
 * offset to -1 through 1 and zoom to 0.1 through 10, and the default gradient goes from black at 0
 * to white at 1.
 */
using UnityEngine;

namespace JALVOTIA
{
	/// <summary>
	/// Same gradient fields as JalvotiaButtonStyle, for a standalone UIGradient.
	/// </summary>
	[CreateAssetMenu(fileName = "JalvotiaGradientStyle", menuName = "Assessment Assets/JALVOTIA/Style/Gradient", order = 1)]
	public class JalvotiaGradientStyle : ScriptableObject
	{
		public UIGradient.Type gradientType;
		public UIGradient.Blend blendMode = UIGradient.Blend.Multiply;
		public bool modifyVertices = true;
		[Range(-1, 1)]
		public float offset;
		[Range(0.1f, 10f)]
		public float zoom = 1f;
		public Gradient effectGradient = new Gradient
		{
			colorKeys = new GradientColorKey[2]
			{
				new GradientColorKey(Color.black, 0f),
				new GradientColorKey(Color.white, 1f)
			}
		};
	}
}
