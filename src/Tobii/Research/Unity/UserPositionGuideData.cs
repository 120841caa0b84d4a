/*
 * Holds a snapshot of both eyes' user positions from a position guide event, converted to Unity
 * Vector3s, with a flag per eye that is true only when its validity equals Valid. The
 * parameterless constructor gives zero positions and both eyes invalid, and the private setters
 * fix all four values at construction.
 */
using AOT;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tobii.Research.Unity
{
    public sealed class UserPositionGuideData : IUserPositionGuideData
    {
        internal UserPositionGuideData(UserPositionGuideEventArgs userPositionGuideData)
        {
            this.LeftEye = userPositionGuideData.LeftEye.UserPosition.ToVector3();
            this.RightEye = userPositionGuideData.RightEye.UserPosition.ToVector3();
            this.LeftEyeValid = userPositionGuideData.LeftEye.Validity.Equals(Validity.Valid);
            this.RightEyeValid = userPositionGuideData.RightEye.Validity.Equals(Validity.Valid);
        }

        public UserPositionGuideData()
        {
            this.LeftEye = this.RightEye = Vector3.zero;
            this.LeftEyeValid = this.RightEyeValid = false;
        }

        public Vector3 LeftEye { get; private set; }
        public Vector3 RightEye { get; private set; }
        public bool LeftEyeValid { get; private set; }
        public bool RightEyeValid { get; private set; }
    }
}
