/*
 * Looks up view elements by string key in an inspector-set dictionary and returns the entry stored
 * under that key.
 */
using System;
using CoreTP;
using JALVOTIA.Core;
using UnityEngine;

namespace JALVOTIA {
    public class MuriViewElementsProvider : CoreViewElementsProvider
    {

        [Serializable]
        public class KeyedViewElements : KDictionary<string, CoreViewElements>
        {
        }

        [KDictionary.SplitAttribute(30 , 70)]
        public KeyedViewElements elements;


        public override ICoreViewElements ViewElementsWithKey(string key)
        {

            return elements[key];
        }
    }


}
