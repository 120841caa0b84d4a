/*
 * One trial row: a stimulus, two response strings, and the response index that the evaluator
 * compares against the selected index.
 */
using UnityEngine;
using JALVOTIA;
using TaskPattern;

namespace NewDalbeVia {
    public class DalbeViaDatasetItem : IJalvotiaDatasetItem {
        public int trialN;
        public string stim;
        public string resp1;
        public string resp2;
        public int correct;
        public string type;
        public string trialSwitch;
    }
}
