/*
 * Offers a virtual hook for positioning a list of item transforms; the base body leaves them as
 * they are.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyItemLayout
	{
        public virtual void LayoutItems(List<Transform> items)
        {
        }
	}
}
