/*
 * Responder output with the selected button index (-1 for none) and the response epoch timestamp
 * (-1 after a responder timeout).
 */
using InfantMonitorDataModel;
using Mot;
using TaskPattern;
using UnityEngine;
using FileDataInfo = TaskPattern.FileDataInfo;

namespace Mot
{
    public class MotResponderOutput : GeneralTaskResponderOutput
    {
        public int selectedFocus;

        public double responseTime;
        
    }
}
