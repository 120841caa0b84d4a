using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DownloadManager;
using LightJson;
using TMPro;
using Study;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using RALNOFEN.IO;
using RALNOFEN.MonoUtility;
using RALNOFEN.Study;
using RALNOFEN.Users;
using RALNOFEN.UI;
using RALNOFEN.UI.Dialogs;

using Serialization;

public class RALNOFENScienceUserIDMenu : SubFrame
{
    [Header("UserID Menu Elements")]
    [SerializeField] private GameObject userButtonPanel;
    [SerializeField] private Button createNewUserButton;
    [SerializeField] private Button startButton;
    [SerializeField] private GameObject deviceUnlockedText;

    [Header("Prefabs")]
    [SerializeField] private GameObject userButtonTemplate;
    [SerializeField] private GameObject userEntrySeparatorTemplate;

    private readonly Dictionary<string, OnlineUserButton> userButtons = new();
    private RALNOFEN.MonoUtility.StatusPanel statusPanel;

    private OnlineUserButton selectedUserButton;
    // Server code for stimulus downloads made for a user other than the logged-in one; null uses the logged-in user's.
    private string stimuliServerCode;
    public RALNOFEN.MonoUtility.StatusPanel StatusPanel => statusPanel;

    private void Awake()
    {
        createNewUserButton.onClick.AddListener(CreateUserButtonPressed);
        startButton.onClick.AddListener(StartButtonPressed);
    }

    public void Initialize(RALNOFEN.MonoUtility.StatusPanel statusPanel)
    {
        this.statusPanel = statusPanel;
    }

    /// <summary>
    /// Rebuilds every row from stored user data each time this is called, including from other
    /// flows while the menu is open.
    /// </summary>
    public override void FocusAcquired()
    {
        // Destroy all currently created button objects, as they will be recreated later.
        foreach (Transform t in userButtonPanel.transform)
        {
            // Unity defers Destroy to the end of the frame, so the old children still exist during
            // this call. New rows are appended after them.
            Destroy(t.gameObject);
        }

        // Cleared so that the Add below does not throw for names kept from the previous build.
        userButtons.Clear();

        // Ensure "Admin" account exists (should only add first time)
        string adminUserName = "Admin";
        var userNames = PlayerData.GetUserNames();
        // The Admin user is created once, with an empty logging name and AdminAccess set. It is
        // never listed below.
        if (!userNames.Contains(adminUserName))
        {
            PlayerData.AddUser(adminUserName, ""); // no logging needed for this
            UserData userData = new UserData(adminUserName, "");
            userData.Deserialize();
            userData.SetBool("AdminAccess", true);
            userData.Serialize();
        }

        // Unfinished users come first, because false sorts before true. Within each group, users
        // are ordered by the earliest lockout release.
        foreach (UserData userData in PlayerData.GetAllUserData()
            .Where(x => x.UserName != "Admin") // Admin not display here
            .OrderBy(x=>Study.RALNOFENScience.GetStudyFinished(x))
            .ThenBy(x=>Study.RALNOFENScience.GetLockoutRelease(x))
        )
        {
            if(userData.UserName == "Admin") continue;

            string userName = userData.UserName;

            // Create a new user button object whenever a user button entry needs to be created.
            GameObject newUserButtonObject = Instantiate(userButtonTemplate);
            newUserButtonObject.transform.SetParent(userButtonPanel.transform, false);

            OnlineUserButton onlineUserButton = newUserButtonObject.GetComponent<OnlineUserButton>();
            onlineUserButton.Initialize(userData, UpdateSelectedUserButton, SkipLockoutForUser, BypassLockoutForUser, DryRunSessionForUser);
            // Each iteration captures its own userData, so each delete button targets its own
            // user.
            onlineUserButton.deleteButton.onClick.AddListener(() => RequestDeleteUser(userData.UserName));
            onlineUserButton.editSessionButton.onClick.AddListener(() => EditSessionNumber());
            onlineUserButton.editSessionElementButton.onClick.AddListener(() => EditSessionElementNumber());
            // Add user button separator in between users
            Instantiate(userEntrySeparatorTemplate).transform.SetParent(userButtonPanel.transform, false);

            // Dictionary.Add throws if two stored users share a name.
            userButtons.Add(userName, onlineUserButton);
        }

        UpdateUI();
    }

    public override void FocusLost()
    {
        selectedUserButton = null;
    }

    private void SkipLockoutForUser(UserData userData)
    {
        if (userData == null)
        {
            Debug.LogWarning("SkipLockoutForUser: No user data provided");
            return;
        }

        Debug.Log("[RALNOFENScienceUserIDMenu] SkipLockoutForUser: " + userData.UserName);

        // Store the current user so we can restore it later
        string currentUser = PlayerData.UserName;
        bool restoreUser = !string.IsNullOrEmpty(currentUser);

        // Temporarily log in as the target user
        if (!PlayerData.LogIn(userData.UserName))
        {
            Debug.LogError("Failed to log in as " + userData.UserName + " to skip lockout");
            return;
        }

        try
        {
            // Load the protocol for this user
            string protocolSet = Study.RALNOFENScience.ProtocolSet;
            string protocolKey = Study.RALNOFENScience.ProtocolKey;

            // Returning inside try still runs finally, which logs out and restores the previous
            // user.
            if (string.IsNullOrEmpty(protocolSet))
            {
                Debug.LogWarning($"SkipLockoutForUser: No protocol set for user {userData.UserName}");
                return;
            }

            // Prepare the protocol (load and parse it)
            ProtocolManager.PrepareProtocol(protocolSet, protocolKey);

            // Check if the user is currently locked out
            ProtocolStatus status = ProtocolManager.CheckSequenceStatus();

            Debug.Log($"[RALNOFENScienceUserIDMenu] Protocol status for {userData.UserName}: {status}");

            // Only SkippedLockout is treated as a lockout to skip. Any other status is just
            // logged.
            if (status == ProtocolStatus.SkippedLockout)
            {
                // Skip the lockout
                if (ProtocolManager.SkipCurrentLockout())
                {
                    Debug.Log("[RALNOFENScienceUserIDMenu] Lockout skipped for " + userData.UserName);
                    // Clear the lockout expiration in the protocol manager
                    ProtocolManager.LockoutExpiration = DateTime.MinValue;

                    // Save the user's profile
                    PlayerData.Save();
                }
                else
                {
                    Debug.LogWarning("[RALNOFENScienceUserIDMenu] Failed to skip lockout for " + userData.UserName);
                }
            }
            else
            {
                Debug.LogWarning($"[RALNOFENScienceUserIDMenu] User {userData.UserName} is not locked (status: {status})");
            }
        }
        finally
        {
            // Log out of the target user
            PlayerData.LogOut();

            // Restore the original user
            if (restoreUser && !string.IsNullOrEmpty(currentUser))
            {
                PlayerData.LogIn(currentUser);
            }
        }

        // Refresh the UI to show the updated lockout status
        FocusAcquired();
    }

