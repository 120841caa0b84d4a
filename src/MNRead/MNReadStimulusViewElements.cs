/*
 * Scene elements for the stimulus: a container, a TextMeshPro text and a default array of reading
 * sentences.
 */
using TaskPattern;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;

namespace MNRead
{
    public class MNReadStimulusViewElements : MonoBehaviour, ITaskViewElements {
        
        public Transform container;
        public TextMeshProUGUI stimText;

        /// <summary>
        /// Fourteen fixed sentences. Each string contains two newline characters, so the text
        /// component shows it on three lines.
        /// </summary>
        public string[] sentences = new string[]
            {"Everyone wanted to go\noutside when the rain\nfinally stopped", "They were not able\nto finish playing the\ngame before dinner",
                "My father asked me\nto help the two\nmen carry the box inside","Three of my friends\nhad never been to\na circus before today",
                "My grandfather has a\nlarge garden with fruit\nand vegetables","He told a long\nstory about ducks before\nhis son went to bed",
                "My mother loves to\nhear the young girls\nsing in the morning", "The young boy held\nhis hand high to\nask questions in school",
                "My brother wanted a\nglass of milk with\nhis cake after lunch","I do not understand\nwhy we must leave\nso early for the play",
                "It is more than\nfour hundred miles from\nmy home to the city", "Our father wants us\nto wash the clothes\nbefore he gets back",
                "They would love to\nsee you during your\nvisit here this week", "The teacher showed the\nchildren how to draw\npretty pictures"};
        
    }
}
