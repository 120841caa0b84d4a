/*
 * Builds a panel that lists downloadable modules and offers three ways to fetch batteries: a
 * standard set, a battery entered by name, and the batteries named by a server code. Awake creates
 * the rows from prefabs and maps each module button to its ModuleType. UpdateButtonStates reads
 * that map and the download cache to relabel the buttons, and it also drives the standard-battery
 * button from batteryDownloadState. For the standard set, a manifest is fetched on first focus and
 * its Version is compared with SystemSettings.StandardDataVersion. The battery and assessment
 * callbacks set two flags, and the refresh finishes the update once both are set. The named and
 * server-code paths loop, downloading missing batteries and their sub-batteries, with up to
 * MAX_RETRIES attempts per round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Web;
using RALNOFEN.Web.Utility;
using LightJson;
using LightJson.Serialization;
using Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from SubFrame and overrides its focus hooks. All rows are created once in Awake, and
/// their labels are refreshed on focus and after each download.
/// </summary>
public class ModulesUI : SubFrame
{
    [Header("Standard Batteries Button")]
    [SerializeField] private Button standardBatteriesButton;

    [Header("Study Batteries Button")]
    [SerializeField] private Button studyBatteriesButton;

    [Header("Server Code Batteries Button")]
    [SerializeField] private Button serverCodeBatteriesButton;

    [Header("Module UI")]
    [SerializeField] private GameObject moduleUIParent;
    [SerializeField] private GameObject moduleGroupPrefab;
    [SerializeField] private GameObject moduleRowPrefab;
    [SerializeField] private GameObject moduleRowLabelPrefab;
    [SerializeField] private GameObject moduleRowButtonPrefab;

    /// <summary>
    /// Progress of the standard battery update. MAX doubles as the error state: a failed manifest
    /// request, a manifest parse failure or a missing manifest all set it, and the standard button
    /// then reads Download Error.
    /// </summary>
    private enum BatteryDownloadState
    {
        Unchecked,
        Checking,
        Available,
        Downloading,
        UpToDate,
        MAX
    }

    /// <summary>
    /// Only the Unchecked value makes FocusAcquired request the manifest.
    /// </summary>
    private BatteryDownloadState batteryDownloadState = BatteryDownloadState.Unchecked;

    /// <summary>
    /// Guards DownloadModuleAsync against a second click while that button's download runs. The
    /// button is added before the await and removed after it.
    /// </summary>
    private readonly HashSet<Button> activeDownloads = new HashSet<Button>();

    /// <summary>
    /// The manifest is expected to hold an integer Version and the string arrays Batteries and
    /// Assessments.
    /// </summary>
    private const string MANIFEST_ADDRESS =
        "https://assets.example/PART/Standards/manifest.json";

    /// <summary>
    /// Holds the parsed manifest only while an update is available or running. It is nulled when
    /// the data is already current, on a parse error and after completion, and
    /// DownloadStandardBatteries refuses to run without it.
    /// </summary>
    private JsonObject onlineManifest = null;
    /// <summary>
    /// Set by the battery and assessment download callbacks. When both are true while the state is
    /// Downloading, UpdateButtonStates completes the update.
    /// </summary>
    private bool downloadedBatteries = false;
    private bool downloadedAssessments = false;

    /// <summary>
    /// Buttons in this list are skipped by UpdateButtonStates, so their labels and interactable
    /// flags are left as they are.
    /// </summary>
    private List<Button> activeButtons = new List<Button>();
    /// <summary>
    /// Filled in Awake with one entry per module button. The Download All button has no entry, so
    /// refreshes never relabel it.
    /// </summary>
    private Dictionary<Button, ModuleType> buttonToModuleType = new Dictionary<Button, ModuleType>();

    /// <summary>
    /// Upper bound on attempts for each download round in the battery and protocol loops.
    /// </summary>
    private const int MAX_RETRIES = 5;

    private void Awake()
    {
        // Created before the library groups, so it is the first child of moduleUIParent.
        GameObject allModuleGroupPrefab = Instantiate(moduleGroupPrefab, moduleUIParent.transform);
        allModuleGroupPrefab.name = "DownloadAllModulesGroup";
        // The group prefab must contain a VerticalLayoutGroup, because rows are parented to its
        // transform.
        Transform allLayoutGroupTransform = allModuleGroupPrefab.GetComponentInChildren<VerticalLayoutGroup>().transform;
        Transform rowTransform = Instantiate(moduleRowPrefab, allLayoutGroupTransform).transform;
        // The minimum row height matches the 80-unit button height set below.
        rowTransform.gameObject.AddComponent<LayoutElement>().minHeight = 80;

        var button = Instantiate(moduleRowButtonPrefab, rowTransform).GetComponent<Button>();
        button.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 80);
        // Collects the downloadables of every ModuleType from CoordinateResponse_EN up to but not
        // including MAX and downloads them as one batch. Any enum value declared before
        // CoordinateResponse_EN is left out. All labels are refreshed afterwards.
        button.onClick.AddListener(async () =>
        {
            List<Downloadable.IDownloadable> downloadables = new List<Downloadable.IDownloadable>();
            for (ModuleType adder = ModuleType.CoordinateResponse_EN; adder < ModuleType.MAX; ++adder)
            {
                downloadables.AddRange(ModulesInitializer.Instance.GetModuleDownloadables(adder));
            }
            // The success flag is ignored here because DownloadModule has already shown a warning
            // on failure.
            await DownloadModule(downloadables);
            
            UpdateButtonStates();
        });
        button.GetComponentInChildren<Text>().text = "Download All";

        var label = Instantiate(moduleRowLabelPrefab, rowTransform).GetComponentInChildren<Text>();
        label.color = Color.black;
        label.text = "Download All Modules";
        label.gameObject.AddComponent<LayoutElement>().minHeight = 60;

        // One group per library, named from the library's runtime type. For example, a library of
        // class Foo gives a group named FooGroup.
        foreach (var library in ModulesInitializer.Instance.GetAllModuleLibraries())
        {
            GameObject newModuleGroupPrefab = Instantiate(moduleGroupPrefab, moduleUIParent.transform);
            newModuleGroupPrefab.name = library.GetType().Name + "Group";
            Transform layoutGroupTransform = newModuleGroupPrefab.GetComponentInChildren<VerticalLayoutGroup>().transform;
            foreach (var module in library.AvailableModules)
            {
                Transform myRowTransform = Instantiate(moduleRowPrefab, layoutGroupTransform).transform;
                myRowTransform.gameObject.AddComponent<LayoutElement>().minHeight = 80;
                
                var myButton = Instantiate(moduleRowButtonPrefab, myRowTransform).GetComponent<Button>();
                myButton.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 80);
                var myLabel = Instantiate(moduleRowLabelPrefab, myRowTransform).GetComponentInChildren<Text>();
                myLabel.color = Color.black;
                myLabel.gameObject.AddComponent<LayoutElement>().minHeight = 60;

                // This entry is how both the refresh and the click handler find the module that a
                // button belongs to.
                buttonToModuleType[myButton] = module.Type;

                myLabel.text = module.Name;
                // myButton is declared inside the loop body, so each listener captures its own
                // button.
                myButton.onClick.AddListener(async () => { await DownloadModuleAsync(myButton); });
            }
        }
        
        standardBatteriesButton.onClick.AddListener(DownloadStandardBatteries);
        studyBatteriesButton.onClick.AddListener(DownloadStudyBatteries);
        serverCodeBatteriesButton.onClick.AddListener(DownloadServerCodeBatteries);
    }

    /// <summary>
    /// The manifest is requested at most once while the state is Unchecked. If system
    /// initialization has not finished, the label refresh waits in a coroutine instead of running
    /// now.
    /// </summary>
    public override void FocusAcquired()
    {
        if (batteryDownloadState == BatteryDownloadState.Unchecked)
        {
            CheckBatteryDownloads();
        }

        if (!SystemInitializer.InitializationComplete)
        {
            StartCoroutine(UpdateButtonStatesCoroutine());
            return;
        }
        
        UpdateButtonStates();
    }

    public override void FocusLost() {}
    
    /// <summary>
    /// WaitUntil re-evaluates the condition each frame and resumes once initialization reports
    /// complete.
    /// </summary>
    private IEnumerator UpdateButtonStatesCoroutine()
    {
        yield return new WaitUntil(() => SystemInitializer.InitializationComplete);
        UpdateButtonStates();
    }

    /// <summary>
    /// For each mapped module, a button with no downloadables is disabled as Not Available.
    /// Otherwise it reads Redownload when every download URL is cached, and Download if any is not;
    /// for example, three files with two cached gives Download. The battery switch then sets the
    /// standard button. The download callbacks call this method, which is how a finished update
    /// gets completed.
    /// </summary>
    private void UpdateButtonStates()
    {
        foreach (KeyValuePair<Button, ModuleType> buttonPair in buttonToModuleType)
        {
            Button button = buttonPair.Key;
            ModuleType type = buttonPair.Value;
            
            if (activeButtons.Contains(button))
            {
                continue;
            }
            
            var downloadables = ModulesInitializer.Instance.GetModuleDownloadables(type);
            if (downloadables == null || downloadables.Count == 0)
            {
                button.interactable = false;
                button.GetComponentInChildren<Text>().text = "Not Available";
            }
            else
            {
                // All() would return true for an empty list, but the branch above has already
                // handled empty and null lists.
                var allModuleContentsCached = downloadables.All(downloadable => Core.DownloadManager.CacheUtility.IsCached(null, downloadable.DownloadURL));
                button.GetComponentInChildren<Text>().text = allModuleContentsCached ? "Redownload" : "Download";
                button.interactable = true;
            }
        }

        switch (batteryDownloadState)
        {
            case BatteryDownloadState.Unchecked:
            case BatteryDownloadState.Checking:
                standardBatteriesButton.interactable = false;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Checking...";
                break;
            case BatteryDownloadState.Available:
                standardBatteriesButton.interactable = true;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Update";
                break;
            case BatteryDownloadState.Downloading:
                // Completion is detected here rather than in the callbacks: whichever callback
                // finishes last triggers a refresh that sees both flags set.
                if (downloadedBatteries && downloadedAssessments)
                {
                    CompleteBatteryDownloads();
                    break;
                }
                standardBatteriesButton.interactable = false;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Updating...";
                break;
            case BatteryDownloadState.UpToDate:
                standardBatteriesButton.interactable = false;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Updated";
                break;
            case BatteryDownloadState.MAX:
                standardBatteriesButton.interactable = false;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Download Error";
                break;
            default:
                Debug.LogError(string.Format("Unexpected batteryDownloadState: {0}", batteryDownloadState));
                standardBatteriesButton.interactable = false;
                standardBatteriesButton.GetComponentInChildren<Text>().text = "Updated";
                break;
        }
    }

    /// <summary>
    /// Starts the batch with a config that extracts the downloaded contents, then awaits the
    /// config's completion. On failure it shows config.DownloadError in a warning and returns
    /// false; otherwise it returns true.
    /// </summary>
    private async Task<bool> DownloadModule(List<Downloadable.IDownloadable> downloadables)
    {
        ModulesUIDownloadConfig config = new ModulesUIDownloadConfig(extractContents: true);
        Core.DownloadManager.DownloadManager.Instance.StartDownloads(downloadables, null, "", config);
        if (!await config.WaitForCompletionAsync())
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Download Error",
                $"There was an error downloading module.\n\n{config.DownloadError}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores clicks on a button whose download is already running. The button is disabled and
    /// shows Downloading... until the await ends, then reads Redownload on success or Download on
    /// failure and is re-enabled.
    /// </summary>
    private async Task DownloadModuleAsync(Button button)
    {
        if (activeDownloads.Contains(button))
        {
            return;
        }

        if (!buttonToModuleType.TryGetValue(button, out ModuleType type))
        {
            Debug.LogError("Button " + button.name + " does not have a module type assigned.");
            return;
        }
        
        var buttonText = button.GetComponentInChildren<Text>();
        
        activeDownloads.Add(button);
        button.interactable = false;
        buttonText.text = "Downloading...";

        var success = await DownloadModule(ModulesInitializer.Instance.GetModuleDownloadables(type));
        buttonText.text = success ? "Redownload" : "Download";
        button.interactable = true;
        activeDownloads.Remove(button);
    }

    private void CheckBatteryDownloads()
    {
        // The request is asynchronous, and its result arrives in AcquiredBatteryManifest.
        Rest.GetRequest(MANIFEST_ADDRESS, AWSServer.Header(), AcquiredBatteryManifest);
    }

    /// <summary>
    /// For example, with a stored version of 3, a manifest Version of 4 gives Available and an
    /// Update button. A Version of 3 or lower gives UpToDate and discards the manifest. A
    /// non-object body or a missing Version throws into the catch, which sets MAX.
    /// </summary>
    private void AcquiredBatteryManifest(WebRequestResponseWithHandler response)
    {
        if (response.HasError)
        {
            Debug.LogError("Battery Download Error: " + response.Error);
            batteryDownloadState = BatteryDownloadState.MAX;
            UpdateButtonStates();
            return;
        }

        try
        {
            onlineManifest = (JsonObject)response.DownloadAsJsonValue;

            if (SystemSettings.StandardDataVersion < onlineManifest["Version"].AsInteger)
            {
                batteryDownloadState = BatteryDownloadState.Available;
            }
            else
            {
                batteryDownloadState = BatteryDownloadState.UpToDate;
                onlineManifest = null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Manifest Parse Error: {e.Message}");
            batteryDownloadState = BatteryDownloadState.MAX;
            onlineManifest = null;
        }
        
        UpdateButtonStates();
    }

    /// <summary>
    /// Each manifest name gets a .json suffix, so "A" becomes "A.json".
    /// </summary>
    private void DownloadStandardBatteries()
    {
        if (onlineManifest == null)
        {
            Debug.LogError("Manifest Download Error: Null");
            batteryDownloadState = BatteryDownloadState.MAX;
            UpdateButtonStates();
            return;
        }
        
        // The button is disabled and the state set to Downloading before any request starts, so a
        // refresh mid-download shows Updating....
        standardBatteriesButton.interactable = false;
        batteryDownloadState = BatteryDownloadState.Downloading;
        
        var batteries = onlineManifest["Batteries"].AsJsonArray.Select(x => x.AsString + ".json").ToArray();
        var assessments = onlineManifest["Assessments"].AsJsonArray.Select(x => x.AsString + ".json").ToArray();

        // Both flags start true and are cleared only for a non-empty list, so an empty list counts
        // as already done.
        downloadedAssessments = true;
        downloadedBatteries = true;

        if (batteries.Length != 0)
        {
            downloadedBatteries = false;
            
            BatterySerialization.DownloadBatteries(batteries, 
                "",
                onSuccess: () =>
                {
                    downloadedBatteries = true;
                    UpdateButtonStates();
                },
                onFailure: (code, message) =>
                {
                    // On failure the flag stays false, so CompleteBatteryDownloads is not reached
                    // and the stored version does not advance.
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, $"Download Error {code}",
                        $"There was an error downloading batteries.\n{message}");
                    UpdateButtonStates();
                });
        }

        if (assessments.Length != 0)
        {
            downloadedAssessments = false;

            // The sequence passed here is built from the manifest in the same way as the
            // assessments array above.
            AssessmentSerialization.DownloadAssessments(onlineManifest["Assessments"].AsJsonArray.Select(x => x.AsString + ".json"),
                () =>
                {
                    downloadedAssessments = true;
                    UpdateButtonStates();
                },
                (code, message) =>
                {
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, $"Download Error {code}",
                        $"There was an error downloading Assessments.\n{message}");
                    UpdateButtonStates();
                });
        }
    }

    private void DownloadStudyBatteries()
    {
        // The modal collects a name and a toggle, and passes the response, the text and the toggle
        // value to DownloadStudyBatterySubmission.
        ModalDialog.ShowInputToggleModal("Download Battery", "Enter the name of the Battery to download", "Force Refresh", DownloadStudyBatterySubmission);
    }

    private void DownloadServerCodeBatteries()
    {
        ModalDialog.ShowInputToggleModal("Download Battery", "Enter the name of the Server Code to download batteries from", "Force Refresh", DownloadServerCodeBatterySubmission);
    }

    /// <summary>
    /// Cancel does nothing. A blank or whitespace name shows a warning instead of starting a
    /// download.
    /// </summary>
    private void DownloadStudyBatterySubmission(ModalDialog.Response response, string batteryName, bool forceRefresh)
    {
        if (response == ModalDialog.Response.CANCEL)
        {
            return;   
        }
        
        if (string.IsNullOrWhiteSpace(batteryName))
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Bad Battery Name", "Cannot download battery without a name.");
            return;
        }

        DownloadBatteries(batteryName, forceRefresh);
    }

    private async Task DownloadServerCodeBatterySubmission(ModalDialog.Response response, string serverCodeName, bool forceRefresh)
    {
        if (response == ModalDialog.Response.CANCEL)
        {
           return;   
        }
        
        if (string.IsNullOrWhiteSpace(serverCodeName))
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Bad Battery Name", "Cannot download battery without a name.");
            return;
        }
        
        await DownloadProtocolConfiguration(serverCodeName, forceRefresh);
    }

    /// <summary>
    /// Each pass walks the known set. A battery present locally adds its unseen sub-batteries as
    /// missing, and one absent locally is missing itself. For example, root R absent: the first
    /// pass downloads R; the next pass finds subs S1 and S2 and downloads them; it stops once a
    /// pass finds nothing missing. Because HashSet.Add ignores names already seen, a battery that
    /// lists an earlier one is not fetched twice.
    /// </summary>
    private async void DownloadBatteries(string batteryName, bool forceRefresh)
    {
        // Do not show a modal because these downloads are themselves being shown modals.

        if (forceRefresh)
        {
            if (BatterySerialization.HasBattery(batteryName))
            {
                BatterySerialization.DeleteBattery(batteryName);
            }
        }

        HashSet<string> batteries = new HashSet<string> { batteryName };

        while (true)
        {
            // The queue is a copy, so sub-batteries added to the set during this pass are only
            // walked on the next pass, after they have been downloaded.
            Queue<string> missing = new Queue<string>(batteries);
            HashSet<string> missingBatteries = new HashSet<string>();

            while (missing.Count > 0)
            {
                string bat = missing.Dequeue();
                
                if (BatterySerialization.HasBattery(bat))
                {
                    foreach (string subBattery in BatterySerialization.GetSubBatteries(bat))
                    {
                        if (batteries.Add(subBattery))
                        {
                            // With forceRefresh, a newly found sub-battery is deleted locally and
                            // queued, so it is fetched again rather than reused.
                            if (forceRefresh)
                            {
                                if (BatterySerialization.HasBattery(subBattery))
                                {
                                    BatterySerialization.DeleteBattery(subBattery);
                                }
                            }

                            missingBatteries.Add(subBattery);
                        }
                    }
                }
                else
                {
                    missingBatteries.Add(bat);
                }
            }

            if (missingBatteries.Count == 0)
            {
                break;
            }

            GetConfigurationResult result = null;

            int numAttempts = 0;
            // result is null before the first attempt, so at least one attempt always runs.
            // Retries continue while the last attempt returned an error and fewer than MAX_RETRIES
            // attempts have been made.
            while (numAttempts < MAX_RETRIES && (result == null || result.ErrorMessage != null))
            {
                // The TaskCompletionSource turns the callback-based download into something the
                // loop can await. Either callback completes it.
                TaskCompletionSource<GetConfigurationResult> tcs = new TaskCompletionSource<GetConfigurationResult>();
                BatterySerialization.DownloadBatteries(missingBatteries.Select(BatterySerialization.GetSanitizedBatteryFilename),
                            "",
                            onSuccess: () => { tcs.SetResult(new GetConfigurationResult()); },
                            (code, error) => { tcs.SetResult(new GetConfigurationResult {ErrorMessage = error}); });
                result = await tcs.Task;

                numAttempts++;
            }

            // After MAX_RETRIES failed attempts, the exception carries the attempt count and the
            // last error text.
            if (result.ErrorMessage != null)
            {
                throw new Exception(
                    string.Format("Downloads failed to finish without errors over {0} attempts. Last Error:\n{1}", numAttempts, result.ErrorMessage));
            }

            // Reloading here lets HasBattery and GetSubBatteries on the next pass see the files
            // just downloaded.
            BatterySerialization.DeserializeAll();
        }
    }

    /// <summary>
    /// Shows a loading modal, then asks the server for the code's configuration. On status 200 it
    /// reads data.jsonProtocolPath and keeps only the file name, so "dir/p.json" becomes "p.json".
    /// A parse error or any other status becomes an error message.
    /// </summary>
    private async Task DownloadProtocolConfiguration(string serverCodeName, bool forceRefresh)
    {
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.LOADING, "Server Code Battery", "Downloading protocol file...", null, null, true);
        
        TaskCompletionSource<GetConfigurationResult> tcs = new TaskCompletionSource<GetConfigurationResult>();
        AWSServer.GetConfiguration(serverCodeName, "PART", null,
                    onSuccess: (body, statusCode) =>
                    {
                        if (statusCode == 200)
                        {
                            try
                            {
                                var node = JsonReader.Parse(new StringReader(body));
                                var rawPath = Path.GetFileName((string)((JsonObject)node["data"])["jsonProtocolPath"]);

                                tcs.SetResult(new GetConfigurationResult {ProtocolPath = rawPath});
                            }
                            catch (Exception exception)
                            {
                                tcs.SetResult(new GetConfigurationResult { ErrorMessage = $"Failed to download protocol: { exception.Message }." });
                                Debug.LogError(exception);
                            }
                        }
                        else
                        {
                            tcs.SetResult(new GetConfigurationResult { ErrorMessage = $"Failed to download protocol with status code {statusCode}" });
                        }
                    });

        var result = await tcs.Task;
        // The loading modal is closed before branching, so the warning or the next loading modal
        // replaces it.
        ModalDialog.CloseCurrentModal();
        
        if (result.ErrorMessage != null)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Protocol Download", result.ErrorMessage);
            return;
        }

        await DownloadServerCodeProtocol(serverCodeName, result.ProtocolPath, forceRefresh);
    }

    /// <summary>
    /// Downloads the single protocol and collects the Battery value of every result entry that has
    /// one. Entries without that key are skipped. The set removes duplicates across entries and
    /// across retry attempts.
    /// </summary>
    private async Task DownloadServerCodeProtocol(string serverCodeName, string protocolString, bool forceRefresh)
    {
        HashSet<string> protocol = new HashSet<string> { protocolString };
        HashSet<string> serverCodeBatteries = new HashSet<string>();

        ModalDialog.ShowSimpleModal(ModalDialog.Mode.LOADING, "Server Code Battery", "Downloading the protocol from server code...", null, null, true);

        // Attempt a download multiple times until successful.
        GetConfigurationResult result = null;
        for (int numAttempts = 0; numAttempts < MAX_RETRIES && (result == null || result.ErrorMessage != null); ++numAttempts)
        {
            var tcs = new TaskCompletionSource<GetConfigurationResult>();
            BatterySerialization.DownloadServerCodeProtocol(protocol, serverCodeName,
                onSuccess: jsonResult =>
                {
                    try
                    {
                        for (int i = 0; i < jsonResult.Count; ++i)
                        {
                            if (jsonResult[i].AsJsonObject.ContainsKey("Battery"))
                            {
                                serverCodeBatteries.Add((string) jsonResult[i]["Battery"]);
                            }
                        }

                        tcs.SetResult(new GetConfigurationResult());
                    }
                    catch(Exception e)
                    {
                        tcs.SetResult(new GetConfigurationResult { ErrorMessage = $"Failed to download protocol: Error:\n{e.Message}" });
                        Debug.LogError(e);
                    }
                },
                onFailure: (code, error) =>
                {
                    tcs.SetResult(new GetConfigurationResult
                        { ErrorMessage = $"Failed to download protocol. Error:\n{code}: {error}." });
                });

            result = await tcs.Task;
        }
        
        // After the retries, a remaining error is shown as a warning; otherwise the collected
        // batteries are fetched.
        ModalDialog.CloseCurrentModal();
        
        if (result.ErrorMessage != null)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Protocol Download", result.ErrorMessage);
        }
        else
        {
            await DownloadServerCodeBatteries(serverCodeName, forceRefresh, serverCodeBatteries);
        }
    }

    /// <summary>
    /// Downloads the batteries for each game that was downloaded from the server code.
    /// </summary>
    private async Task DownloadServerCodeBatteries(string serverCodeName, bool forceRefresh, HashSet<string> batteries)
    {
        // Only the batteries named by the protocol are deleted here. Their sub-batteries are
        // deleted later, as each is first discovered.
        if (forceRefresh)
        {
            foreach (var battery in batteries)
            {
                if (BatterySerialization.HasBattery(battery))
                {
                    BatterySerialization.DeleteBattery(battery);
                }
            }
        }

        if (batteries.Count == 0)
        {
            // There are no batteries to download - everything is updated.
            return;
        }

        // Same discovery loop as DownloadBatteries, but downloads are made under serverCodeName.
        // After the last failed attempt it shows a warning and returns, rather than throwing.
        while (true)
        {
            Queue<string> missing = new Queue<string>(batteries);
            HashSet<string> missingBatteries = new HashSet<string>();

            while (missing.Count > 0)
            {
                string bat = missing.Dequeue();

                if (BatterySerialization.HasBattery(bat))
                {
                    foreach (string subBattery in BatterySerialization.GetSubBatteries(bat))
                    {
                        if (batteries.Add(subBattery))
                        {
                            if (forceRefresh)
                            {
                                if (BatterySerialization.HasBattery(subBattery))
                                {
                                    BatterySerialization.DeleteBattery(subBattery);
                                }
                            }

                            missingBatteries.Add(subBattery);
                        }
                    }
                }
                else
                {
                    missingBatteries.Add(bat);
                }
            }

            if (missingBatteries.Count == 0)
            {
                break;
            }

            // Download batteries until potentially satisfied.
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.LOADING, "Server Code Battery", "Downloading batteries from server code...", null, null, true);
            GetConfigurationResult result = null;

            int numAttempts = 0;
            while (numAttempts < MAX_RETRIES && (result == null || result.ErrorMessage != null))
            { 
                var tcs = new TaskCompletionSource<GetConfigurationResult>();
                BatterySerialization.DownloadBatteries(missingBatteries.Select(BatterySerialization.GetSanitizedBatteryFilename),
                    serverCodeName,
                    onSuccess: () => { tcs.SetResult(new GetConfigurationResult()); },
                    onFailure: (code, error) => { tcs.SetResult(new GetConfigurationResult { ErrorMessage = $"Failed to download batteries with {numAttempts} attempts.\n\n{code}: {error}."}); });

                result = await tcs.Task;

                numAttempts++;
            }
            
            ModalDialog.CloseCurrentModal();

            if (result.ErrorMessage != null)
            {
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.WARNING, "Download Error",
                    result.ErrorMessage);
                return;
            }

            // Reloading lets the next pass find the sub-batteries of the files just downloaded.
            BatterySerialization.DeserializeAll();
        }
    }

    /// <summary>
    /// Stores and persists the manifest version, then sets UpToDate before refreshing. Because this
    /// method is called from the Downloading case of UpdateButtonStates, changing the state first
    /// keeps that refresh from calling it again. Assessments and batteries are reloaded in separate
    /// try blocks, so a failure in one does not skip the other.
    /// </summary>
    private void CompleteBatteryDownloads()
    {
        SystemSettings.StandardDataVersion = onlineManifest["Version"].AsInteger;
        SystemSettings.Serialize();
        onlineManifest = null;
        batteryDownloadState = BatteryDownloadState.UpToDate;
        UpdateButtonStates();

        try
        {
            AssessmentSerialization.DeserializeAll();
        }
        catch (Exception e)
        {
            LogManager.LogException(e, "AssessmentSerialization.DeserializeAll() Failed");
        }

        try
        {
            BatterySerialization.DeserializeAll();
        }
        catch (Exception e)
        {
            LogManager.LogException(e, "BatterySerialization.DeserializeAll() Failed");
        }
    }

    /// <summary>
    /// The payload of the TaskCompletionSource objects above. A null ErrorMessage means success;
    /// ProtocolPath is set only by the configuration request.
    /// </summary>
    private class GetConfigurationResult
    {
        public string ProtocolPath { get; set; }
        public string ErrorMessage { get; set; }
    }
}