    private async void BypassLockoutForUser(UserData userData)
    {
        if (userData == null)
        {
            Debug.LogWarning("BypassLockoutForUser: No user data provided");
            return;
        }

        string userName = userData.UserName;

        // Prepare PlayerData so RALNOFENScience accessors operate on selected user
        if (!PlayerData.LogIn(userName, LogManager.ClearAllLogs))
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Load Failed",
                "Unable to load user " + userName
            );
            return;
        }

        // Reload protocol for this user just in case
        if (!PrepareProtocol(userName))
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Load Failed",
                "Unable to load protocol for user " + userName
            );
            return;
        }

        // Let CheckForPasswordAndLoadUser handle lockout/bypass logic.
        await CheckForPasswordAndLoadUser(userName, true);
    }

    private async void DryRunSessionForUser(UserData userData)
    {
        if (userData == null)
        {
            Debug.LogWarning("DryRunSessionForUser: No user data provided");
            return;
        }

        string userName = userData.UserName;

        // Ensure PlayerData and protocol are loaded for selected user
        if (!LoginAndPrepareUser(userName, "Dry Run Failed"))
            return;

        // Load current session for this user
        if (ProtocolManager.currentProtocol == null)
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Dry Run Failed",
                "No protocol loaded for user " + userName
            );
            return;
        }


        // Find current session
        Session currentSession = null;
        // Scans forward from the current sequence position to the first session entry, passing
        // over any non-session entries such as lockouts.
        for (int i = ProtocolManager.SequenceIndex; i < ProtocolManager.currentProtocol.sequences.Count; i++)
        {
            SequenceElement seq = ProtocolManager.currentProtocol.sequences[i];
            if (seq.type == SequenceType.Session)
            {
                currentSession = seq.Session;
                break;
            }
        }

        if (currentSession == null)
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Dry Run Failed",
                "No active session found for user " + userName
            );
            return;
        }

        // Compute next session number for message
        int nextSessionNumber = ProtocolManager.SessionNumber + 1;

        // Find and preserve the last session element (should be end-of-session script)
        SessionElementID? lastElement = null;
        // Searches from the end, so the last end-of-session element is the one kept. If none
        // exists, the session holds only the instruction.
        for (int i = currentSession.sessionElements.Count - 1; i >= 0; i--)
        {
            var element = currentSession.sessionElements[i].Element;
            if (element is EndSessionElement || element is ScriptedEndSessionElement)
            {
                lastElement = currentSession.sessionElements[i];
                break;
            }
        }

        // Create instruction element for "Session X is skipped."
        var instructionElement = new DryRunInstructionElement(
            $"Session {nextSessionNumber} is skipped."
        );

        // Build new session element list with instruction and preserved last element
        currentSession.sessionElements = new List<SessionElementID>
        {
            new SessionElementID(instructionElement.id)
        };

        if (lastElement.HasValue)
        {
            currentSession.sessionElements.Add(lastElement.Value);
        }

        // Reset element progress so the session starts at the instruction
        ProtocolManager.ElementNumber = 0;
        ProtocolManager.SessionInProgress = false;
        ProtocolManager.WasForceCloseInterrupted = false;

        // If the protocol is already pointed at this session, bump its internal index
        if (ProtocolManager.currentSession == currentSession)
        {
            ProtocolManager.nextSessionElementIndex = 0;
        }

        // Run the modified session via the normal lockout/login flow
        await CheckForPasswordAndLoadUser(userName, true);
    }

    /// <summary>
    /// Refreshes entire user list.
    /// </summary>
    private void RefreshUserList()
    {
        FocusAcquired();
    }

    /// <summary>
    /// Updates the selected online user button as appropriate.
    /// </summary>
    /// <param name="newSelectedButton"> The newly selected online user button.</param>
    private void UpdateSelectedUserButton(OnlineUserButton newSelectedButton)
    {
        // Clicking the selected row again deselects it. The edit buttons are shown only on the
        // selected row.
        if (selectedUserButton != null)
        {
            selectedUserButton.SetHighlighted(false);
            selectedUserButton.editSessionButton.gameObject.SetActive(false);
            selectedUserButton.editSessionElementButton.gameObject.SetActive(false);
        }

        if (selectedUserButton == newSelectedButton)
        {
            selectedUserButton = null;
        }
        else
        {
            selectedUserButton = newSelectedButton;
        }

        if (selectedUserButton != null)
        {
            selectedUserButton.SetHighlighted(true);
            selectedUserButton.editSessionButton.gameObject.SetActive(true);
            selectedUserButton.editSessionElementButton.gameObject.SetActive(true);
        }

        UpdateUI();
    }

    public void LockStateChanged()
    {
        UpdateUI();
    }

    private void CreateUserButtonPressed()
    {
        CreateUserMenu.OnlineOnlyAsync(statusPanel, RALNOFENServer.GameName, AddServerUserAsync, AddServerUserBatchAsync, FocusAcquired,NexusUserCallback);
    }

    private void NexusUserCallback()
    {
        StartCoroutine(LoadNexusLogin());
    }

    /// <summary>
    /// Loaded additively, so this menu's scene stays loaded. The loop only waits for the load to
    /// finish.
    /// </summary>
    private IEnumerator LoadNexusLogin()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("NexusLogin", LoadSceneMode.Additive);

        while (!operation.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Creates, logs in and configures one user, then goes straight into the password and launch
    /// flow. Returns false after a dialog on any failure.
    /// </summary>
    public async Task<bool> AddServerUserAsync(string newName, JsonObject serverData)
    {
        // Store the server key related data
        string organization = (string)serverData["bucket"];
        string study = (string)serverData["uploadDirectory"];
        string loggingName = (string)serverData["loggingName"];
        string serverCode =  (string)serverData["serverCode"];
        // The condition arrives as a JSON string inside serverData and is parsed into an object
        // here.
        JsonObject conditionDict = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["condition"]);

        // Short-circuits: login is only attempted if AddUser succeeded. Either failure shows the
        // "already exists" message.
        if (!PlayerData.AddUser(newName, loggingName) || !PlayerData.LogIn(newName, LogManager.ClearAllLogs))
        {
            statusPanel.gameObject.SetActive(false);
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "User Creation Error", $"Failed to create user {newName}.\n\nUser already exists. Please select user <color=#66ff00>{newName}</color> from the list of available users.\n\nIf you have any questions, please contact <color=yellow>support@studyhelp.example</color>");
            return false;
        }

        // Write the protocol to storage
        if (serverData.ContainsKey("protocol") && !string.IsNullOrEmpty((string)serverData["protocol"]))
        {
            // The protocol is stored under the user's name, and ProtocolSet is set to that name so
            // PrepareProtocol loads this file.
            if (!FileWriter.WriteJson(DataManagement.PathForDataFile("Protocols", $"{newName}.json"), () => (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["protocol"])))
            {
                PlayerData.DeleteUserData(newName);
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "User Creation Error", $"Failed to create {DataManagement.PathForDataFile("Protocols", $"{newName}.json")}");
                return false;
            }

            Study.RALNOFENScience.ProtocolSet = newName;
        }

        bool pushLogs = true;
        // Process body items with condition and pushlogs
        foreach (var dic in conditionDict)
        {
            // PushLogs is matched case-insensitively and not stored as a raw value. Its value must
            // be a JSON boolean for the cast. If the key is absent, pushLogs stays true.
            if (dic.Key.Equals("PushLogs", StringComparison.InvariantCultureIgnoreCase))
            {
                pushLogs = (bool)dic.Value;
                continue;
            }

            PlayerData.SetJsonValue(dic.Key, dic.Value);
        }

        Study.RALNOFENScience.PushLogs = pushLogs;
        Study.RALNOFENScience.Organization = organization;
        Study.RALNOFENScience.Study = study;
        Study.RALNOFENScience.ServerCode = serverCode;
        
        Study.RALNOFENScience.HasUserBatteries = true;
        Study.RALNOFENScience.ConditionFileName = (string)serverData["jsonDirectoryPath"];
        Study.RALNOFENScience.ProtocolFileName = (string)serverData["jsonProtocolPath"];

        // Saved before PrepareProtocol, which reads ProtocolSet and ProtocolKey through the
        // logged-in user.
        PlayerData.Save();
        // Load the protocol
        if (!PrepareProtocol(newName))
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Load Failed",
                "Unable to load protocol for user " + newName
                );
            return false;
        }

        // Capture the session count for the progress indicator
        Study.RALNOFENScience.SessionCount = ProtocolManager.currentProtocol.SessionCount;
        PlayerData.Save();

        // Log in and continue as if the user had been selected in the selection panel
        await CheckForPasswordAndLoadUser(newName, true);
        return true;
    }

    /// <summary>
    /// Downloads the requirements for a user in the batch flow (without UI navigation).
    /// Returns true if downloads complete successfully, false otherwise.
    /// </summary>
    private async Task<bool> AddServerUserBatchAsync(string newName, JsonObject serverData)
    {
        // Store the server key related data
        string organization = (string)serverData["bucket"];
        string study = (string)serverData["uploadDirectory"];
        string loggingName = (string)serverData["loggingName"];
        string serverCode =  (string)serverData["serverCode"];
        JsonObject conditionDict = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["condition"]);

        if (!PlayerData.AddUser(newName, loggingName))
        {
            serverData["errorMessage"] = $"Failed to create user {newName}.\n\nUser already exists. Please select user <color=#66ff00>{newName}</color> from the list of available users.\n\nIf you have any questions, please contact <color=yellow>support@studyhelp.example</color>";
            return false;
        }

        // Loads the record that AddUser just created, so the values below are written onto it.
        UserData newUser = new UserData(newName, "");
        if(!newUser.Deserialize())
        {
            serverData["errorMessage"] = $"Failed to find user data for user {newName}.";
            return false;
        }

        // Write the protocol to storage
        if (serverData.ContainsKey("protocol") && !string.IsNullOrEmpty((string)serverData["protocol"]))
        {
            // Parsed once before writing. Invalid JSON throws here, before any file is written.
            JsonObject protocolObject = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["protocol"]);
            if (!FileWriter.WriteJson(DataManagement.PathForDataFile("Protocols", $"{newName}.json"), () => protocolObject))
            {
                PlayerData.DeleteUserData(newName);
                serverData["errorMessage"] = $"Failed to create {DataManagement.PathForDataFile("Protocols", $"{newName}.json")}";
                return false;
            }
            newUser.SetString("ProtocolSet", newName);
        }

        bool pushLogs = true;
        // Set additional user data keys
        foreach (var dic in conditionDict)
        {
            // PushLogs is matched case-insensitively as in the single-user flow. Every other
            // condition key is copied as it is.
            if (dic.Key.Equals("PushLogs", StringComparison.InvariantCultureIgnoreCase))
            {
                pushLogs = (bool)dic.Value;
                continue;
            }

            newUser.SetJsonValue(dic.Key, dic.Value);
        }

        newUser.SetBool("PushLogs", pushLogs);
        newUser.SetString("Organization", organization);
        newUser.SetString("Study", study);
        newUser.SetString("ServerCode", serverCode);
        
        newUser.SetBool("HasUserBatteries", true);
        newUser.SetString("ConditionFileName", (string)serverData["jsonDirectoryPath"]);
        newUser.SetString("ProtocolFileName", (string)serverData["jsonProtocolPath"]);

        // Load the protocol using Prepare Protocol
        statusPanel.Status = "Preparing protocol...";
        // Read from newUser because the RALNOFENScience accessors read the logged-in user, not
        // this one.
        string protocolSet = newUser.GetString("ProtocolSet", "");
        string protocolKey = newUser.GetString("ProtocolKey", "");
        ProtocolManager.PrepareProtocol(protocolSet, protocolKey);

        // Capture the session count for the progress indicator
        newUser.SetInt("SessionCount", ProtocolManager.currentProtocol.SessionCount);
        // Saved before downloading, so a failed download still leaves a configured user without
        // AllDownloaded.
        newUser.Serialize();

        // Set user so batteries download for the newly (in-dictionary) created user
        BatterySerialization.SetUser(newName);

        // Download requirements in batch mode (no UI navigation)
        bool downloadSuccess = await DownloadRequirementsBatchAsync(ProtocolManager.currentProtocol, serverCode);

        // Set user to null to restore default behavior
        BatterySerialization.SetUser(null);

        // Cleared so the next user in a batch does not start with this protocol loaded.
        ProtocolManager.HardClearAll();

        // Check if downloads completed successfully
        if (downloadSuccess)
        {
            // Only a full success sets AllDownloaded, and LoadUser then skips downloading for this
            // user.
            newUser.SetBool("AllDownloaded", true);
            statusPanel.Status = "Download complete.";
        }
        else
        {
            statusPanel.Status = "Download failed.";
            serverData["errorMessage"] = "Failed to download dependencies.";
        }

        newUser.Serialize();

        return downloadSuccess;
    }

    /// <summary>
    /// async void: the caller continues at the first await. A failure at any stage shows a dialog,
    /// hides the panel and logs out, and the callback is not run.
    /// </summary>
    private async void DownloadRequirements(Func<Task> callback, string serverCode)
    {
        statusPanel.gameObject.SetActive(true);

        if (ProtocolManager.currentProtocol == null)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "Download Error", "No protocol was loaded");
            Debug.LogError("Battery Download Error: No protocol was loaded");
            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        statusPanel.Title = "Downloading";

        try
        {
            statusPanel.Status = "Stage 1/3:\nAcquiring Batteries";
            await DownloadBatteries(ProtocolManager.currentProtocol, serverCode);
        }
        catch (Exception e)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "Download Error", $"{e.Message}\n\nPlease ensure your Internet connection is stable.");
            Debug.LogError($"Battery Download Error: {e.Message}");
            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        // Acquire all references to assessments from the batteries
        try
        {
            statusPanel.Status = "Stage 2/3:\nAcquiring Assessments";
            await DownloadAssessments(ProtocolManager.currentProtocol);
        }
        catch (Exception e)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "Download Error", $"{e.Message}\n\nPlease ensure your Internet connection is stable.");
            Debug.LogError($"Assessment Download Error: {e.Message}");
            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        try
        {
            statusPanel.Status = "Stage 3/3:\nDownloading Stimuli";

            // Progress<T> captures the synchronization context at construction, so
            // UpdateDownloadStatus is posted to the thread that created it.
            IProgress<string> progressUpdater = new Progress<string>(UpdateDownloadStatus);

            await DownloadStimuli(ProtocolManager.currentProtocol, progressUpdater);
        }
        catch (Exception e)
        {
            // Determine the user-facing message
            bool isCancellation = e is OperationCanceledException;
            string errorMessage = e.Message;

            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly,
                                        isCancellation ? "Download Canceled" : "Download Error",
                                        errorMessage);

            // Only write to the error log if it was a genuine exception (not a user cancel)
            if (!isCancellation)
            {
                Debug.LogError($"Stimulus Download Error: {e.Message}");
            }

            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        // Set only after all three stages have finished.
        RALNOFENScience.AllDownloaded = true;

        statusPanel.gameObject.SetActive(false);

        if (callback != null)
        {
            await callback();
        }
    }

    /// <summary>
    /// Downloads the requirements for a user in the batch flow (without UI navigation).
    /// Returns true if downloads complete successfully, false otherwise.
    /// </summary>
    private async Task<bool> DownloadRequirementsBatchAsync(Protocol protocol, string serverCode)
    {
        if (protocol == null)
        {
            Debug.LogError("Battery Download Error: No protocol was loaded");
            return false;
        }

        try
        {
            statusPanel.Status = "Downloading batteries...";
            await DownloadBatteries(protocol, serverCode);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }

        try
        {
            statusPanel.Status = "Downloading assessments...";
            await DownloadAssessments(protocol);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }

        try
        {
            statusPanel.Status = "Downloading stimuli...";
            // Null progress: batch downloads report nothing per file.
            stimuliServerCode = serverCode;
            await DownloadStimuli(protocol, null);
        }
        catch (Exception e)
        {
            if (!(e is OperationCanceledException))
            {
                Debug.LogException(e);
            }
            return false;
        }
        finally
        {
            stimuliServerCode = null;
        }

        return true;
    }

    private void UpdateDownloadStatus(string progress)
    {
        statusPanel.Status = "Stage 3/3:\nDownloading Stimuli\n" + progress;
    }

    private async Task DownloadBatteries(Protocol currentProtocol, string serverCode)
    {
        // Starting set of battery names: sessions deduplicated by id, then their elements
        // deduplicated by id, keeping only battery elements. Sub-batteries found later are added
        // to the same set, so no name is queued twice.
        var batteries = new HashSet<string>(
            currentProtocol.Sessions
                .GroupBy(x => x.id)
                .SelectMany(x => x.First().sessionElements)
                .GroupBy(x => x.id)
                .Select(x => x.First().Element)
                .OfType<BatterySessionElement>()
                .Cast<BatterySessionElement>()
                .Select(x => x.batteryName)
            );
        int erroredAttempts = 0;

        if(batteries.Count == 0) return; // No batteries to download

        // Each pass expands the sub-batteries of batteries already on disk and requests the rest.
        // Batteries downloaded in one pass are only expanded in the next, so nested batteries need
        // one pass per level. The loop ends on the first pass that has nothing to request.
        while(true)
        {
            var batteriesToDownload = new Queue<string>(batteries);
            var batteriesToRequest = new HashSet<string>();
            while(batteriesToDownload.Count > 0)
            {
                string file = batteriesToDownload.Dequeue();

                if(BatterySerialization.HasBattery(file))
                {
                    foreach(var subFile in BatterySerialization.GetSubBatteries(file))
                    {
                        if(batteries.Add(subFile))
                        {
                            batteriesToDownload.Enqueue(subFile);
                        }
                    }
                }
                else
                {
                    batteriesToRequest.Add(file);
                }

            }

            if(batteriesToRequest.Count > 0)
            {
                bool activeDownloads = true;

                BatterySerialization.DownloadBatteries(
                    batteriesToRequest.Select(BatterySerialization.GetSanitizedBatteryFilename),
                    serverCode,
                    () => {
                        activeDownloads = false;
                    },
                    (code, error) => {
                        activeDownloads = false;
                        lastErrorMessage = error;
                        erroredAttempts++;
                    }
                );


                // Polls every 200 ms for up to 60000 ms, at most 300 delays, before treating the
                // request as unfinished.
                int cumulativeWait = 0;
                while(activeDownloads && cumulativeWait < 60000) // Wait one minute before throwing active downloads error
                {
                    const int sleepInterval = 200;
                    await Task.Delay(sleepInterval);

                    cumulativeWait += sleepInterval;
                }

                // Runs before the timeout check, so whatever did arrive is loaded and HasBattery
                // sees it on the next pass.
                BatterySerialization.DeserializeAll();

                if(activeDownloads)
                {
                    throw new Exception("Battery Downloads failed to finish within a minute");
                }
            }
            else
            {
                break;
            }

            // Counts error callbacks across all passes. Missing batteries are requested again on
            // the next pass, and the sixth error throws with the last error message.
            if(erroredAttempts > 5)
            {
                throw new Exception($"Downloads failed to finish without errors over {erroredAttempts} attempts. Last Error:\n{lastErrorMessage}");

            }
        }
    }

    private async Task DownloadAssessments(Protocol currentProtocol)
    {

        var batteries = new HashSet<string>(
            currentProtocol.Sessions
                .GroupBy(x => x.id)
                .SelectMany(x => x.First().sessionElements)
                .GroupBy(x => x.id)
                .Select(x => x.First().Element)
                .OfType<BatterySessionElement>()
                .Cast<BatterySessionElement>()
                .Select(x => x.batteryName)
            );
        
        {
            var batteriesToProcess = new Queue<string>(batteries);
            while(batteriesToProcess.Count > 0) // Gets all subbatteries
            {
                string file = batteriesToProcess.Dequeue();

                // Assessments come from battery definitions, so every battery and sub-battery must
                // already be local. This is why this stage runs after DownloadBatteries.
                if(!BatterySerialization.HasBattery(file))
                {
                    throw new Exception("Missing battery when download assessments: " + file);
                }

                foreach(var subFile in BatterySerialization.GetSubBatteries(file))
                {
                    if(batteries.Add(subFile))
                    {
                        batteriesToProcess.Enqueue(subFile);
                    }
                }
            }
        }

        // Get list of shared assessments from battery definitions
        string[] sharedAssessments = 
            batteries
            .SelectMany(BatterySerialization.GetSharedAssessments)
            .Distinct()
            .ToArray();
        
        int erroredAttempts = 0;

        if(sharedAssessments.Length == 0) return; // No assessments to download

        // Request the assessments that are not available locally
        while(true)
        {
            // Recomputed on each pass, so only assessments still missing after DeserializeAll are
            // requested again.
            var assessmentsToRequest = sharedAssessments.Where(x=>!AssessmentSerialization.HasAssessment(x)).ToArray();
            if(assessmentsToRequest.Length > 0)
            {
                bool activeDownloads = true;

                AssessmentSerialization.DownloadAssessments(
                    assessmentsToRequest.Select(AssessmentSerialization.GetSanitizedAssessmentFilename),
                    () => {
                        activeDownloads = false;
                    },
                    (code, error) => {
                        activeDownloads = false;
                        lastErrorMessage = error;
                        erroredAttempts++;
                    }
                );

                int cumulativeWait = 0;
                while(activeDownloads && cumulativeWait < 60000) // Wait one minute before throwing active downloads error
                {
                    const int sleepInterval = 200;
                    await Task.Delay(sleepInterval);

                    cumulativeWait += sleepInterval;
                }

                AssessmentSerialization.DeserializeAll();

                if(activeDownloads)
                {
                    throw new Exception("Assessment Downloads failed to finish within a minute");
                }
            }
            else
            {
                break;
            }

            // Same limit as for batteries: the sixth error callback throws.
            if(erroredAttempts > 5)
            {
                throw new Exception($"Downloads failed to finish without errors over {erroredAttempts} attempts. Last Error:\n{lastErrorMessage}");

            }
        }
    }

    private async Task DownloadStimuli(Protocol currentProtocol, IProgress<string> progressUpdater)
    {
        var batteries = new HashSet<string>(
            currentProtocol.Sessions
                .GroupBy(x => x.id)
                .SelectMany(x => x.First().sessionElements)
                .GroupBy(x => x.id)
                .Select(x => x.First().Element)
                .OfType<BatterySessionElement>()
                .Cast<BatterySessionElement>()
                .Select(x => x.batteryName)
            );
        
        BatterySerialization.GetAllBatteryDownloadablesRecursive(
            batteries, 
            out var downloadableObjects, 
            out var batteryDownloadableObjects
        );

        var config = new RALNOFENScienceDownloadManagerConfig(progressUpdater);

        // Fire‑and‑forget the manager call itself; the task returned is expected not to complete until all downloads finish.
        DownloadManager.Instance.StartDownloads(
            downloadableObjects,
            batteryDownloadableObjects,
            stimuliServerCode ?? Study.RALNOFENScience.ServerCode,
            config);

        // Wait until all the downloads chunks are done.
        bool success = await config.WaitForCompletionAsync();

        // A failed download is turned into an exception, so callers handle it in the same catch as
        // the other stages.
        if (!success)
        {
            throw new Exception(DownloadManager.GetStandardErrorMessage(config.DownloadError, config.DownloadableError));
        }
    }

    /// <summary>
    /// Loads the logged-in user's ProtocolSet and ProtocolKey at the saved sequence index and
    /// element number. Success, Finished and SkippedLockout return true; failure statuses return
    /// false after their dialog, so the status itself is not passed back to callers.
    /// </summary>
    public bool PrepareProtocol(string userName)
    {
        // Initialize the protocol manager with saved states of the referenced protocol
        ProtocolStatus status = ProtocolManager.TryUpdateProtocol(
            Study.RALNOFENScience.ProtocolSet,
            Study.RALNOFENScience.ProtocolKey,
            ProtocolManager.SequenceIndex,
            ProtocolManager.ElementNumber);

        switch (status)
        {
            case ProtocolStatus.Success:
            case ProtocolStatus.Finished:
                return true;

            case ProtocolStatus.SkippedLockout:
                return true;
            
            case ProtocolStatus.Uninitialized:
                Debug.LogError("Uninitialized");
                ModalDialog.ShowSimpleModal(
                    ModalDialog.Mode.OKOnly,
                    "Protocol Failure",
                    $"Failed to load or locate protocol set \"{Study.RALNOFENScience.ProtocolSet}\".\n\nChange to valid value, like \"DefaultSet\", before proceeding."
                );
                return false;

            case ProtocolStatus.InvalidProtocol:
                Debug.LogError("Invalid Protocol");
                ModalDialog.ShowSimpleModal(
                    ModalDialog.Mode.OKOnly,
                    "Protocol Failure",
                    $"Invalid protocolKey \"{Study.RALNOFENScience.ProtocolKey}\".\n\nChange to a valid value before proceeding."
                );
                return false;

            // Each exceeded limit moves on to the next session at element 0 and loads again. For
            // example, session 2 at element 7 becomes session 3 at element 0. This repeats until a
            // load reports another status.
            case ProtocolStatus.SessionElementLimitExceeded:
                Debug.LogError("Session Element Limit Exceeded");
                ProtocolManager.SessionNumber += 1;
                // Reset the element number back to 0.
                ProtocolManager.ElementNumber = 0;
                // Recursively call, except using a new session, as this one is exceed element limit.
                return PrepareProtocol(userName);

            default:
                Debug.LogError($"Unexpected ProtocolStatus: {status}");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "Load user error", $"There was an error - unable to Initiate Study.  Error code: {status}");
                return false;
        }
    }

    /// <summary>
    /// Update UI visibility and interactable state based on underlying variables.
    /// </summary>
    private void UpdateUI()
    {
        foreach (OnlineUserButton button in userButtons.Values)
        {
            button.DeleteButtonVisibility(SettingsMenu.HasAdminAccess);
        }

        // Whether or not we should show the device unlocked text.
        deviceUnlockedText.SetActive(!PlayerData.GlobalData.IsLocked);

        // Start can only be clicked while a row is selected, which StartButtonPressed and the edit
        // handlers rely on.
        startButton.interactable = selectedUserButton != null;
        if (!startButton.interactable)
        {
            startButton.GetComponent<Image>().color = new Color32(62, 62, 62, 255);
            return;
        }

        startButton.GetComponent<Image>().color = new Color32(83, 177, 255, 255);
    }


    /// <summary>
    /// Handles necessary work for loading a given user.
    /// </summary>
    /// <param name="userName"> User to load.</param>
    /// <returns> True once loading has been started.</returns>
    private async Task<bool> LoadUser(string userName)
    {
        // Reset UserBatteries state before battery management (user could be different, or missing, depending on study settings)
        BatterySerialization.SetUser(Study.RALNOFENScience.HasUserBatteries ? userName : null);

        if (Study.RALNOFENScience.AllDownloaded)
        {
            await Launch();
        }
        else
        {
            // Not awaited: LoadUser returns true while downloads continue, and Launch runs only
            // after all stages succeed.
            DownloadRequirements(Launch, Study.RALNOFENScience.ServerCode);
        }

        return true;
    }

    /// <summary>
    /// Requests deletion for the specified user.
    /// </summary>
    /// <param name="userName"> User to delete.</param>
    private void RequestDeleteUser(string userName)
    {
        void ModalButtonCallback(ModalDialog.Response response)
        {
            switch (response)
            {
                case ModalDialog.Response.Confirm:
                    DeleteUser(userName);
                    break;
                case ModalDialog.Response.Cancel:
                    break;
                default:
                    Debug.LogError($"Unrecognized ModalDialog.Response: {response}");
                    break;
            }
        }

        ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKCancel, "Confirm Delete", $"Are you sure you want to delete user \"{userName}\"?", ModalButtonCallback);
    }

    /// <summary>
    /// Deletes the specified user.
    /// </summary>
    /// <param name="userName"> User to delete .</param>
    private void DeleteUser(string userName)
    {
        // Get the server code to delete relevant cache
        UserData userData = new UserData(userName, "");
        userData.Deserialize();
        string ServerCode = userData.GetString("ServerCode", "");
        if (string.IsNullOrEmpty(ServerCode))
        {
            // Without a stored ServerCode, the user name serves as the cache key.
            ServerCode = userName;
        }

        PlayerData.DeleteUserData(userName);

        // Delete batteries associated with deleted user
        BatterySerialization.DeleteUserBatteries(userName);

        ProtocolManager.DeleteProtocol(userName);

        if (userButtons.ContainsKey(userName))
        {
            // Only the user's row is destroyed. Its separator remains until the next rebuild.
            Destroy(userButtons[userName].gameObject);
            userButtons.Remove(userName);
        }
        else
        {
            Debug.Log("Failed to find button associate with userName: " + userName);
        }

        // Delete any cached assets, .asset files

        CacheUtility.DeleteAllCache(ServerCode);
    }

    /// <summary>
    /// Change the session number of the active user.
    /// </summary>
    private void EditSessionNumber()
    {
        ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel, "Edit Session", $"Enter new session number.", EditSessionSubmitted, null, InputField.ContentType.IntegerNumber);
    }

    private void EditSessionElementNumber()
    {
        // Relies on a selected row, because the edit buttons are only visible on it.
        string userName = selectedUserButton.UserName;
        if (string.IsNullOrEmpty(userName))
        {
            return;
        }

        // Log in with the pressed user button
        if (!PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs))
        {
            return;
        }

        // Prepare the protocol of the user.
        if (!PrepareProtocol(userName))
        {
            return;
        }

        // Get the current session element type
        int elementNumber = PlayerData.GetInt("ElementNumber", 0);
        // The saved ElementNumber indexes the current session's element list, so it must be below
        // that list's count.
        RALNOFEN.Study.SessionElement currentElement = ProtocolManager.currentSession.sessionElements[elementNumber].Element;
        if (!Enum.TryParse(currentElement.ElementType, out SessionElementType elementType))
        {
            Debug.LogError("Unable to parse current element type: " + currentElement.ElementType + " into valid SessionElementType enum");
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "Error", "An unexpected error occurred while trying to parse the user's protocol. Please contact the developer.");
            return;
        }
        List<string> sessionElementNames = GetSessionElementNames(false).ToList();

        // Uses the same naming as GetSessionElementNames, so IndexOf finds the current entry. It
        // gives -1 when no name matches.
        string currentElementName = elementType == SessionElementType.Battery ? ((BatterySessionElement)currentElement).batteryName : elementType.ToString();
        int index = sessionElementNames.IndexOf(currentElementName);

        string header = $"Edit Session element";
        string body = $"Choose the element the user will run next time they are loaded. Current element is <b>{currentElementName}</b>.";
        ModalDialog.ModalDropdownCallback modalDropdownCallback = EditSessionElementSubmitted;
        ModalDialog.ShowDropdownModal(header, body, sessionElementNames, modalDropdownCallback, null, InputField.ContentType.IntegerNumber, index);
    }

    /// <summary>
    /// Iterator: nothing here runs, including PrepareProtocol and SetSession, until the result is
    /// enumerated. An early exit yields an empty sequence.
    /// </summary>
    private IEnumerable<string> GetSessionElementNames(bool loadProtocol)
    {
        if (loadProtocol)
        {
            string userName = selectedUserButton.UserName;

            if (string.IsNullOrEmpty(userName))
            {
                yield break;
            }

            // Prepare the protocol of the user. If this fails just move on and return null for a better failure state.
            if (!PrepareProtocol(userName))
            {
                yield break;
            }
        }

        // Positions the protocol manager at the saved session and element before the list is read.
        ProtocolManager.SetSession(RALNOFENScience.SessionNumber, PlayerData.GetInt("ElementNumber", 0));
        foreach (RALNOFEN.Study.SessionElement element in ProtocolManager.currentSession.sessionElements.Select(x => x.Element))
        {
            if (!Enum.TryParse(element.ElementType, out SessionElementType parsedType))
            {
                Debug.LogError("Unable to parse element type: " + element.ElementType + " into valid SessionElementType enum. Yielding " + element.ElementType + " into list.");
                yield return element.ElementType;
                continue;
            }

            // Batteries are listed by battery name and other elements by type name, so two
            // elements of the same non-battery type give identical entries.
            yield return parsedType == SessionElementType.Battery ? ((BatterySessionElement)element).batteryName : element.ElementType;
        }
    }

    private async Task Launch()
    {
        // Resume is offered only for an in-progress session with a non-negative next element
        // index. Cancel leaves the user logged in without starting.
        if (ProtocolManager.SessionInProgress && ProtocolManager.nextSessionElementIndex >= 0)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKCancel,
                                         "Resume Session",
                                         $"Session {ProtocolManager.SessionNumber + 1} was partially-completed.\n\nWould you like to resume now?",
                                         null,
                                         ResumeSessionCallback);
        }
        else
        {
            await StartStudy(false);
        }
    }

    private async Task ResumeSessionCallback(ModalDialog.Response response)
    {
        switch (response)
        {
            case ModalDialog.Response.Confirm:
                await StartStudy(true);
                // Saved after the first element has run.
                PlayerData.Save();
                break;
            case ModalDialog.Response.Cancel:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                return;
        }
    }

    private async Task StartStudy(bool resuming)
    {
        if (resuming)
        {
            // Prepare logging for the first element if resuming
            if (ProtocolManager.WasForceCloseInterrupted)
            {
                // The abort is logged before the resume, and the flag is cleared so each
                // interruption is logged once.
                LogManager.LogSessionAbort(ProtocolManager.ElementNumber, "ForceClose");
                ProtocolManager.WasForceCloseInterrupted = false;
            }

            LogManager.LogSessionResume(ProtocolManager.ElementNumber); // Note: nextSequenceIndex is already updated to current element
        }

        ProtocolStatus status = await ProtocolManager.ExecuteNextElement(resuming);
        switch (status)
        {
            case ProtocolStatus.FinishedSubSessions:
                Debug.LogError("Received session finished message on start");
                break;

            case ProtocolStatus.Finished:
                Debug.Log("Finished");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.History, "Study Finished", "You are finished with the study.");
                break;

            case ProtocolStatus.SkippedLockout:
                // A lockout met at start goes back through the password check, without rebuilding
                // the list.
                await CheckForPasswordAndLoadUser(PlayerData.UserName);
                break;

            case ProtocolStatus.Success:
                break; // Not relevant
            case ProtocolStatus.Uninitialized:
            case ProtocolStatus.InvalidProtocol:
            default:
                Debug.LogError($"Unexpected ProtocolStatus: {status}");
                break;
        }

        // No hang
        return;
    }

    /// <summary>
    /// Helper that logs in the selected user, loads the corresponding protocol,
    /// and logs the result. Returns true if both succeeded, false otherwise.
    /// </summary>
    private bool LoginAndPrepareUser(string userName, string failureHeader = "Load Failed")
    {
        if (!PlayerData.LogIn(userName, LogManager.ClearAllLogs))
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                failureHeader,
                "Unable to load user " + userName
            );
            return false;
        }

        if (!PrepareProtocol(userName))
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                failureHeader,
                "Unable to load protocol for user " + userName
            );
            return false;
        }

        return true;
    }

    private async void StartButtonPressed()
    {
        string userName = selectedUserButton.UserName;

        // Log in and prepare everything before checking if its locked out etc.
        // Otherwise session counts might not update when loading a user that has a lockout element
        // Also all the password managers don't do the proper behaviour of a locked out user
        if (!LoginAndPrepareUser(userName))
            return;

        await CheckForPasswordAndLoadUser(userName);
    }

    /// <summary>
    /// Collects passwords from the current lockout elements, then takes one of three paths. If any
    /// password exists, the user must enter one. If there is only a time-based lockout without a
    /// password, its message is shown and the user is not loaded. With neither, the user loads
    /// directly.
    /// </summary>
    public async Task CheckForPasswordAndLoadUser(string userName, bool refreshUIOnLockout = false)
    {
        List<string> correctPasswords = new List<string>();
        
        // Track the most restrictive lockout (the one with the latest expiration time)
        bool hasTimeBasedLockout = false;
        DateTime? latestLockoutExpiration = null;
        string lockoutMessage = "";

        // Check for lockouts before allowing the user to continue
        if (ProtocolManager.currentLockout != null)
        {
            foreach (var lockoutElementId in ProtocolManager.currentLockout)
            {
                var lockoutElement = lockoutElementId.Element; // Resolve the lockout element from ID
                if (lockoutElement == null)
                {
                    Debug.LogError($"Lockout element is null for ID: {lockoutElementId.id}");
                    continue;
                }
                
                // CheckLockout auto-clears expired lockouts
                if (lockoutElement.CheckLockout(DateTime.Now, ProtocolManager.SequenceTimes))
                {
                    string password = lockoutElement.GetPassword();
                    if (!string.IsNullOrEmpty(password))
                    {
                        correctPasswords.Add(password);
                    }
                    
                    // Also add bypass password if present
                    string bypassPassword = lockoutElement.GetBypassPassword();
                    if (!string.IsNullOrEmpty(bypassPassword))
                    {
                        correctPasswords.Add(bypassPassword);
                    }
                }
                
                // Track the most restrictive lockout (latest expiration time)
                if (lockoutElement.IsTimeBased)
                {
                    DateTime? expiration = lockoutElement.GetLockoutExpiration();
                    if (expiration.HasValue)
                    {
                        // Only a strictly later expiration replaces the message, so on equal times
                        // the first lockout's message is kept.
                        if (!latestLockoutExpiration.HasValue || expiration.Value > latestLockoutExpiration.Value)
                        {
                            hasTimeBasedLockout = true;
                            latestLockoutExpiration = expiration;
                            lockoutMessage = lockoutElement.GetLockoutMessage();
                        }
                    }
                }
            }
        }

        // If the lockout has a password, ask for it
        if (correctPasswords.Count > 0)
        {
            // With a time-based lockout the password is presented as a bypass together with the
            // lockout message. Otherwise it only gates the session start.
            string header = hasTimeBasedLockout ? "Session Locked" : "Start Session";
            string body = hasTimeBasedLockout ? 
                $"{lockoutMessage}\n\nEnter password to bypass:" : 
                "Please enter the password to begin the session.";
            
            // Hide the load panel before showing the password dialog
            if (statusPanel != null && statusPanel.gameObject.activeSelf)
            {
                statusPanel.gameObject.SetActive(false);
            }
            
            // The same list is handed to every retry, so the accepted passwords stay fixed while
            // the dialog repeats.
            ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel, header, body, async (response, password) => await PasswordSubmitted(userName, response, password, correctPasswords, refreshUIOnLockout), null, InputField.ContentType.Password, hasPassword: true);
        }
        else if (hasTimeBasedLockout)
        {
            // If there's a time-based lockout without a password, show it directly
            if (statusPanel != null && statusPanel.gameObject.activeSelf)
            {
                statusPanel.gameObject.SetActive(false);
            }

            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OKOnly,
                "Session Locked",
                lockoutMessage,
                _ =>
                {
                    if (refreshUIOnLockout)
                    {
                        FocusAcquired();
                    }
                });
        }
        else
        {
            await LoadUser(userName);
        }
    }


    /// <summary>
    /// Handles returned results from the password modal.
    /// If the correct password was entered, the user is loaded, otherwise an info modal is displayed.
    /// </summary>
    /// <param name="response">The response type for the ModalDialog.</param>
    /// <param name="password">The password input.</param>
    /// <param name="correctPasswords">The passwords accepted for the selected user.</param>
    private async Task PasswordSubmitted(string userName, ModalDialog.Response response, string password, IEnumerable<string> correctPasswords, bool refreshUIOnCancel = false)
    {
        switch (response)
        {
            case ModalDialog.Response.Confirm:
                // Check if the entered password matches any of the correct passwords
                bool passwordMatched = correctPasswords.Any(correctPassword =>
                    string.Equals(password.Trim(), correctPassword.Trim(), StringComparison.InvariantCultureIgnoreCase));

                if (!passwordMatched)
                {
                    // A wrong entry reopens the input. Only Cancel leaves the loop.
                    ModalDialog.ShowInputModal(
                        ModalDialog.Mode.InputOKCancel,
                        "Wrong Password",
                        $"Please enter the password to begin the session.",
                        async (retryResponse, retryPassword) => await PasswordSubmitted(userName, retryResponse, retryPassword, correctPasswords, refreshUIOnCancel),
                        null,
                        InputField.ContentType.Password,
                        hasPassword: true
                    );
                }
                else
                {
                    // If password matched and there's a lockout element, advance past it
                    if (ProtocolManager.currentLockout != null)
                    {
                        // Advance the sequence index to skip the lockout element
                        ProtocolManager.AdvanceSequence(true);
                    }
                    
                    await LoadUser(userName);
                }
                break;
            case ModalDialog.Response.Cancel:
                if (refreshUIOnCancel)
                {
                    FocusAcquired();
                }
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                return;
        }
    }

    /// <summary>
    /// Callback for when a session number is successfully submitted from the modal dialog.
    /// </summary>
    private void EditSessionSubmitted(ModalDialog.Response response, string newSessionCountInput)
    {
        // Log in userData, select it from the select menu with the submit button.
        PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs);
        // A failed parse leaves number at 0; the checks below decide whether that is accepted.
        int.TryParse(newSessionCountInput, out int number);

        switch (response)
        {
            case ModalDialog.Response.Confirm:
                // Valid numbers run from 0 to SessionCount − 1; with SessionCount 5 that is 0 to
                // 4. Empty input is rejected separately, because a failed TryParse also leaves
                // number at 0.
                if (number >= Study.RALNOFENScience.SessionCount || number < 0 || string.IsNullOrEmpty(newSessionCountInput) || newSessionCountInput.Contains("-"))
                {

                    ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel,
                                               $"Invalid Session Number",
                                               $"Please enter a number between 0 and {Study.RALNOFENScience.SessionCount - 1}.",
                                               EditSessionSubmitted,
                                               null,
                                               InputField.ContentType.IntegerNumber);
                    return;
                }

                Study.RALNOFENScience.SessionNumber = number;
                ProtocolManager.ElementNumber = 0;
                // SessionNumber is zero-based. The sequence index for that session is looked up,
                // so the protocol points at element 0 of the chosen session.
                ProtocolManager.TryUpdateProtocol(Study.RALNOFENScience.ProtocolSet, Study.RALNOFENScience.ProtocolKey, ProtocolManager.GetSequenceIndexForSession(Study.RALNOFENScience.SessionNumber), ProtocolManager.ElementNumber);
                PlayerData.Save();
                //Change the session number directly
                selectedUserButton.changeSessionValue(Study.RALNOFENScience.SessionNumber);
                break;
            case ModalDialog.Response.Cancel:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                return;
        }
    }

    /// <summary>
    /// Callback for when a session element is successfully submitted from the modal dialog.
    /// </summary>
    private void EditSessionElementSubmitted(ModalDialog.Response response, int selectionIndex)
    {
        // Log in userData, select it from the select menu with the submit button.
        PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs);

        // Counted on the session that ProtocolManager currently holds, before the response is
        // checked.
        int sessionElementCount = ProtocolManager.currentSession.sessionElements.Count;

        switch (response)
        {
            case ModalDialog.Response.Confirm:

                // Valid indices run from 0 to sessionElementCount − 1 of that session.
                if (selectionIndex >= sessionElementCount || selectionIndex < 0)
                {
                    string header = "Invalid Element";
                    string body = $"The element provided must be a number between 0 and {sessionElementCount}.";
                    ModalDialog.ModalDropdownCallback modalDropdownCallback = EditSessionElementSubmitted;
                    ModalDialog.ShowDropdownModal(header, body, GetSessionElementNames(true), modalDropdownCallback, null, InputField.ContentType.IntegerNumber, 0);
                    return;
                }

                // Save the element number directly
                PlayerData.SetInt("ElementNumber", selectionIndex);
                ProtocolManager.TryUpdateProtocol(Study.RALNOFENScience.ProtocolSet, Study.RALNOFENScience.ProtocolKey, ProtocolManager.GetSequenceIndexForSession(Study.RALNOFENScience.SessionNumber), ProtocolManager.ElementNumber);
                PlayerData.Save();
                break;
            case ModalDialog.Response.Cancel:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                return;
        }
    }

    /// <summary>
    /// Shared by battery and assessment downloads. It holds the message from the most recent error
    /// callback.
    /// </summary>
    private string lastErrorMessage = "";

    /// <summary>
    /// Session element built at runtime for dry runs. It shows a single instruction stage with the
    /// given text.
    /// </summary>
    private class DryRunInstructionElement : SessionElement
    {
        private readonly string instructionText;

        public override string ElementType => "DryRunInstruction";

        public DryRunInstructionElement(string text)
        {
            instructionText = text;
        }

        protected override void _PopulateJSONObject(JsonObject jsonObject)
        {
            jsonObject.Add("Text", instructionText);
        }

        public override Task ExecuteElement(bool resuming)
        {
            var batteryInfo = new BatteryInfo(
                "Dry Run",
                new InstructionsStageInfo("Dry Run", instructionText)
            );

            // FindObjectOfType returns the first active MenuManager, or null when none is loaded.
            var menuManager = FindObjectOfType<MenuManager>();
            return BatteryManager.RunBattery(batteryInfo, menuManager, null);
        }
    }

}
