/*
 * Copies type, blend mode, vertex flag, offset, zoom and colour gradient from the keyed
 * JalvotiaGradientStyle onto the assigned UIGradient. A missing gradient component or an unknown
 * key returns before any write. With log set, each apply writes a console line, which under
 * dynamic updates means one per frame.
 */
using UnityEngine;

namespace JALVOTIA
{
	public class JalvotiaGradientStyleObserver : JalvotiaStyleObserver
	{
		public UIGradient gradient;

		protected override void ApplyStyle()
		{
			if (gradient == null)
			{
				return;
			}
			JalvotiaGradientStyle gradientStyle = _styleSet.GetGradientStyle(styleKey);
			if (gradientStyle == null)
			{
				return;
			}
			if (log)
			{
				Debug.Log("<b>[JalvotiaGradientStyleObserver]</b> Applying style " + styleKey + " to " + gradient.name, this);
			}
	        gradient.GradientType = gradientStyle.gradientType;
	        gradient.BlendMode = gradientStyle.blendMode;
	        gradient.ModifyVertices = gradientStyle.modifyVertices;
	        gradient.Offset = gradientStyle.offset;
	        gradient.Zoom = gradientStyle.zoom;
	        gradient.EffectGradient = gradientStyle.effectGradient;
	    }
	}
}
