/*
 * XRPsys controller view elements adding a container transform; the Awake method is empty.
 */
using EFMat.Tarot;
using UnityEngine;
using JALVOTIA.Core;

namespace XRPsys
{
    public class XRPsysBaseTaskControllerViewElements : GeneralTaskControllerViewElements
    {
        public Transform container;

        void Awake()
        {
        }
    }
}
