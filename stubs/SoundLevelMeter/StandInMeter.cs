// Stands in for a sound level meter's HTTP remote interface (a device): answers, in-process, the requests sent to its address on this machine (the setting SLM_ADDRESS, default localhost:8766) and hands every other request on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;

namespace StandInMeter
{
    /// <summary>
    /// A meter with one microphone in a sound field of a single tone over a quiet floor: the
    /// setting SLM_TONE ("frequency:level", default a calibrator's 1000:94) gives the tone's
    /// frequency in Hz and its level in dB SPL; every other third-octave band reads 20 dB.
    /// Requests must carry Basic authentication with the meter's user and password (the settings
    /// SLM_USER and SLM_PASSWORD, default admin and admin). Routes: PUT Remote/Commands/
    /// LoadTemplateCommand, PauseContinue and Reset (confirmed by a "Yes" QueryAnswer); PUT
    /// Remote/Setup sets parameters; POST Remote/Setup reads them (with their value domains);
    /// POST Remote/Data reads measurements (CPBLACZF(100ms): the band levels, LACF(100ms): the
    /// overall level, in hundredths of a dB). Band levels need the CPB template.
    /// </summary>
    public class StandInMeterHandler : DelegatingHandler
    {
        public static string Address => Setting("SLM_ADDRESS", "localhost:8766");

        private const double FloorLevel = 20;

        private static readonly double[] ThirdOctaves =
        {
            6.3, 8, 10, 12.5, 16, 20, 25, 31.5, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630, 800,
            1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000
        };

        private readonly object gate = new object();
        private readonly Dictionary<string, string> setup = new Dictionary<string, string>
        {
            ["CPBBandwidth"] = "ThirdOctaves",
            ["ChannelUsed"] = "1",
        };
        private string template = "\\SLM";

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static bool IsMeter(HttpRequestMessage request) =>
            string.Equals(request.RequestUri.Authority, Address, StringComparison.OrdinalIgnoreCase);

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            IsMeter(request) ? Task.FromResult(Answer(request, cancellationToken)) : base.SendAsync(request, cancellationToken);

        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken) =>
            IsMeter(request) ? Answer(request, cancellationToken) : base.Send(request, cancellationToken);

