/*
 * A contract for styled components: only Id must be implemented, the other members have empty
 * default bodies, and SerializeToJson returns null by default.
 */
using UnityEngine;
using LightJson;
using CoreStyle.Components;

namespace CoreStyle
{
	public interface ICoreStyled
	{
		string Id { get; set; }
		void UpdateStyle(ICoreStyleSource source, ICoreStyled parent = null) { }

		void Test() { }

		JsonObject SerializeToJson(bool isPartOfPrefab = false) { return null; }
		void ApplyJson(JsonObject jsonObject, bool isPrefab = false) { }
    }
}
