/*
 * Scene reference to the container that ChegssTaskView activates and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using NewMuri;
using JALVOTIA.Core;
using LeTai.Asset.TranslucentImage;
using TMPro;

namespace Chegss {
    public class ChegssTaskViewElements: CoreTaskViewElements {
        public Transform container;
    }
}