        private HttpResponseMessage Answer(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Setting("SLM_USER", "admin") + ":" + Setting("SLM_PASSWORD", "admin")));
            if (!request.Headers.TryGetValues("authorization", out var given) || given.FirstOrDefault() != expected)
                return Reply(HttpStatusCode.Unauthorized, new JsonObject { ["Error"] = "Wrong user name or password" });

            string body = request.Content?.ReadAsStringAsync(cancellationToken).GetAwaiter().GetResult();
            JsonObject json;
            try { json = string.IsNullOrEmpty(body) ? new JsonObject() : JsonReader.Parse(body).AsJsonObject; }
            catch (Exception e) { return Reply(HttpStatusCode.BadRequest, new JsonObject { ["Error"] = e.Message }); }

            string path = request.RequestUri.AbsolutePath;
            lock (gate)
            {
                if (request.Method == HttpMethod.Put && path == "/Remote/Commands/LoadTemplateCommand")
                {
                    template = json["Value"].AsString;
                    return Reply(HttpStatusCode.OK, new JsonObject());
                }
                if (request.Method == HttpMethod.Put && path == "/Remote/Commands/PauseContinue")
                {
                    return Reply(HttpStatusCode.OK, new JsonObject());
                }
                if (request.Method == HttpMethod.Put && path == "/Remote/Commands/Reset")
                {
                    bool confirmed = json["QueryUser"].IsJsonArray && json["QueryUser"].AsJsonArray.Any(x => x.IsJsonObject && x["QueryAnswer"].AsString == "Yes");
                    if (!confirmed) return Reply(HttpStatusCode.BadRequest, new JsonObject { ["Error"] = "Reset needs confirming" });
                    return Reply(HttpStatusCode.OK, new JsonObject());
                }
                if (request.Method == HttpMethod.Put && path == "/Remote/Setup")
                {
                    foreach (JsonValue parameter in json["Parameters"].AsJsonArray ?? new JsonArray())
                        setup[parameter["Name"].AsString] = parameter["Value"].AsString;
                    return Reply(HttpStatusCode.OK, new JsonObject());
                }
                if (request.Method == HttpMethod.Post && path == "/Remote/Setup")
                    return ReadSetup(json);
                if (request.Method == HttpMethod.Post && path == "/Remote/Data")
                    return ReadData(json);
            }
            return Reply(HttpStatusCode.NotFound, new JsonObject { ["Error"] = "No route " + request.Method + " " + path });
        }

        private HttpResponseMessage ReadSetup(JsonObject json)
        {
            var parameters = new JsonArray();
            foreach (JsonValue asked in json["Parameters"].AsJsonArray ?? new JsonArray())
            {
                string name = asked["Name"].AsString;
                var parameter = new JsonObject { ["Name"] = name };
                if (name == "LACZeqLowerFrequency" || name == "LACZeqHigherFrequency")
                {
                    parameter["Value"] = Label(name == "LACZeqLowerFrequency" ? ThirdOctaves.First() : ThirdOctaves.Last());
                    if (json["ValueDomain"].AsBoolean) parameter["ValueDomain"] = new JsonArray(ThirdOctaves.Select(x => (JsonValue)Label(x)).ToArray());
                }
                else if (setup.TryGetValue(name, out string value))
                {
                    parameter["Value"] = value;
                }
                else
                {
                    return Reply(HttpStatusCode.BadRequest, new JsonObject { ["Error"] = "Unknown parameter " + name });
                }
                parameters.Add(parameter);
            }
            return Reply(HttpStatusCode.OK, new JsonObject { ["Parameters"] = parameters });
        }

        private HttpResponseMessage ReadData(JsonObject json)
        {
            double[] levels = BandLevels();
            var parameters = new JsonArray();
            foreach (JsonValue asked in json["Parameters"].AsJsonArray ?? new JsonArray())
            {
                string name = asked["Name"].AsString;
                var parameter = new JsonObject { ["Name"] = name };
                if (name == "CPBLACZF(100ms)")
                {
                    if (template != "\\CPB" || setup["CPBBandwidth"] != "ThirdOctaves")
                        return Reply(HttpStatusCode.BadRequest, new JsonObject { ["Error"] = name + " needs the CPB template in third octaves" });
                    parameter["Value"] = new JsonArray(levels.Select(x => (JsonValue)Hundredths(x)).ToArray());
                }
                else if (name == "LACF(100ms)")
                {
                    // The power sum of the bands (no frequency weighting in this stand-in).
                    parameter["Value"] = Hundredths(10 * Math.Log10(levels.Sum(x => Math.Pow(10, x / 10))));
                }
                else
                {
                    return Reply(HttpStatusCode.BadRequest, new JsonObject { ["Error"] = "Unknown parameter " + name });
                }
                parameters.Add(parameter);
            }
            return Reply(HttpStatusCode.OK, new JsonObject { ["Parameters"] = parameters });
        }

        /// <summary>
        /// The floor in every band, and the tone's level in the band nearest it on a log scale.
        /// </summary>
        private static double[] BandLevels()
        {
            string[] tone = Setting("SLM_TONE", "1000:94").Split(':');
            double frequency = double.Parse(tone[0], CultureInfo.InvariantCulture);
            double level = double.Parse(tone[1], CultureInfo.InvariantCulture);
            int band = Enumerable.Range(0, ThirdOctaves.Length).OrderBy(i => Math.Abs(Math.Log(ThirdOctaves[i] / frequency))).First();
            return ThirdOctaves.Select((x, i) => i == band ? Math.Max(level, FloorLevel) : FloorLevel).ToArray();
        }

        private static int Hundredths(double level) => (int)Math.Round(level * 100);

        /// <summary>"6.3 Hz", "800 Hz", "1 kHz", "1.25 kHz".</summary>
        private static string Label(double frequency) => frequency < 1000
            ? frequency.ToString(CultureInfo.InvariantCulture) + " Hz"
            : (frequency / 1000).ToString(CultureInfo.InvariantCulture) + " kHz";

        private static HttpResponseMessage Reply(HttpStatusCode code, JsonObject json) => new HttpResponseMessage(code)
        {
            Content = new StringContent(json.ToString(), Encoding.UTF8, "application/json")
        };
    }
}
