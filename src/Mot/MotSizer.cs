/*
 * Converts a size in degrees of visual angle into pixels from the physical screen size in inches
 * (times 2.54 for cm), the current resolution and the viewing distance in cm.
 */
using System;

namespace Mot{
    public class MotSizer{		
		public static float PixelsPerVisualAngle(float radius, MotSizingConfig config){
			float c_physicalWidth = config.physicalWidth;
			float c_physicalHeight = config.physicalHeight;

			float c_screenWidth = UnityEngine.Screen.width;
			float c_screenHeight = UnityEngine.Screen.height;

			float c_viewingDistance = config.viewingDistance;

			float c_radiusCM = radius;
			
			float c_screenDiagonalInPixels = (float)Math.Sqrt(Math.Pow(c_screenWidth, 2)+Math.Pow(c_screenHeight, 2));
			float c_screenDiagonalInCM = (float)Math.Sqrt(Math.Pow(c_physicalWidth,2) + Math.Pow(c_physicalHeight, 2)) * 2.54f;
			float c_pixelsPerCM = c_screenDiagonalInPixels / c_screenDiagonalInCM;
			
			// Example: at 57 cm one degree spans 57·tan 1° ≈ 0.995 cm; on a 1920×1080, 16×9 inch
			// screen (≈47.2 px/cm) that is ≈47 px per degree, so radius 2 gives ≈94 px.
			float c_oneVisualAngleDegreeInCM = (float)(c_viewingDistance * Math.Tan(1 * (Math.PI/180)));
			float c_pixelsPerVisualAngle = c_pixelsPerCM * c_oneVisualAngleDegreeInCM;
			return c_radiusCM * c_pixelsPerVisualAngle;
		}
    }
}
