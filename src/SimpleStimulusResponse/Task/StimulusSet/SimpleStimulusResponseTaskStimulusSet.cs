/*
 * Pairs a fixed list of five colours with matching label strings that are looked up by the same
 * index. Both lists are built in the constructor. ColorAt and LabelAt fall back to magenta and
 * "missing" when a list is null or the index is past its end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.StimulusSet
{
	public class SimpleStimulusResponseTaskStimulusSet 
	{
        private List<Color> _colors;
        
        private List<string> _labels;

        private readonly string _defaultLabel = "missing";
        private readonly Color _defaultColor = Color.magenta;

		public SimpleStimulusResponseTaskStimulusSet() 
		{
			_colors = CreateColors();
			_labels = CreateLabels();
		}

        public Color ColorAt ( int index )
        {
            if ( _colors == null ) return _defaultColor;
            // Only the upper bound is checked: with five colours, index 5 returns the magenta
            // default.
            if ( index >= _colors.Count ) return _defaultColor;
            
            return _colors[index];
        }

        public string LabelAt ( int index )
        {
            if ( _labels == null ) return _defaultLabel;
            // Same bound as ColorAt, so an index that is too high gives "missing" paired with
            // magenta.
            if ( index >= _labels.Count ) return _defaultLabel;

            return _labels[index];
        }


        /// <summary>
        /// The order must match CreateLabels so that one index gives a colour and its name; for
        /// example, index 1 is red and "red".
        /// </summary>
        private List<Color> CreateColors ( )
        {
            return new List<Color>
            {
                Color.blue,
                Color.red,
                Color.green,
                Color.white,
                Color.black
            };
        }

        private List<string> CreateLabels ( )
        {
            return new List<string>
            {
                "blue",
                "red",
                "green",
                "white",
                "black"
            };
        }
	}
}
