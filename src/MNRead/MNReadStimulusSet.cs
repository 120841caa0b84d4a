/*
 * A ScriptableObject asset that turns raw text into reading sentences. ParseSet splits the text on
 * newlines, parses each line with ParseSentence, replaces the sentences array and returns the same
 * asset. A parsed sentence takes its font, looked up by name in fontDictionary, and a width from
 * the key=value pairs, plus a list of words, each tagged with a line number and a position.
 * SentenceString rebuilds the display text from the words and starts a new line each time the line
 * number increases.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using RALNOFEN.Kyleks;
using TaskPattern;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;

namespace MNRead
{
    /// <summary>
    /// Marker interface with no members; the sentence, GameObject and Sprite item types implement
    /// it.
    /// </summary>
    public interface IMNReadStimulusSetItem {}

    public class MNReadStimulusSetItemGameObject : IMNReadStimulusSetItem
    {
        public GameObject gameObject;
    }

    public class MNReadStimulusSetItemSprite : IMNReadStimulusSetItem
    {
        public Sprite sprite;
    }

    [CreateAssetMenu(fileName = "MNRead", menuName = "Assessment Assets/MNRead/MNRead Stimulus Set", order = 1)]
    public class MNReadStimulusSet : ScriptableObject
    {
        public class MNReadSentence : IMNReadStimulusSetItem {
            
			public class MNReadWord
			{
                public string wordString;
                public int line;
                public float positionInLine;

                public MNReadWord(string wordString, float positionInLine, int line)
                {
                    this.wordString = wordString;
                    this.line = line;
                    this.positionInLine = positionInLine;
                }
            }
            
            public TMP_FontAsset font;
            public float width;
            public MNReadWord[] words;

            /// <summary>
            /// Example: the words ('The',0,0), ('dog',0.5,0), ('ran',0,1) build "The dog \nran ",
            /// which Trim turns into "The dog \nran". The space before the newline stays, and a
            /// jump of two line numbers still adds only one newline.
            /// </summary>
            public string SentenceString
            {
                get
                {
                    string sentenceString = "";
                    int lastline = 0;
                    foreach (var word in words)
                    {
						if (word.line > lastline) {
							sentenceString += "\n";
						}
                        lastline = word.line;
                        sentenceString += (word.wordString + " ");						
                    }

                    return sentenceString.Trim();
                }
            }
        }
        
        public string key;
        public TextAsset stimulusFile;

    	[KDictionary.Split(25, 75)]
        public KDictionary<string, TMP_FontAsset> fontDictionary;
        /// <summary>
        /// Filled by ParseSet instead of being edited in the inspector.
        /// </summary>
        [HideInInspector]
        public MNReadSentence[] sentences;
        public MNReadStimulusSet ParseSet(string rawText)
        {
            List<MNReadSentence> sentences = new List<MNReadSentence>();
            // Every line becomes a sentence, including empty ones. An empty line gives a sentence
            // with no words, no font and width 0.
            foreach (string line in rawText.Split("\n"))
            {
                sentences.Add(ParseSentence(line));
            }

            // The whole array is replaced, not added to.
            this.sentences = sentences.ToArray();
            Debug.Log("Total Sentences: " + sentences.Count);
            return this;
        }

        private MNReadSentence ParseSentence(string rawDataLine)
        {
            // Reads each key=value pair of the brace group, such as {font=X, sentenceWidth=12.5}.
            // With no match nothing is set.
            string pattern = @"(?:{|, )(\w+)=([^,}]*)";
            // Each word looks like ['dog', 0.25, 1]: text, position in line, line. The numbers are
            // parsed with the invariant culture's number format.
            var fixedPattern = @"\['(.*?)', (.*?), (.*?)\]";
            // When a key is missing, its field keeps the default value: font null, width 0.
            var toReturn = new MNReadSentence();
            
            // Each match is one key=value pair: the key in group 1 and its value in group 2.
            foreach (Match match in Regex.Matches(rawDataLine, pattern))
            {
                // Keys other than font and sentenceWidth are ignored.
                switch (match.Groups[1].Value)
                {
                    case "font":
                        // When no dictionary is assigned, the font stays null, and the view then
                        // keeps its current font.
                        if (fontDictionary != null)
                            toReturn.font = fontDictionary[match.Groups[2].Value];
                            break;
                    case "sentenceWidth":
                        // float.Parse throws a FormatException if the width value is not a number.
                        toReturn.width = float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                        break;
                }
            }
            
            MatchCollection matches = Regex.Matches(rawDataLine, fixedPattern);
            var words = new List<MNReadSentence.MNReadWord>();
            foreach (Match m in matches)
            {
                // Words are kept in the order they appear on the line. A position or line number
                // that does not parse throws a FormatException.
                words.Add(new MNReadSentence.MNReadWord(m.Groups[1].Value,System.Convert.ToSingle(m.Groups[2].Value, CultureInfo.InvariantCulture),int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture)));
            }

            toReturn.words = words.ToArray();
            
            return toReturn;
        }
    }
}
