/*
 * Drives a sound level meter over HTTP, authenticating every request with a Basic authorization
 * header built once in the constructor. Connect must be awaited first: it loads a template, sets
 * third-octave bandwidth and the input channel, then reads the device's band labels into a list
 * sorted by frequency. Tone and narrow-band measurements map a frequency to an index in that list
 * and read that element from each polled band array; the broadband measurement polls a single
 * integer. All three poll about once a second and average the results. Failures and cancellations
 * come back as false, NaN, int.MaxValue or an empty array rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RALNOFEN.Logging;
using RALNOFEN.Web;
using RALNOFEN.Web.Utility;
using LightJson;
using UnityEngine;
using UnityEngine.Networking;

namespace Integrations.SLM
{
    public class SoundLevelMeter
    {
        private readonly string ipAddress;

        /// <summary>
        /// Holds only the Basic authorization header, the base64 of the UTF-8 text
        /// "userName:password", and is shared by every PUT and POST.
        /// </summary>
        private readonly IDictionary<string, string> headers;
        /// <summary>
        /// Compact JSON that answers the device's QueryUser prompt with "Yes"; it is sent as the
        /// body of the reset command.
        /// </summary>
        private readonly string confirmBody;

        /// <summary>
        /// When false, LogDebug writes nothing and the other log methods write only to the Unity
        /// console, so the file logger is never created.
        /// </summary>
        private readonly bool exhaustiveLogging;

        private LocalLogger _logger;
        /// <summary>
        /// Created lazily on the first file write, which happens only when exhaustiveLogging is
        /// true.
        /// </summary>
        private LocalLogger Logger => _logger ??= new LocalLogger(
            "PodLogs",
            "SLM");

        /// <summary>
        /// Filled and sorted ascending by GetFrequencies during Connect. GetIndexOfBestFit depends
        /// on that order, and the indices it returns are used directly as positions in the polled
        /// band arrays.
        /// </summary>
        private readonly List<FrequencyValue> frequencyValues = new();

        /// <summary>
        /// Pairs a device band label with its frequency in hertz, parsed from the label's unit
        /// suffix.
        /// </summary>
        private struct FrequencyValue
        {
            public double frequency;
            public string label;

            public FrequencyValue(string label)
            {
                // e.g. 2 kHz becomes 2000, 200 Hz becomes 200
                this.label = label;
                // Accepts only the suffixes " Hz" and " kHz", with a space before the unit and an
                // invariant-culture number. For example, "31.5 Hz" gives 31.5 and "1.25 kHz" gives
                // 1250. Anything else throws, which GetFrequencies catches and turns into a failed
                // Connect.
                if (label.EndsWith(" Hz"))
                    frequency = double.Parse(label.Substring(0, label.Length - 3), CultureInfo.InvariantCulture);
                else if (label.EndsWith(" kHz"))
                    frequency = 1000 * double.Parse(label.Substring(0, label.Length - 4), CultureInfo.InvariantCulture);
                else
                    throw new Exception("Unable to pase Frequency Label: " + label);
            }
        }

        /// <summary>
        /// Only builds the headers and the confirm body; no request is sent until Connect.
        /// </summary>
        public SoundLevelMeter(string ipAddress, string userName, string password, bool exhaustiveLogging)
        {
            this.ipAddress = ipAddress;
            this.exhaustiveLogging = exhaustiveLogging;

            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}"));

            headers = new Dictionary<string, string>
            {
                { "authorization", $"Basic {base64}" }
            };

            var jsonConfirm = new JsonObject
            {
                ["QueryUser"] = new JsonArray
                {
                    new JsonObject
                    {
                        ["QueryAnswer"] = "Yes"
                    }
                }
            };

            confirmBody = jsonConfirm.ToString(buildFormatted: false);

            LogDebug($"SLM Instantiated for ip {ipAddress}");
        }

        /// <summary>
        /// Runs three steps in order: load the template, set bandwidth and channel, then fetch the
        /// band labels. Returns true only if all three succeed; a cancellation falls through to the
        /// final false.
        /// </summary>
        public async Task<bool> Connect(string channel, CancellationToken cancellationToken)
        {
            try
            {
                LogDebug($"SLM connecting to channel {channel}");
                var jsonBandwidth = new JsonObject
                {
                    ["Value"] = "\\CPB",
                };
                var bodyBandwidth = jsonBandwidth.ToString(buildFormatted: false);
                WebRequestResponse result;

                // Load CPB to get a full octave third slope corrected LZeq
                try
                {
                    // Put logs and rethrows, so any exception here, cancellation included, is
                    // caught and ends Connect with false.
                    result = await Put("/Remote/Commands/LoadTemplateCommand", bodyBandwidth, cancellationToken);
                }
                catch (Exception ex)
                {
                    LogError($"Connect LoadTemplateCommand Exception: {ex}");
                    return false;
                }

                if (result.Result != UnityWebRequest.Result.Success)
                {
                    // A 400 is not treated as a failure. The method waits five seconds, a delay
                    // the token cannot cancel, and then goes on to set parameters.
                    if (result.StatusCode == 400)
                    {
                        LogWarning(
                            $"Connect SLM technically responded with error code 400, but it often completes anyway. Waiting.");
                        await Task.Delay(5000);
                    }
                    else
                    {
                        LogWarning($"Connect LoadTemplateCommand Error: {result.Error}");
                        return false;
                    }
                }

                var parametersArray = new JsonArray
                {
                    new JsonObject { ["Name"] = "CPBBandwidth", ["Value"] = "ThirdOctaves" },
                    new JsonObject { ["Name"] = "ChannelUsed", ["Value"] = channel },
                };

                // The channel string is passed to the device unchanged as the ChannelUsed value.
                var setParamsTask = SetParams(parametersArray, cancellationToken);
                if (!await setParamsTask)
                {
                    LogError("ERROR: Failed to set params.");
                    return false;
                }

                var getFrequenciesTask = GetFrequencies(cancellationToken);
                if (!await getFrequenciesTask)
                {
                    LogError("ERROR: Failed to get frequencies.");
                    return false;
                }

                LogDebug("Connection Success");
                return true;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"Connecting to SLM");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Wraps the given name/value array as a "Parameters" object and sends it in a PUT to
        /// /Remote/Setup; any non-success result gives false.
        /// </summary>
        private async Task<bool> SetParams(JsonArray parameters, CancellationToken cancellationToken)
        {
            try
            {
                var jsonSetParams = new JsonObject
                {
                    ["Parameters"] = parameters,
                };

                var setParamsBody = jsonSetParams.ToString(buildFormatted: false);

                // Send over parameters
                var result = await Put("/Remote/Setup", setParamsBody, cancellationToken);
                if (result.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"SetParams PUT Setup Command Error: {result.Error}");
                    return false;
                }

                LogDebug($"SetParams Success");

                return true;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"SetParams");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Asks the setup endpoint for the value domains of two parameters and turns their labels
        /// into the sorted frequencyValues list.
        /// </summary>
        private async Task<bool> GetFrequencies(CancellationToken cancellationToken)
        {
            try
            {
                // Cleared before the request, so a failure later in this method leaves the list
                // empty or partly filled until the next successful call.
                frequencyValues.Clear();
                var jsonSetParams = new JsonObject
                {
                    ["ValueDomain"] = true,
                    ["EnumAsInt"] = false,
                    ["Parameters"] = new JsonArray
                    {
                        new JsonObject { ["Name"] = "LACZeqLowerFrequency" },
                        new JsonObject { ["Name"] = "LACZeqHigherFrequency" },
                    }
                };
                var bodySetParams = jsonSetParams.ToString(buildFormatted: false);

                var result = await Post("/Remote/Setup", bodySetParams, "application/json", cancellationToken);
                if (result.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"GetFrequencies POST Setup Command Error: {result.Error}");
                    return false;
                }

                // The cast throws if the body is not a JSON object, and the general catch then
                // returns false.
                var response = (JsonObject)result.DownloadAsJsonValue;
                if (!response.ContainsKey("Parameters"))
                {
                    LogWarning($"GetFrequencies POST Setup Command Error: No Data Received");
                    return false;
                }

                var parameters = (JsonObject)null;
                var parametersHigh = (JsonObject)null;
                // Other parameter names are logged and skipped; if a name repeats, the last entry
                // wins.
                foreach (var param in response["Parameters"].AsJsonArray)
                {
                    var parameter = (JsonObject)param;
                    if (parameter["Name"] == "LACZeqLowerFrequency")
                    {
                        parameters = parameter;
                    }
                    else if (parameter["Name"] == "LACZeqHigherFrequency")
                    {
                        parametersHigh = parameter;
                    }
                    else
                    {
                        LogWarning($"GetFrequencies POST Setup Command Error: Received unexpected parameter {parameter["Name"]}");
                    }
                }

                // Both entries are required; if either is missing, the call fails.
                if (parameters == null || parametersHigh == null)
                {
                    LogError("GetFrequencies POST Setup Command Error: Failed to receive all expected frequency data.");
                    return false;
                }

                var addedThirdOctaveFrequencies = new HashSet<string>();
                // Every lower-domain label is added, including repeats within that list. The set
                // records them so that the higher domain adds only labels not already present.
                foreach (var valueLabel in parameters["ValueDomain"].AsJsonArray)
                {
                    var valueLabelString = (string)valueLabel;
                    frequencyValues.Add(new FrequencyValue(valueLabelString));
                    addedThirdOctaveFrequencies.Add(valueLabelString);
                }

                // For example, lower ["20 Hz", "1 kHz"] and higher ["1 kHz", "2 kHz"] give 20,
                // 1000 and 2000 after sorting.
                foreach (var valueLabel in parametersHigh["ValueDomain"].AsJsonArray)
                {
                    var valueLabelString = (string)valueLabel;
                    if (addedThirdOctaveFrequencies.Add(valueLabelString))
                        frequencyValues.Add(new FrequencyValue(valueLabelString));
                }

                // Sort all frequency values based on their actual frequency value.
                frequencyValues.Sort((x, y) => x.frequency.CompareTo(y.frequency));

                LogDebug($"GetFrequencies success.");
                return true;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"Retrieving frequencies");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads one named value from /Remote/Data. int.MaxValue is the failure sentinel for a
        /// non-success response, a missing Parameters or Value, a non-integer value, cancellation
        /// or any exception.
        /// </summary>
        private async Task<int> GetIntData(string name, CancellationToken cancellationToken)
        {
            try
            {
                var jsonData = new JsonObject
                {
                    ["Value"] = true,
                    ["Parameters"] = new JsonArray
                    {
                        new JsonObject { ["Name"] = name }
                    }
                };
                var body = jsonData.ToString(buildFormatted: false);

                var result = await Post("/Remote/Data", body, "application/json", cancellationToken);
                if (result.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"GetIntData POST Data Command Error: {result.Error}");
                    return int.MaxValue;
                }

                var response = (JsonObject)result.DownloadAsJsonValue;
                if (!response.ContainsKey("Parameters"))
                {
                    LogWarning($"GetIntData POST Data Command Error: No Data Received");
                    return int.MaxValue;
                }

                // Only the first entry of Parameters is read; an empty array throws and ends in
                // the general catch.
                var parameter = (JsonObject)response["Parameters"].AsJsonArray[0];
                if (!parameter.ContainsKey("Value"))
                {
                    LogWarning($"GetIntData POST Data Command Error: Expected Int, Received No Value");
                    return int.MaxValue;
                }

                if (!parameter["Value"].IsInteger)
                {
                    LogWarning($"GetIntData POST Data Command Error: Expected Int received {parameter["Value"].Type}");
                    return int.MaxValue;
                }

                LogDebug($"GetIntData \"{name}\" success.");
                return parameter["Value"].AsInteger;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"GetIntData \"{name}\"");
                return int.MaxValue;
            }

            return int.MaxValue;
        }

        /// <summary>
        /// Sends the same request as GetIntData but expects the value to be a JSON array, and
        /// returns an empty array as its failure sentinel.
        /// </summary>
        private async Task<int[]> GetIntArrayData(string name, CancellationToken cancellationToken)
        {
            try
            {
                var jsonData = new JsonObject
                {
                    ["Value"] = true,
                    ["Parameters"] = new JsonArray
                    {
                        new JsonObject { ["Name"] = name }
                    }
                };
                var body = jsonData.ToString(buildFormatted: false);

                var result = await Post("/Remote/Data", body, "application/json", cancellationToken);
                if (result.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"GetIntArrayData POST Data Command Error: {result.Error}");
                    return Array.Empty<int>();
                }

                var response = (JsonObject)result.DownloadAsJsonValue;
                if (!response.ContainsKey("Parameters"))
                {
                    LogWarning($"GetIntArrayData POST Data Command Error: No Data Received");
                    return Array.Empty<int>();
                }

                var parameter = (JsonObject)response["Parameters"].AsJsonArray[0];
                if (!parameter.ContainsKey("Value"))
                {
                    LogWarning($"GetIntArrayData POST Data Command Error: Expected Int, Received No Value");
                    return Array.Empty<int>();
                }

                if (!parameter["Value"].IsJsonArray)
                {
                    LogWarning($"GetIntArrayData POST Data Command Error: Expected Int received {parameter["Value"].Type}");
                    return Array.Empty<int>();
                }

                // Each element is read with AsInteger, so the result keeps the device's order and
                // length.
                var values = parameter["Value"].AsJsonArray;
                var result2 = new int[values.Count];
                for (var i = 0; i < values.Count; i++)
                    result2[i] = values[i].AsInteger;

                LogDebug($"GetIntArrayData \"{name}\" success.");
                return result2;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"GetIntArrayData \"{name}\"");
                return Array.Empty<int>();
            }

            return Array.Empty<int>();
        }

        /// <summary>
        /// Scans the ascending list for an exact match or the first band above the frequency, then
        /// chooses between that band and the one below by ratio, that is, by distance on a log
        /// scale.
        /// </summary>
        private int GetIndexOfBestFit(double frequency)
        {
            // Needs to find the third octave value that it's closest to.
            var i = 0;
            for (; i < frequencyValues.Count; i++)
            {
                if (frequencyValues[i].frequency == frequency)
                    return i;
                if (frequencyValues[i].frequency > frequency)
                    break;
            }

            // Below the lowest band, or with an empty list, index 0 is returned; above the highest
            // band, the last index is returned.
            if (i == 0)
                return 0;
            if (i == frequencyValues.Count)
                return i - 1;

            // Example: with neighbours 800 and 1000 and a frequency of 900, the ratios are 900/800
            // = 1.125 and 1000/900 ≈ 1.111, so the upper band wins. An exact tie goes to the lower
            // band.
            if (frequency / frequencyValues[i - 1].frequency <= frequencyValues[i].frequency / frequency)
                return i - 1;
            return i;
        }

        /// <summary>
        /// Polls the band array about once a second and averages the level of the best-fit band;
        /// NaN means there were no readings or an error occurred.
        /// </summary>
        public async Task<double> GetToneLevelSPL(double frequency, double duration, CancellationToken cancellationToken)
        {
            // Find the band of best fit for whatever complex tone we're sending.
            try
            {
                var index = GetIndexOfBestFit(frequency);

                var lastMeasurements = new List<double>();

                var totalWaitTime = 0.0;
                while (totalWaitTime < duration)
                {
                    // The one-second wait honours the token, so cancelling ends the loop through
                    // the cancellation catch and returns NaN.
                    await Task.Delay(1000, cancellationToken);
                    var slmDataTask = GetIntArrayData("CPBLACZF(100ms)", cancellationToken);
                    // A request that takes longer than two seconds is abandoned for that round and
                    // adds no time, so the loop runs until enough responses arrive or the token
                    // cancels.
                    if (await Task.WhenAny(slmDataTask, Task.Delay(2000)) == slmDataTask)
                    {
                        // Time is counted per response rather than measured, so a duration of 3
                        // takes three answered polls. An empty array still counts toward the time
                        // but adds no reading.
                        totalWaitTime += 1;
                        var levels = slmDataTask.Result;
                        // Raw integers are divided by 100, so 6523 becomes 65.23. An array shorter
                        // than index + 1 throws, and the method returns NaN.
                        if (levels.Length != 0)
                            lastMeasurements.Add(levels[index] / 100d);
                    }
                }

                if (lastMeasurements.Count == 0)
                {
                    return double.NaN;
                }

                // Plain arithmetic mean of the stored decibel values.
                var result = lastMeasurements.Average();

                Log($"Tone {frequency} Hz: {result}dB SPL");
                return result;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"GetToneLevel {frequency} Hz {duration} s");
                return double.NaN;
            }

            return double.NaN;
        }

        /// <summary>
        /// Sends an empty JSON object to the PauseContinue command and returns true only on a
        /// successful response.
        /// </summary>
        private async Task<bool> ToggleRecording(CancellationToken cancellationToken)
        {
            try
            {
                var pauseContinueResult = await Put("/Remote/Commands/PauseContinue", "{}", cancellationToken);
                if (pauseContinueResult.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"ToggleRecording PUT PauseContinue command error: {pauseContinueResult.Error}");
                    return false;
                }

                return true;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"ToggleRecording");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Issues the reset command with the pre-built confirmation body.
        /// </summary>
        private async Task<bool> ResetRecording(CancellationToken cancellationToken)
        {
            try
            {
                var resetRecordingResult = await Put("/Remote/Commands/Reset", confirmBody, cancellationToken);
                if (resetRecordingResult.Result != UnityWebRequest.Result.Success)
                {
                    LogWarning($"ResetRecording PUT PauseContinue command error: {resetRecordingResult.Error}");
                    return false;
                }

                return true;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"ResetRecording");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns false only for a failed reset or an unexpected exception; a cancellation falls
        /// through to true.
        /// </summary>
        public async Task<bool> CleanUpRecording(CancellationToken cancellationToken)
        {
            try
            {
                var success = await ResetRecording(cancellationToken);
                if (!success)
                {
                    return false;
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"CleanUpRecording");
                return false;
            }

            return true;
        }

        public async Task<double> GetNarrowBandLevelSPL(
            double lowerFrequency,
            double upperFrequency,
            double duration,
            CancellationToken cancellationToken)
        {
            // Center Frequencies should the the square root of (upper * lower).
            try
            {
                // For example, edges of 707 and 1414 give about 999.8, which GetIndexOfBestFit
                // then maps to the nearest band.
                var centerFrequency = Math.Sqrt(lowerFrequency * upperFrequency);

                var index = GetIndexOfBestFit(centerFrequency);

                var lastMeasurements = new List<double>();

                var totalWaitTime = 0.0;
                // Uses the same polling, two-second cutoff and averaging as GetToneLevelSPL,
                // reading the band at the centre frequency's index.
                while (totalWaitTime < duration)
                {
                    await Task.Delay(1000, cancellationToken);
                    var slmDataTask = GetIntArrayData("CPBLACZF(100ms)", cancellationToken);
                    if (await Task.WhenAny(slmDataTask, Task.Delay(2000)) == slmDataTask)
                    {
                        totalWaitTime += 1;
                        var levels = slmDataTask.Result;
                        if (levels.Length != 0)
                            lastMeasurements.Add(levels[index] / 100d);
                    }
                }

                if (lastMeasurements.Count == 0)
                {
                    return double.NaN;
                }

                var result = lastMeasurements.Average();

                Log($"NarrowBand {lowerFrequency} Hz to {upperFrequency} Hz: {result}dB SPL");
                return result;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"GetNarrowBandLevel {lowerFrequency} Hz to {upperFrequency} Hz {duration}s");
                return double.NaN;
            }

            return double.NaN;
        }

        /// <summary>
        /// Polls the single LACF value instead of the band array, and otherwise follows the same
        /// one-second loop and two-second cutoff.
        /// </summary>
        public async Task<double> GetBroadBandLevelSPL(double duration, CancellationToken cancellationToken)
        {
            try
            {
                var lastMeasurements = new List<double>();

                var totalWaitTime = 0.0;
                while (totalWaitTime < duration)
                {
                    await Task.Delay(1000, cancellationToken);
                    var slmDataTask = GetIntData("LACF(100ms)", cancellationToken);
                    if (await Task.WhenAny(slmDataTask, Task.Delay(2000)) == slmDataTask)
                    {
                        totalWaitTime += 1;
                        var value = slmDataTask.Result;
                        // int.MaxValue is GetIntData's failure sentinel, so such rounds count
                        // toward the time but add no reading.
                        if (value != int.MaxValue)
                            lastMeasurements.Add(value / 100d);
                    }
                }

                if (lastMeasurements.Count == 0)
                {
                    return double.NaN;
                }

                var result = lastMeasurements.Average();

                Log($"BroadBand: {result}dB SPL");
                return result;
            }
            catch (TaskCanceledException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, $"GetBroadBandLevel {duration} s");
                return double.NaN;
            }

            return double.NaN;
        }

        /// <summary>
        /// Builds a plain http URI from the stored address and the endpoint path, then sends the
        /// body with the shared headers and the caller's token.
        /// </summary>
        private async Task<WebRequestResponse> Put(string endpoint, string body, CancellationToken cancellationToken)
        {
            var uri = $"http://{ipAddress}{endpoint}";
            if (exhaustiveLogging)
            {
                LogDebug($"PUT '{uri}' '{body}'");
            }

            try
            {
                var t = await Rest.PutRequestAsync(
                    uri,
                    headers,
                    body,
                    toMainThread: false,
                    cancellationToken: cancellationToken);

                return t;
            }
            // Note: For some reason, if you don't rethrow, you get unobserved exceptions.
            // Router form throws TaskCanceledExceptions, which pops up in the debugger.
            // While this is not a fatal error, the upstream handling is better,
            // which is why we re-throw whatever exception it is.
            // Couldn't find a way to suppress these easily.
            catch (Exception ex)
            {
                LogError(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Adapts the callback-based PostRequest to a task through a TaskCompletionSource that the
        /// callback completes.
        /// </summary>
        private Task<WebRequestResponseWithHandler> Post(string endpoint, string body, string contentType, CancellationToken cancellationToken)
        {
            var webRequestCompleted = new TaskCompletionSource<WebRequestResponseWithHandler>();

            var uri = $"http://{ipAddress}{endpoint}";
            if (exhaustiveLogging)
            {
                LogDebug($"POST '{uri}' '{body}'");
            }

            // The request is not given the token, so cancelling only ends the wait. If the
            // callback never fires, the task ends only through cancellation.
            Rest.PostRequest(uri, headers, body, contentType,
                (WebRequestResponseWithHandler wrr) =>
                {
                    webRequestCompleted.SetResult(wrr);
                });

            // The continuation is cancelled if the token fires before the result arrives;
            // otherwise it runs synchronously and returns the same response object.
            return webRequestCompleted.Task.ContinueWith(
                t =>
                {
                    return t.GetAwaiter().GetResult();
                }, cancellationToken, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        /// <summary>
        /// Debug lines go only to the log file, and only when exhaustiveLogging is set.
        /// Continuation lines of multi-line text get a four-space indent.
        /// </summary>
        private void LogDebug(string line)
        {
            if (!exhaustiveLogging)
                return;
            Logger.PushLine($"[{DateTime.Now:MM/dd/yyyy HH:mm:ss K}] {line.Replace("\n", "\n    ")}");
        }

        /// <summary>
        /// Log, LogWarning and LogError always write to the Unity console with an "SLM: " prefix,
        /// and add a timestamped file line only when exhaustiveLogging is set.
        /// </summary>
        private void Log(string line)
        {
            Debug.Log("SLM: " + line);
            if (!exhaustiveLogging)
                return;
            Logger.PushLine($"[{DateTime.Now:MM/dd/yyyy HH:mm:ss K}] {line.Replace("\n", "\n    ")}");
        }

        private void LogWarning(string line)
        {
            Debug.LogWarning("SLM: " + line);
            if (!exhaustiveLogging)
                return;
            Logger.PushLine($"[{DateTime.Now:MM/dd/yyyy HH:mm:ss K}] {line.Replace("\n", "\n    ")}");
        }

        private void LogError(string line)
        {
            Debug.LogError("SLM: " + line);
            if (!exhaustiveLogging)
                return;
            Logger.PushLine($"[{DateTime.Now:MM/dd/yyyy HH:mm:ss K}] {line.Replace("\n", "\n    ")}");
        }

        /// <summary>
        /// The file entry, written only in exhaustive mode, is a header line followed by indented
        /// Message, Source and Trace sections, each added only when non-empty.
        /// </summary>
        private void LogException(Exception ex, string context)
        {
            Debug.LogWarning($"SLM Exception caught for context {context}: {ex}"); // Always send this to the Unity console.
            if (!exhaustiveLogging)
                return;
            var lines = new List<string>
            {
                $"[{DateTime.Now:MM/dd/yyyy HH:mm:ss K}] Exception caught for context: {context}"
            };
            if (!string.IsNullOrEmpty(ex.Message))
            {
                lines.Add("  Message:");
                lines.Add(IndentString(ex.Message));
            }

            if (!string.IsNullOrEmpty(ex.Source))
            {
                lines.Add("  Source:");
                lines.Add(IndentString(ex.Source));
            }

            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                lines.Add("  Trace:");
                lines.Add(IndentString(ex.StackTrace));
            }

            Logger.PushLines(lines.ToArray());
        }

        /// <summary>
        /// Indents the first line, and every line after a newline, by four spaces.
        /// </summary>
        private static string IndentString(string input)
        {
            return "    " + input.Replace("\n", "\n    ");
        }
    }
}
