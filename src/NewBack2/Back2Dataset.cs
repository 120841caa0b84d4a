using JALVOTIA.Core;
using System;
using System.Collections.Generic;
using TaskPattern;


namespace NewBack2
{
	[Serializable]
	public class Back2Dataset : CoreDataSource
	{
		public List<string> responseTypes;
		

		// just directly convert the keyviewclass instances into dictionaries. this is because JsonConvert really doesn't like
		// deserializing anything and switching instances with the way that the keyviewclass objects are set up
		public override List<Dictionary<string, object>> GetList()
		{
			List<Dictionary<string, object>> convertedItems = new List<Dictionary<string, object>>();

			foreach (Back2Scenario scenario in scenarios)
			{
				// Each scenario's data is copied into a new dictionary, so changing the list does
				// not change the scenarios; values stay shared.
				convertedItems.Add(new Dictionary<string, object>(scenario.data));
			}

			return convertedItems;
		}
	}
}
