/*
 * Turns one gaze sample into a nested JSON object for logging. GenerateLoggableGazeData copies the
 * sample into private snapshot classes: one per eye and one for the combined ray. Each snapshot's
 * AsJsonObject then builds its part, down to the float2 and float3 vectors. Values are copied in
 * the constructors, so the JSON reflects the sample as it was at the time of the call. Every float
 * passes through VerifyJsonValue, because JSON numbers cannot express NaN or infinity.
 */
using System;
using UnityEngine;
using RALNOFEN.Parameters;
using Tobii.Research.Unity;
using RALNOFEN.Utility;
using LightJson;

public class LoggableGazeDataGenerator
{
	public static JsonObject GenerateLoggableGazeData(IGazeData gazeData)
	{
		// Each call builds a fresh snapshot graph, so nothing is shared between calls.
		LoggableGazeData loggableGazeData = new LoggableGazeData(gazeData);
		return loggableGazeData.AsJsonObject();
	}

	/// <summary>
	/// Non-finite values become strings. Positive and negative infinity both become "Infinity". For
	/// example, 1f/0f and -1f/0f both log as "Infinity", while 0.5f stays numeric.
	/// </summary>
	private static JsonValue VerifyJsonValue(float value)
	{
		if (float.IsNaN(value))
			return new JsonValue("NaN");
		if (float.IsInfinity(value))
			return new JsonValue("Infinity");
		return new JsonValue(value);
	}

	[System.Serializable]
	private class float2 : CommonPropertyGroup
	{

		public float x;
		public float y;

		public float2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float2(Vector2 vector)
		{
			x = vector.x;
			y = vector.y;
		}

		public JsonObject AsJsonObject()
		{
			JsonObject jsonObject = new JsonObject();

			jsonObject.Add("x", VerifyJsonValue(x));
			jsonObject.Add("y", VerifyJsonValue(y));

			return jsonObject;
		}
	}

	[System.Serializable]
	private class float3 : CommonPropertyGroup
	{

		public float x;
		public float y;
		public float z;

		public float3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}


		public float3(Vector3 vector)
		{
			x = vector.x;
			y = vector.y;
			z = vector.z;
		}

		public JsonObject AsJsonObject()
		{
			JsonObject jsonObject = new JsonObject();
			jsonObject.Add("x", VerifyJsonValue(x));
			jsonObject.Add("y", VerifyJsonValue(y));
			jsonObject.Add("z", VerifyJsonValue(z));

			return jsonObject;
		}
	}

	[System.Serializable]
	private class LoggableGazeRayScreen : CommonPropertyGroup
	{
		public float3 Origin;
		public float3 Direction;
		public bool Valid;

		public LoggableGazeRayScreen(Ray ray)
		{
			Origin = new float3(ray.origin);
			Direction = new float3(ray.direction);
			// Valid is true only when both the direction and the origin differ from those of a
			// default Ray, which are zero vectors. For example, origin (0,0,0) with direction
			// (0,0,1) gives false.
			Valid = ray.direction != new Ray().direction && ray.origin != new Ray().origin;
		}

		public JsonObject AsJsonObject()
		{
			JsonObject jsonObject = new JsonObject();

			jsonObject.Add("Origin", new JsonValue(Origin.AsJsonObject()));
			jsonObject.Add("Direction", new JsonValue(Direction.AsJsonObject()));
			jsonObject.Add("Valid", new JsonValue(Valid));

			return jsonObject;
		}
	}

	[System.Serializable]
	private class LoggableGazeDataEye : CommonPropertyGroup
	{
		public float3 GazeOriginInTrackBoxCoordinates;
		public float3 GazeOriginInUserCoordinates;

		public float3 GazePointInUserCoordinates;

		public float2 GazePointOnDisplayArea;

		public LoggableGazeRayScreen GazeRayScreen;

		public bool GazeOriginValid;

		public bool GazePointValid;

		public float PupilDiameter;
		public bool PupilDiameterValid;

		/// <summary>
		/// Both eyes are captured with the same constructor; the three validity flags are copied as
		/// reported and are not derived here.
		/// </summary>
		public LoggableGazeDataEye(IGazeDataEye eyeData)
		{
			GazeOriginInTrackBoxCoordinates = new float3(eyeData.GazeOriginInTrackBoxCoordinates);
			GazeOriginInUserCoordinates = new float3(eyeData.GazeOriginInUserCoordinates);
			GazePointInUserCoordinates = new float3(eyeData.GazePointInUserCoordinates);
			GazePointOnDisplayArea = new float2(eyeData.GazePointOnDisplayArea);
			GazeRayScreen = new LoggableGazeRayScreen(eyeData.GazeRayScreen);
			PupilDiameter = eyeData.PupilDiameter;

			GazeOriginValid = eyeData.GazeOriginValid;
			GazePointValid = eyeData.GazePointValid;
			PupilDiameterValid = eyeData.PupilDiameterValid;
		}

		public JsonObject AsJsonObject()
		{
			JsonObject jsonObject = new JsonObject();
			jsonObject.Add("GazeOriginInTrackBoxCoordinates", new JsonValue(GazeOriginInTrackBoxCoordinates.AsJsonObject()));
			jsonObject.Add("GazeOriginInUserCoordinates", new JsonValue(GazeOriginInUserCoordinates.AsJsonObject()));
			jsonObject.Add("GazePointInUserCoordinates", new JsonValue(GazePointInUserCoordinates.AsJsonObject()));
			jsonObject.Add("GazePointOnDisplayArea", new JsonValue(GazePointOnDisplayArea.AsJsonObject()));
			jsonObject.Add("GazeOriginValid", new JsonValue(GazeOriginValid));
			jsonObject.Add("GazePointValid", new JsonValue(GazePointValid));
			// The pupil diameter is a bare float, so it gets the same NaN and infinity handling as
			// the vector components.
			jsonObject.Add("PupilDiameter", VerifyJsonValue(PupilDiameter));
			jsonObject.Add("PupilDiameterValid", new JsonValue(PupilDiameterValid));

			return jsonObject;
		}

	}

	[System.Serializable]
	private class LoggableGazeData
	{

		public LoggableGazeDataEye LeftEye;

		public LoggableGazeDataEye RightEye;

		public LoggableGazeRayScreen combinedGazeRayScreen;

		public LoggableGazeData(IGazeData gazeData)
		{
			// Left and Right are read separately. The combined ray goes through the same
			// screen-ray validity rule as each eye's ray.
			LeftEye = new LoggableGazeDataEye(gazeData.Left);
			RightEye = new LoggableGazeDataEye(gazeData.Right);

			combinedGazeRayScreen = new LoggableGazeRayScreen(gazeData.CombinedGazeRayScreen);

		}

		public JsonObject AsJsonObject()
		{
			JsonObject jsonObject = new JsonObject();

			jsonObject.Add("LeftEye", new JsonValue(LeftEye.AsJsonObject()));
			jsonObject.Add("RightEye", new JsonValue(RightEye.AsJsonObject()));
			// The field is named combinedGazeRayScreen, but it is written under the capitalized
			// key "CombinedGazeRayScreen" to match the other keys.
			jsonObject.Add("CombinedGazeRayScreen", new JsonValue(combinedGazeRayScreen.AsJsonObject()));

			return jsonObject;
		}
	}


}
