/*
 * Scene references for the response view: the two answer buttons, the transform hidden after a
 * tap, plus a canvas and camera.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Mot
{
    public class MotResponseViewElements : GeneralTaskResponseViewElements
    {
        public Transform xform;
        public Button buttonA;
        public Button buttonB;
        public Canvas canvas;
        public new Camera camera;
    }
}
