/*
 * Result records that the response view stores and exposes. Nav Directions holds only the answers
 * actually given, so it can be shorter than the number of icons when some time out.
 */
using System;
using System.Collections.Generic;

namespace GoNoGo {
    public class GoNoGoCollectibleResponse {
        public double AppearTimeEpoch;
        public double ResponseTimeEpoch;
    }

    public class GoNoGoNavResponse {
        public int Index;
        public List<GoNoGoDirection> Directions;

        public double AppearTimeEpoch;
        public double ResponseTimeEpoch;
    }
}
