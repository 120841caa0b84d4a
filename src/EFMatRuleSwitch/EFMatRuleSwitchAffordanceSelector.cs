/*
 * Plain data record holding a set id, an affordance type id and an item number.
 */
using UnityEngine;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchAffordanceSelector
    {
        public string setID;
        public string affordanceTypeID;
        public int itemNum;
    }
}
