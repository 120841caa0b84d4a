/*
 * Responder for this task that keeps the general responder's behaviour and only changes the answer
 * to whether it can time out.
 */
using RALNOFEN.IO;
using RALNOFEN.Utility;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using AVProVideo;
using RALNOFEN.Audio;
using RALNOFEN.Log.MuriLogV2;
using RALNOFEN.Log.MuriLogV2.Responses;
using RALNOFEN.MuriCore;
using RALNOFEN.MuriStandard;
using RALNOFEN.Timing.Experimental;
using RALNOFEN.UI.Panels;
using DG.Tweening;
using LeanGUIShapes;
using LeTai.Asset.TranslucentImage;
using MoreMountains.Feedbacks;
using JALVOTIA.Core;
using TaskPattern;
using UI;
using UI.Admin;
using UI.Buttons;
using UI.Colours;
using UI.Pointers;
using UI.Text;
using UMI.Core;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Button = UI.Buttons.Button;
using Random = UnityEngine.Random;

namespace CoreGilt {
    public class CoreGiltResponder : GeneralTaskResponder {

        /// <summary>
        /// Always answers false, so this responder reports that it cannot time out; the base
        /// GeneralTaskResponder decides what it does with that answer.
        /// </summary>
        protected override bool CanTimeout() {
            return false;
        }
    }
}
