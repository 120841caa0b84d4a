/*
 * Closure stage option. Its one setting turns the end screen on and is true by default.
 */
using RALNOFEN.Parameters;

[PropertyChoiceTitle("Closure", "")]
[BoolDisplay("ShowEndScreen", "Show end screen on stage end", true)]
public class GamifiedOptionEndRunner : GamifiedOptionBase
{
	[DisplayInputField("ShowEndScreen")]
	public bool ShowEndScreen { get; set; } = true;
}
