using System.Collections.Generic;
using JALVOTIA.Core;
using UnityEngine;

namespace NewDmccStroop
{
    public class DmccStroopResponseViewElements : CoreResponseViewElements
    {
        /// <summary>
        /// Button i answers with the trial's response i.
        /// </summary>
        public List<DmccStroopResponseButton> ResponseButtons;
        /// <summary>Parents of the buttons for the linear (one row) and the grid layout.</summary>
        public Transform linearContainer;
        public Transform gridContainer;
    }
}
