#region enable/disable

#define DEBUG_TaskEase
#define DEBUG_Log

#if !UNITY_EDITOR
#undef DEBUG_TaskEase
#undef DEBUG_Log
#endif

#endregion enable/disable

using LightJson;
using LightJson.Serialization;
using UnityEngine;

namespace JALVOTIA
{
	public class DatasetConfigLoader
	{
		public virtual DatasetConfigLoader Load(TextAsset textAsset,string jsonText = null)
		{
			var json = JsonReader.Parse(jsonText ?? textAsset.text);
			
			ParseArray(json);
			ParseJson(json);
			
			
			return this;
		}

		protected virtual void ParseArray(JsonArray json)
		{
			
		}

		protected virtual void ParseJson(JsonObject json)
		{
			
		}
		
		
	}
}
