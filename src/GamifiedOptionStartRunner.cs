/*
 * Setup stage option holding speed, a timer in seconds and a streak count. The defaults are 10, 0
 * and 5, and streaks must be at least 1.
 */
using RALNOFEN.Parameters;

[PropertyChoiceTitle("Setup", "")]
[DoubleFieldDisplay("Speed", "Speed", 10.0, 0.0, double.MaxValue, "")]
[IntFieldDisplay("Timer", "Timer (s)", 0, 0)]
[IntFieldDisplay("Streaks", "Number total of streaks", 5, 1)]
public class GamifiedOptionStartRunner : GamifiedOptionBase
{
	[DisplayInputField("Timer")]
	public int Timer { get; set; }

	[DisplayInputField("Speed")]
	public double Speed { get; set; } = 10.0;

	[DisplayInputField("Streaks")]
	public int Streaks { get; set; } = 5;
}
