using LightJson;
using RALNOFEN.Parameters;
using Stimuli;

namespace Vision.PART
{
    /// <summary>
    /// The contour task's staircase. When the player stays at its easiest level it ends on
    /// VeryLowThresholdValue, which the progression reads as a player stuck at the start.
    /// </summary>
    public partial class LayeredLinearStaircaseAlgorithm
    {
        public const double VeryLowThresholdValue = 0.0d;
    }

    internal static class ContourProgressionExtensions
    {
        /// <summary>A new stage of the same class with the same settings; the template stays as it was.</summary>
        public static T Clone<T>(this T stage) where T : BatteryStageInfo
        {
            return PropertyGroupExtensions.CloneGroup(stage);
        }

        public static int GetIntOrDefault(this JsonObject jsonObject, string key, int defaultValue)
        {
            return jsonObject.TryGetValue(key, out var value) && value.IsInteger ? value.AsInteger : defaultValue;
        }

        public static double GetNumberOrDefault(this JsonObject jsonObject, string key, double defaultValue)
        {
            return jsonObject.TryGetValue(key, out var value) && value.IsNumber ? value.AsNumber : defaultValue;
        }
    }
}
