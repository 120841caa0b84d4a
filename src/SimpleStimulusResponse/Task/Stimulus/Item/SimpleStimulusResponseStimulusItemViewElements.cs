/*
 * Holds one stimulus item's label, image and background, audio player and replay button, video
 * player and display, and camera. The presentation helper null-checks most of these parts and uses
 * cam to measure world-space canvases.
 */
using RALNOFEN.Audio;
using RALNOFEN.Utility;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Stimulus.Presentation;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleStimulusResponse.Task.Stimulus.Item {
    public class SimpleStimulusResponseStimulusItemViewElements : MonoBehaviour {
        public TMP_Text label;
        public Image image;
        public Image imageBackground;

        public BGCClipPlayer bgcClipPlayer;
        public Button audioReplayer;

        public MediaPlayer mediaPlayer;
        public DisplayUGUI displayUGUI;
        
        public Camera cam;
    }
}
