/*
 * Keeps a single eye-tracking manager alive across scenes. It connects to the Tobii tracker,
 * drives an on-screen tracker box, and writes battery events and gaze samples to a JSON log.
 * BeginEyeTracking starts a timed connection search when needed, awaits it, and then subscribes to
 * BatteryManager events, which EndEyeTracking removes. LogEvent writes only between
 * BeginEyetrackingLog and EndEyetrackingLog. Every frame, Update reapplies the display settings;
 * only while a logger exists does it handle one queued connection flag, refresh eye positions and
 * log a sample.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using UnityEngine;
using Tobii.Research.Unity;
using UnityEngine.UI;
using RALNOFEN.Utility;
using RALNOFEN.Settings;
using RALNOFEN.Parameters;
using LightJson;
using Stimuli;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Tobii.Research;
using System;
using EyeTracker = Tobii.Research.Unity.EyeTracker;


public class PARTEyeTracking : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Start. Later copies destroy their own root object instead.
    /// </summary>
    public static PARTEyeTracking instance;
    /// <summary>
    /// Reset to "None" in OnApplicationQuit.
    /// </summary>
    public static string StudyName = "None";

    private EyeTracker _eyeTracker;

    /// <summary>
    /// Filled by the connection handlers and drained by Update, one flag per frame.
    /// </summary>
    private ConcurrentQueue<EventFlag> _eventFlags = new ConcurrentQueue<EventFlag>();

    private GeneralPartLog _logger;

    private Calibration _calibration;
    private ScreenBasedSaveData _saveData;
    private TrackBoxGuide _trackBoxGuide;

    private bool userSelected;

    /// <summary>
    /// The sample most recently logged by Update. GetLoggableEyetrackerData compares against it by
    /// reference to tell whether new data exists.
    /// </summary>
    private IGazeData m_latestGazeData;

    /// <summary>
    /// Stays null until the first sample is logged.
    /// </summary>
    private JsonObject lastLoggedValue = null;

    [SerializeField] private Button OnApplySettingsButton;

    /// <summary>
    /// These hold the last gaze point on the display area for which each eye's origin was valid.
    /// They start at zero and are not cleared when an eye becomes invalid.
    /// </summary>
    [Space()]
    private Vector2 _lastValidLeftEyePosition;
    private Vector2 _lastValidRightEyePosition;

    [Tooltip("A cached reference to our EyeTrackerBox. Visualizes eye tracking on the screen.")]
    public EyeTrackerBox eyeTackerBox;
    /// <summary>
    /// Overwritten from the DisplayEyeTracking setting on every settings update, except while a
    /// search is running.
    /// </summary>
    public bool displayTrackerBox;
    public bool displaySchatoma;
    /// <summary>
    /// Starts at 0. The first settings update copies the SchatomaSize setting into it whenever the
    /// two differ.
    /// </summary>
    private float schatomaSize;


    public bool WantEyeTracking { get; private set; }
    public bool IsInitialized { get; private set; }
    public bool IsLogging { get; private set; }
    public string LogFilenameTag { get; private set; }


    public async Task BeginEyeTracking()
    {
        
        // The flag is set before the search so that UpdateEyetrackerDisplaySetting already treats
        // eye tracking as wanted while the connection is being sought.
        WantEyeTracking = true;

        if (!IsInitialized)
        {
            if (!searchingForConnection)
                StartCoroutine(SearchForConnection());

            // Yields once per player-loop iteration until the coroutine clears the flag, so the
            // await lasts as long as the search, which is about two seconds of frame time at most.
            while (searchingForConnection)
                await UniTask.Yield();

            if (!IsInitialized)
            {
                Debug.LogWarning("Failed to initialize eye tracker.");
                WantEyeTracking = false;
                return;
            }
        }

        // These run only after a successful connection. Each successful call adds the four
        // handlers again, so calls should be paired with EndEyeTracking.
        BatteryManager.BatteryBegun += OnBatteryBegin;
        BatteryManager.BatteryEnded += OnBatteryEnd;

        BatteryManager.BatteryStageBegun += OnBatteryStageBegin;
        BatteryManager.BatteryStageEnded += OnBatteryStageEnd;
    }

    public void EndEyeTracking()
    {
        // Returns early when tracking is not wanted or there is no connection, so no
        // unsubscription is attempted in that case.
        if (!WantEyeTracking || !IsInitialized)
            return;

        
        WantEyeTracking = false;

        BatteryManager.BatteryBegun -= OnBatteryBegin;
        BatteryManager.BatteryEnded -= OnBatteryEnd;

        BatteryManager.BatteryStageBegun -= OnBatteryStageBegin;
        BatteryManager.BatteryStageEnded -= OnBatteryStageEnd;
    }

    private void OnBatteryBegin(string batteryName, int _batteryNumber, double _batteryStartTime)
    {
        LogEvent("BatteryStart", new JsonValue(batteryName));
    }

    private void OnBatteryEnd(JsonObject batterySummary)
    {
        // Only the "Battery" entry of the summary is logged, not the whole object.
        LogEvent("BatteryEnd", batterySummary["Battery"]);
    }

    private JsonObject GetBatteryStageData(BatteryStageInfo batteryStageInfo)
    {
        JsonObject batteryStageData = new JsonObject
        {
            ["Name"] = batteryStageInfo.DisplayName,
            ["Type"] = batteryStageInfo.GetSelectionSerializationName()
		};

        return batteryStageData;
    }

    private void OnBatteryStageBegin(BatteryStageInfo batteryStageInfo)
    {
        LogEvent("BatteryStageBegin", GetBatteryStageData(batteryStageInfo));
    }

    private void OnBatteryStageEnd(BatteryStageInfo batteryStageInfo)
    {
        LogEvent("BatteryStageEnd", GetBatteryStageData(batteryStageInfo));
    }

    /// <summary>
    /// A null filenameTag makes the foreach throw. Only ASCII letters and digits are kept: for
    /// example, "Session-01 A" becomes "Session01A". A tag with nothing left, such as "--", falls
    /// back to "EyeTracking". The unfiltered tag is still stored in LogFilenameTag.
    /// </summary>
    public void BeginEyetrackingLog(string filenameTag)
    {
        IsLogging = true;
        LogFilenameTag = filenameTag;
        StringBuilder raw_filename = new StringBuilder();
        foreach (char ch in filenameTag)
        {
	        if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9'))
	        {
		        raw_filename.Append(ch);
	        }
        }

        string fileName = raw_filename.ToString();
        if (string.IsNullOrEmpty(fileName))
        {
	        fileName = "EyeTracking";
        }

        _logger = new GeneralPartLog(fileName);
    }

    public void EndEyetrackingLog()
    {
        IsLogging = false;

        // Calling this with no logger only clears IsLogging.
        if (_logger != null)
            _logger.CloseFile();

        _logger = null;


    }

    public void LogEvent(string eventName, JsonValue eventData)
    {


        // Both checks are needed. IsLogging is set before the logger exists, and OnApplicationQuit
        // nulls the logger without clearing IsLogging.
        if (!IsLogging || _logger == null)
        {
            return;
        }

        JsonObject jsonObject;
        // Each record has the shape {"event", "t", "data"}, where t is taken from Epoch.Time when
        // the event is logged.
        jsonObject = new JsonObject
        {
	        ["event"] = eventName,
	        ["t"] = Epoch.Time,
	        ["data"] = eventData
        };

        _logger.LogJsonObject(jsonObject);
    }

    public bool LeftEyePositionIsValid()
    {
        // The validity checks read the processed sample, whereas logging in Update uses
        // LatestGazeData.
        return _eyeTracker.LatestProcessedGazeData.Left.GazeOriginValid;
    }

    public bool RightEyePositionIsValid()
    {
        return _eyeTracker.LatestProcessedGazeData.Right.GazeOriginValid;
    }

    public bool UpdateEyePositions()
    {
        // Each eye's stored point updates only when that eye's origin is valid, and the result is
        // true only when both are valid. For example, with the left eye valid and the right
        // invalid, the left point updates, the right keeps its older value, and the method returns
        // false, so Update neither logs nor moves the box that frame.
        bool success = true;

		Vector2 latestValidPosistion;
        if ( LeftEyePositionIsValid())
        {
            latestValidPosistion = _eyeTracker.LatestProcessedGazeData.Left.GazePointOnDisplayArea;
            _lastValidLeftEyePosition = latestValidPosistion;
        }
        else
        {
            success = false;
        }

        if (RightEyePositionIsValid())
        {
            latestValidPosistion = _eyeTracker.LatestProcessedGazeData.Right.GazePointOnDisplayArea;
            _lastValidRightEyePosition = latestValidPosistion;
        }
        else
        {
            success = false;
        }

        return success;
	}

    public Vector2 GetRightEyePosition()
    {
        return _lastValidRightEyePosition;
    }

    public Vector2 GetLeftEyePosition()
    {
        return _lastValidLeftEyePosition;
    }
    public Vector2 GetAveragedEyePositions()
    {
        // Averages the stored points component-wise. For example, (0.2,0.4) and (0.4,0.6) give
        // (0.3,0.5). Before any valid reading, both points are zero.
        return (_lastValidLeftEyePosition + _lastValidRightEyePosition) / 2;
	}

    // Eyetracker functionality
    public void ActivateEyeTrackerBox()
    {
        // The styling follows the DisplaySchatoma setting read fresh here, not the cached
        // displaySchatoma field.
        eyeTackerBox.ActivateBox();
        displayTrackerBox = true;
        bool displaySchatomaSetting = BaseSettingsMenu.GetSettingBool("DisplaySchatoma");

        if (displaySchatomaSetting)
        {
            InitializeEyetrackerBoxAsSchatoma();
        }
        else
        {
            InitializeEyetrackerBoxNotAsSchatoma();
        }
    }

    public void InitializeEyetrackerBoxAsSchatoma()
    {

        // Scales by schatomaSize, which is 0 until a settings update has read SchatomaSize, so the
        // circle can collapse until then.
        eyeTackerBox.mainTrackerCircle.transform.localScale = Vector3.one* schatomaSize; 

        var mainImage2 = eyeTackerBox.mainTrackerCircle.GetComponent<UnityEngine.UI.Image>();
        mainImage2.color = Color.clear;

        // GetComponentsInChildren also returns the Image on the circle itself, which is why the
        // main image is skipped. This keeps it transparent while only the child images turn black.
        foreach (var image in eyeTackerBox.mainTrackerCircle.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>())
        {
            if (image == mainImage2) continue;

            image.color = Color.black;
        }

        eyeTackerBox.secondaryTrackerCircle.SetActive(false);
    }

    public void InitializeEyetrackerBoxNotAsSchatoma()
    {

        eyeTackerBox.mainTrackerCircle.transform.localScale = Vector3.one * 2; // Restore to normal just in case

        var mainImage2 = eyeTackerBox.mainTrackerCircle.GetComponent<UnityEngine.UI.Image>();
        // This reverses the schatoma styling: the main image becomes white, the children take the
        // box's activeColor, and the secondary circle is shown again.
        mainImage2.color = Color.white;

        foreach (var image in eyeTackerBox.mainTrackerCircle.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>())
        {
            if (image == mainImage2) continue;

            image.color = eyeTackerBox.activeColor;
        }

        eyeTackerBox.secondaryTrackerCircle.SetActive(true); // Reactive with default parameters
    }

    public void DeactivateEyeTrackerBox()
    {
        displayTrackerBox = false;
        eyeTackerBox.DeactivateBox();
    }

	// These event handlers will be attached to events outside of the main thread. Therefore, we can't do things like swap Unity objects or adjust the GUI
	// inside of these functions. Our work around is to set a series of flags here, and then process them in Update.
	#region EyeTracker State Functionality
	private enum EventFlag
    {
        ConnectionLost = 0,
        ConnectionRestored
    }

    public void OnConnectionLostHandler(object sender, ConnectionLostEventArgs e)
    {
        // Only enqueues the flag; the box is changed later on the main thread in Update.
        _eventFlags.Enqueue(EventFlag.ConnectionLost);
    }

    public void OnConnectionRestoredHandler(object sender, ConnectionRestoredEventArgs e)
    {
        _eventFlags.Enqueue(EventFlag.ConnectionRestored);
    }

    private IEnumerator SearchForConnection()
    {
        // The guard keeps overlapping calls from running two searches. The flag is set before the
        // first yield, so a second StartCoroutine in the same frame already sees it.
        if (!searchingForConnection)
        {
            Debug.Log("Searching for eye tracker connection...");
            searchingForConnection = true;
            bool foundEyetrackerConnection = false;
            yield return new WaitForEndOfFrame();


            // The box stays hidden for the whole search and is shown again only if a connection is
            // found and displayTrackerBox is set.
            DeactivateEyeTrackerBox();

            float maxTime = 2.0f;
            float elapsedTime = 0f;

            // Polls once per frame for up to 2 seconds of Time.deltaTime, which is about 120
            // frames at 60 fps. Because deltaTime is scaled, a time scale of 0 stops this timeout
            // from advancing. The check needs the _eyeTracker assigned in Start.
            while (elapsedTime < maxTime)
            {
                elapsedTime += Time.deltaTime;
                if (_eyeTracker != null && _eyeTracker.EyeTrackerInterface != null)
                {
                    foundEyetrackerConnection = true;
                    break;
                }
                yield return null;
            }
            Debug.Log($"Search for eye tracker connection took {elapsedTime} seconds: found={foundEyetrackerConnection}.");

            if (foundEyetrackerConnection)
            {
                // Nothing in this class sets IsInitialized back to false. Because searches start
                // only while it is false, the handler subscription below happens at most once per
                // instance.
                IsInitialized = true;

                _eyeTracker = EyeTracker.Instance;
                SubscribeEventHandlers();

                if (displayTrackerBox)
                {
                    ActivateEyeTrackerBox();
                }
                else
                {
                    DeactivateEyeTrackerBox();
				}
            }

            Debug.Log("Finished searching for eye tracker connection.");
            searchingForConnection = false;

        }
        yield return null;
    }

    private void ProcessEventFlag(EventFlag flag)
    {


        // A lost connection hides the box. A restored connection reapplies the current
        // displayTrackerBox choice.
        switch (flag)
        {
            case EventFlag.ConnectionLost:
                DeactivateEyeTrackerBox();
                break;

            case EventFlag.ConnectionRestored:

                if (displayTrackerBox)
                {
                    ActivateEyeTrackerBox();
                }
                else
                {
                    DeactivateEyeTrackerBox();
                }

                break;
        }
    }
    #endregion

    #region Eyetracker basic logic
    /// <summary>
    /// Subscribes the event listening to all state changes
    /// </summary>
    private void SubscribeEventHandlers()
    {
        _eyeTracker.EyeTrackerInterface.ConnectionLost += OnConnectionLostHandler;
        _eyeTracker.EyeTrackerInterface.ConnectionRestored += OnConnectionRestoredHandler;

    }

    /// <summary>
    /// Unsubscribes the event listening to all state changes
    /// </summary>
    private void UnsubscribeEventHandlers()
    {
        _eyeTracker.EyeTrackerInterface.ConnectionLost -= OnConnectionLostHandler;
        _eyeTracker.EyeTrackerInterface.ConnectionRestored -= OnConnectionRestoredHandler;
    }

    private void UpdateEyetrackerDisplaySetting()
    {
        // Skipping during a search keeps the box hidden while the connection is unresolved.
        if (searchingForConnection) return;

        displayTrackerBox = BaseSettingsMenu.GetSettingBool("DisplayEyeTracking");
        bool displaySchatomaSetting = BaseSettingsMenu.GetSettingBool("DisplaySchatoma");

        // The box is managed when eye tracking is wanted or the schatoma setting is on. Otherwise
        // it is hidden.
        if (WantEyeTracking || displaySchatomaSetting)
        {

            if (IsInitialized)
            {

                if (displayTrackerBox)
                {
                    ActivateEyeTrackerBox();
                }
                else
                {
                    DeactivateEyeTrackerBox();
                }
            }
            else
            {
                // A failed search leaves IsInitialized false, so the next call, from Update on the
                // next frame, starts another two-second search.
                StartCoroutine(SearchForConnection());
            }


            // The box is restyled only when the setting differs from the cached displaySchatoma,
            // which is updated just after this block.
            if(displaySchatomaSetting && displaySchatomaSetting != displaySchatoma)
            {
                InitializeEyetrackerBoxAsSchatoma();
            }
            else if (!displaySchatomaSetting && displaySchatomaSetting != displaySchatoma)
            {
                InitializeEyetrackerBoxNotAsSchatoma();
            }
        }
        else if (!WantEyeTracking || !displayTrackerBox)
        {
            DeactivateEyeTrackerBox();
        }

        displaySchatoma = displaySchatomaSetting;

        // For example, with schatomaSize 0 and a setting of 3, the field becomes 3, and the circle
        // is rescaled only if schatoma display is on.
        bool changedSchatomaSetting = BaseSettingsMenu.GetSettingFloat("SchatomaSize") != schatomaSize;
        if (changedSchatomaSetting)
        {
            schatomaSize = BaseSettingsMenu.GetSettingFloat("SchatomaSize");
            if (!displaySchatoma) return;

            InitializeEyetrackerBoxAsSchatoma();
		}
    }

    bool searchingForConnection;
    #endregion
    #region MonoBehaviour Functions

    private void Start()
    {
        // Singleton: keep a single instance alive across scene changes
        if (instance != null)
        {
            // Destroys the whole root hierarchy of the duplicate, not just this component.
            Destroy(transform.root.gameObject);
            return;
        }

        instance = this;
        // Persistence is applied to the root object, because Unity keeps only root GameObjects
        // across scene loads.
        DontDestroyOnLoad(transform.root.gameObject);

        // Set variables
        _eyeTracker = EyeTracker.Instance;
        _calibration = Calibration.Instance;
        _saveData = ScreenBasedSaveData.Instance;
        _trackBoxGuide = TrackBoxGuide.Instance;
        // The box starts hidden and is shown only after a successful search.
        DeactivateEyeTrackerBox();

        if(OnApplySettingsButton != null)
        {
            if(OnApplySettingsButton.onClick == null)
            {
                OnApplySettingsButton.onClick = new Button.ButtonClickedEvent();
            }

            // The apply button reuses the same routine that Update calls each frame.
            OnApplySettingsButton.onClick.AddListener(UpdateEyetrackerDisplaySetting);
        }
    }

    private void Update()
    {
        UpdateEyetrackerDisplaySetting();
        if (_logger == null)
        {
            // Only listen for events (and react to them) if there is an active logger. In the case of this project, we will
            // not want to do anything if a logger is NOT active.
            return;
        }
        //Handle event
        if (_eventFlags.Count > 0)
        {
            // Only one flag is handled per frame, so a burst of flags is worked off over the
            // following frames.
            if (_eventFlags.TryDequeue(out EventFlag eventFlag))
            {
                ProcessEventFlag(eventFlag);
            }
            else
            {
                Debug.Log("Failed to dequeue eventflag.");
            }
        }
        // Unity's object bool conversion is false for null or destroyed objects, so logging stops
        // if any singleton is missing.
        if (!_eyeTracker || !_calibration || !_saveData || !_trackBoxGuide)
        {
            return;
        }

        if (UpdateEyePositions())
        {
            m_latestGazeData = _eyeTracker.LatestGazeData;
            // The raw LatestGazeData is logged and cached, while eye positions come from the
            // processed sample.
            lastLoggedValue = LoggableGazeDataGenerator.GenerateLoggableGazeData(_eyeTracker.LatestGazeData);

            LogEvent("EyeTrackerData", lastLoggedValue);

            eyeTackerBox.UpdateTrackerBoxPosition(GetAveragedEyePositions());
        }
    }

    public JsonObject GetLoggableEyetrackerData()
    {
        // This is a reference comparison, so it returns null when the tracker still holds the same
        // sample object that Update last logged.
        if (_eyeTracker.LatestGazeData == m_latestGazeData)
        {
            // No new data available, so return null
            return null;
        }

        return LoggableGazeDataGenerator.GenerateLoggableGazeData(_eyeTracker.LatestGazeData);
    }

	public JsonObject GetLastLoggableEyetrackerData()
	{
		return lastLoggedValue;
	}

	public bool EyetrackerInstanceConnected()
    {
        return _eyeTracker.Connected;
    }

    public IGazeData GetLastGazeData()
    {
        return m_latestGazeData;
    }

	private void OnApplicationQuit()
	{
        // The logger is closed here but IsLogging keeps its value; StudyName is reset to "None".
        if (_logger != null) _logger.CloseFile();

		_logger = null;
        StudyName = "None";
        
	}
	
	#endregion
	#region OnDestroy
	private void OnDestroy()
    {
        // Handlers are removed only when the tracker and its interface still exist; otherwise the
        // subscriptions are left untouched.
        if (_eyeTracker != null && _eyeTracker.EyeTrackerInterface != null)
        {
            UnsubscribeEventHandlers();
        }
    }
    #endregion
}
