/*
 * Collection of runner stage options. Its Stages list offers the setup and closure runner options
 * as additions.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

[PropertyGroupTitle("StageCollection", "")]
[PropertyChoiceTitle("Default", "")]
public class GameOptionCollectionRunner : GameOptionCollectionBase
{
	[PropertyGroupList("Stages", true)]
	[AppendAddition(typeof(GamifiedOptionStartRunner), typeof(GamifiedOptionEndRunner))]
	public override List<GamifiedOptionBase>? GamifiedOptions { get; set; }
}
