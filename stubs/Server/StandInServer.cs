// Stands in for the program's web server (user creation, downloads of batteries, assessments and protocols, study configurations, the standard-battery manifest): answers the program's requests in-process from files on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;

namespace StandInServer
{
    /// <summary>
    /// The server's routes, served from a data folder: Studies/CODE.json (a study: its bucket,
    /// upload directory, condition, protocol and paths), KIND/FILE for downloads (Battery files
    /// also from the program's StandardBatteries, Assessment files from StandardAssessments),
    /// files/PATH (a file a stage names by its URL, from Files/PATH), and manifest.json.
    /// </summary>
    public class StandInServerHandler : HttpMessageHandler
    {
        private readonly string serverDirectory;
        private readonly string programDataDirectory;

        public StandInServerHandler(string serverDirectory, string programDataDirectory)
        {
            this.serverDirectory = serverDirectory;
            this.programDataDirectory = programDataDirectory;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            => Task.FromResult(Send(request, cancellationToken));

        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string[] path = request.RequestUri.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string body = request.Content?.ReadAsStringAsync(cancellationToken).GetAwaiter().GetResult();
            try
            {
                if (path.Last() == "manifest.json" && request.Method == HttpMethod.Get)
                {
                    string manifest = Path.Combine(serverDirectory, "manifest.json");
                    return Reply(HttpStatusCode.OK, File.Exists(manifest) ? File.ReadAllText(manifest) : "{\"Version\":0}");
                }
                if (path.Length == 1 && path[0] == "users" && request.Method == HttpMethod.Post)
                {
                    return CreateUser(JsonReader.Parse(body).AsJsonObject);
                }
                if (path.Length == 3 && path[0] == "resources" && request.Method == HttpMethod.Post)
                {
                    return GetResources(path[2], JsonReader.Parse(body).AsJsonObject);
                }
                if (path.Length > 1 && path[0] == "files" && request.Method == HttpMethod.Get)
                {
                    return GetFile(path.Skip(1).ToArray());
                }
                if (path.Length == 3 && path[0] == "configuration" && request.Method == HttpMethod.Get)
                {
                    JsonObject study = ReadStudy(path[2]);
                    if (study == null) return Error(HttpStatusCode.NotFound, "Unknown server code " + path[2]);
                    return Reply(HttpStatusCode.OK, new JsonObject { ["data"] = new JsonObject { ["jsonProtocolPath"] = study["jsonProtocolPath"] } }.ToString());
                }
                return Error(HttpStatusCode.NotFound, "No route " + request.Method + " " + request.RequestUri.AbsolutePath);
            }
            catch (Exception e)
            {
                return Error(HttpStatusCode.BadRequest, e.Message);
            }
        }

        private JsonObject ReadStudy(string code)
        {
            if (string.IsNullOrEmpty(code) || code.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
            string file = Path.Combine(serverDirectory, "Studies", code + ".json");
            return File.Exists(file) ? JsonReader.Parse(File.ReadAllText(file)).AsJsonObject : null;
        }

        private HttpResponseMessage CreateUser(JsonObject request)
        {
            string code = request["code"].AsString;
            string name = request["name"].AsString;
            JsonObject study = ReadStudy(code);
            if (study == null) return Error(HttpStatusCode.NotFound, $"Unknown study code \"{code}\".");
            if (string.IsNullOrWhiteSpace(name)) return Error(HttpStatusCode.BadRequest, "A user name is required.");

            var reply = new JsonObject
            {
                ["bucket"] = study["bucket"],
                ["uploadDirectory"] = study["uploadDirectory"],
                ["loggingName"] = $"{code}-{name}",
                ["serverCode"] = code,
                ["condition"] = study["condition"].IsJsonObject ? study["condition"].AsJsonObject.ToString() : "{}",
                ["protocol"] = study["protocol"].IsJsonObject ? study["protocol"].AsJsonObject.ToString() : "",
                ["jsonDirectoryPath"] = study["jsonDirectoryPath"],
                ["jsonProtocolPath"] = study["jsonProtocolPath"]
            };
            return Reply(HttpStatusCode.OK, reply.ToString());
        }

        private HttpResponseMessage GetResources(string kind, JsonObject request)
        {
            var files = new JsonArray();
            var missing = new List<string>();
            foreach (JsonValue requested in request["files"].AsJsonArray)
            {
                string fileName = requested.AsString;
                string file = FindResource(kind, fileName);
                if (file == null)
                {
                    missing.Add(fileName);
                    continue;
                }
                files.Add(new JsonObject { ["name"] = fileName, ["content"] = JsonReader.Parse(File.ReadAllText(file)) });
            }

            if (missing.Count > 0) return Error(HttpStatusCode.NotFound, $"{kind} not found: {string.Join(", ", missing)}");
            return Reply(HttpStatusCode.OK, new JsonObject { ["files"] = files }.ToString());
        }

        private HttpResponseMessage GetFile(string[] parts)
        {
            string file = parts.Any(x => x == ".." || x.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                ? null : Path.Combine(new[] { serverDirectory, "Files" }.Concat(parts).ToArray());
            if (file == null || !File.Exists(file)) return Error(HttpStatusCode.NotFound, "No file " + string.Join("/", parts));
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(File.ReadAllBytes(file)) };
        }

        private string FindResource(string kind, string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName != Path.GetFileName(fileName)) return null;

            var folders = new List<string> { Path.Combine(serverDirectory, kind) };
            if (kind == "Battery") folders.Add(Path.Combine(programDataDirectory, "StandardBatteries"));
            if (kind == "Assessment") folders.Add(Path.Combine(programDataDirectory, "StandardAssessments"));
            return folders.Select(x => Path.Combine(x, fileName)).FirstOrDefault(File.Exists);
        }

        private static HttpResponseMessage Reply(HttpStatusCode code, string json) => new HttpResponseMessage(code)
        {
            Content = new StringContent(json, Encoding.UTF8, "application/json")
        };

        private static HttpResponseMessage Error(HttpStatusCode code, string message) =>
            Reply(code, new JsonObject { ["error"] = message }.ToString());
    }
}
