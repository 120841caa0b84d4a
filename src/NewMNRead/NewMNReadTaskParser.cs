using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using TMPro;
using System.Security.Policy;
using UnityEngine.Playables;
using System.CodeDom;

namespace NewMNRead {
/// <summary>
/// Parses the downloaded text, one line at a time, into NewMNReadTrialDataConfig entries.
/// </summary>
public class NewMNReadTrialStimulusConfigSet {
	/// <summary>
	/// Must be filled before parsing for fonts to be set. While it is null, "font" entries are
	/// skipped and the font stays null.
	/// </summary>
	public static KDictionary<string, TMP_FontAsset> fontDictionary;
	public List<NewMNReadTrialDataConfig> trialData = new List<NewMNReadTrialDataConfig>();

	public static NewMNReadTrialStimulusConfigSet FromTrialData(string trialData) {
		// Load trial data from raw string.  It looks like this:
//		{line=0, letterSpacing=0.5, fontSize=3, font=Arial SDF, sentenceWidth=110, sentenceHeight=100, color=#000000ff}
//		['Here', 20.838, 0]
//		['are', 33.28, 0]
//		['90', 44.224, 0]
//		['characters', 54.004, 0]
//		['arranged', 73.503, 0]
//		['like', 87.039, 0]
//		['this', 100.415, 0]
//		{line=1, letterSpacing=0.5, fontSize=2.67, font=Arial SDF, sentenceWidth=110, sentenceHeight=100, color=#000000ff}
//		['with', 20.838, 1]
//		['a', 31.72, 1]
//		['few', 38.948, 1]
//		['too', 57.092, 1]
//		['large', 70.291, 1]
//		['to', 86.881, 1]
//		['fit', 95.598, 1]
//		{line=2, letterSpacing=0.5, fontSize=2.4, font=Arial SDF, sentenceWidth=110, sentenceHeight=100, color=#000000ff}
//		['easily', 22.995, 2]
//		['on', 45.978, 2]
//		['the', 59.309, 2]
//		['page', 72.413, 2]

		var configSet = new NewMNReadTrialStimulusConfigSet();

		// Each line is parsed on its own, and an empty line yields an entry with no words.
		var sentences = trialData.Split("\n");
		var trialList = new List<NewMNReadTrialDataConfig>();
		foreach (var t in sentences) {
			trialList.Add(ParseSentence(t));
		}

		configSet.trialData = trialList;
		return configSet;
	}

	private static NewMNReadTrialDataConfig ParseSentence(string rawDataLine) {
		//set up regex to parse sentence metadata line, i.e., {line=0, letterSpacing=0.5...}
		var regexPatternSentence = @"(?:{|, )(\w+)=([^,}]*)";

		//set up regex to parse word lines, i.e., ['Here', 20, 0]
		var regexPatternWord = @"\['(.*?)', (.*?), (.*?)\]";

		var sentenceConfig = new NewMNReadTrialDataConfig();
		MatchCollection sentenceMatches = Regex.Matches(rawDataLine, regexPatternSentence);
		// Each match is one key=value pair: the key in group 1 and its value in group 2.
		foreach (Match sentenceMatch in sentenceMatches) {
			switch (sentenceMatch.Groups[1].Value) {
				case "font":
					if (fontDictionary == null) break;
					sentenceConfig.font = fontDictionary[sentenceMatch.Groups[2].Value];
					break;
				case "sentenceWidth":
					// Both this parse and the word-position conversion follow the invariant
					// culture's number format.
					sentenceConfig.width = float.Parse(sentenceMatch.Groups[2].Value, CultureInfo.InvariantCulture);
					break;
				default:
					break;
			}
		}
		MatchCollection wordMatches = Regex.Matches(rawDataLine, regexPatternWord);

		List<NewMNReadWord> wordsList = new List<NewMNReadWord>();

		foreach (Match match in wordMatches) {
			wordsList.Add(
				new NewMNReadWord(
				match.Groups[1].Value,
				Convert.ToSingle(match.Groups[2].Value, CultureInfo.InvariantCulture),
				int.Parse(match.Groups[3].Value)));
		}

		sentenceConfig.words = wordsList.ToArray();
		
		return sentenceConfig;
	}
}


// specific config for trial data
public class NewMNReadTrialDataConfig {
	
	public string SentenceString {
		get {
			var s = "";
			var line = 0;
			foreach(var word in words) {
				// A falling or repeated line number adds no break.
				if(word.line > line) s += "\n";
				line = word.line;
				s = s + word.wordString + " ";
			}

			return s.Trim();
		}
	}

	public TMP_FontAsset font;
	public float width;
	
	public NewMNReadWord[] words;
}

/// <summary>
/// One word, with its line index and its horizontal position within that line.
/// </summary>
public class NewMNReadWord {
	public string wordString;
	public int line;
	public float positionInLine;

	public NewMNReadWord(string wordString, float positionInLine, int line) {
		this.wordString = wordString;
		this.line = line;
		this.positionInLine = positionInLine;
	}
}
} // NewMNRead
