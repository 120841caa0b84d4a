using UnityEngine;
using TaskPattern;
using UnityEngine.Video;
using JALVOTIA.Core;

namespace CoreEVT
{
    /// <summary>
    /// Responder for the CoreEVT; responses never time out.
    /// </summary>
    public class CoreEVTResponder : GeneralTaskResponder
    {   
        /// <summary>
        /// Returning false keeps the responder waiting for an answer however long it takes.
        /// </summary>
        protected override bool CanTimeout()
        {
            return false;
        }
    }
}
