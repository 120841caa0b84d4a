using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using LightJson;
using UnityEngine;

/// <summary>
/// The program's server: where users are created and batteries, assessments and protocols
/// are downloaded from. Its address is a setting (ServerAddress).
/// </summary>
public static class RALNOFENServer
{
    public const string GameName = "PART";

    private const string AddressSetting = "ServerAddress";
    private const string AddressVariable = "RALNOFEN_SERVER";
    private const string DefaultAddress = "http://localhost:8765";

    /// <summary>
    /// The environment variable, else the stored setting, else this machine.
    /// </summary>
    public static string ServerAddress
    {
        get
        {
            string address = Environment.GetEnvironmentVariable(AddressVariable);
            if (string.IsNullOrEmpty(address)) address = PlayerPrefs.GetString(AddressSetting, DefaultAddress);
            return address.TrimEnd('/');
        }
        set => PlayerPrefs.SetString(AddressSetting, value);
    }

    /// <summary>
    /// Asks the server for a new user of the study with this code. The reply holds the study's
    /// settings for the user (bucket, uploadDirectory, loggingName, serverCode, condition,
    /// protocol, jsonDirectoryPath, jsonProtocolPath).
    /// </summary>
    public static void CreateUser(string gameName, string studyCode, string userName, Action<JsonObject> onSuccess, Action<int, string> onError)
    {
        var body = new JsonObject { ["game"] = gameName, ["code"] = studyCode, ["name"] = userName };
        var response = RALNOFEN.Web.Rest.Send(HttpMethod.Post, ServerAddress + "/users", RALNOFEN.Web.AWSServer.Header(), body.ToString(), "application/json");
        if (response.HasError)
        {
            onError?.Invoke((int)response.StatusCode, ServerMessage(response));
            return;
        }
        onSuccess?.Invoke(response.DownloadAsJsonValue.AsJsonObject);
    }

    internal static string ServerMessage(RALNOFEN.Web.WebRequestResponseWithHandler response)
    {
        try
        {
            var reply = LightJson.Serialization.JsonReader.Parse(response.Text);
            if (reply.IsJsonObject && reply.AsJsonObject.ContainsKey("error")) return reply["error"].AsString;
        }
        catch (Exception) { }
        return response.Error;
    }
}

namespace RALNOFEN.Web
{
    /// <summary>
    /// Downloads of stored files (batteries, assessments, protocols) and study configurations.
    /// </summary>
    public static class AWSServer
    {
        public static Dictionary<string, string> Header() => new Dictionary<string, string>
        {
            ["Accept"] = "application/json"
        };

        /// <summary>
        /// Fetches the named files of a kind ("Battery", "Assessment", "Protocols"); the success
        /// callback gets each file's name and contents.
        /// </summary>
        public static void GetResources(string gameName, string kind, IEnumerable<string> fileNames, string serverCode,
            Action<IEnumerable<(string, JsonObject)>> onSuccess, Action<int, string> onError)
        {
            var body = new JsonObject
            {
                ["serverCode"] = serverCode ?? "",
                ["files"] = new JsonArray(fileNames.Select(x => (JsonValue)x).ToArray())
            };
            var response = Rest.Send(HttpMethod.Post, $"{RALNOFENServer.ServerAddress}/resources/{gameName}/{kind}", Header(), body.ToString(), "application/json");
            if (response.HasError)
            {
                onError?.Invoke((int)response.StatusCode, RALNOFENServer.ServerMessage(response));
                return;
            }

            List<(string, JsonObject)> files;
            try
            {
                files = response.DownloadAsJsonValue["files"].AsJsonArray
                    .Select(x => (x["name"].AsString, x["content"].AsJsonObject))
                    .ToList();
            }
            catch (Exception e)
            {
                onError?.Invoke(200, e.Message);
                return;
            }
            onSuccess?.Invoke(files);
        }

        /// <summary>
        /// The standard ("blessed") batteries of these names.
        /// </summary>
        public static void GetBlessedBatteries(IEnumerable<string> batteryNames, Action<IEnumerable<(string, JsonObject)>> onSuccess, Action<int, string> onError)
        {
            GetResources(RALNOFENServer.GameName, "Battery", batteryNames, "", onSuccess, onError);
        }

        /// <summary>
        /// The configuration of a server code; the callback gets the reply's body and status.
        /// </summary>
        public static void GetConfiguration(string serverCode, string gameName, IDictionary<string, string> headers, Action<string, int> onSuccess)
        {
            var response = Rest.Send(HttpMethod.Get, $"{RALNOFENServer.ServerAddress}/configuration/{gameName}/{Uri.EscapeDataString(serverCode)}", headers ?? Header(), null, null);
            onSuccess?.Invoke(response.Text ?? response.Error, (int)response.StatusCode);
        }
    }
}
