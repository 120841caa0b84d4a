/*
 * Shows one user in a selectable list: study name, session progress and when the next session
 * unlocks. The main button is enabled only once the lockout time has passed and sessions remain.
 * Initialize fills the row from UserData through RALNOFENScience and must run before the row is
 * used, since Update and the click handlers read the fields it sets. Update watches for the
 * lockout to pass, then refreshes the text, interactability and the optional skip, bypass and
 * dry-run buttons. Clicks are forwarded to callbacks passed to Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using RALNOFEN.Users;
using System;
using Study;

public class OnlineUserButton : MonoBehaviour
{
    /// <summary>
    /// Reads the label, so the value is whatever Initialize wrote there.
    /// </summary>
    public string UserName { get { return userNameText.text; } }

    [SerializeField] Image userButtonBG;
    [SerializeField] Button userButton;
    [SerializeField] Text userNameText;
    [SerializeField] Text studyNameText;
    [SerializeField] Text sessionsCompletedText;
    [SerializeField] Text sessionsRemainingText;
    [SerializeField] Text nextSessionText;

    [SerializeField] Color highlightedColor;
    [SerializeField] private GameObject deleteButtonFrame;
    [SerializeField] Button skipLockoutButton;
    [SerializeField] Button bypassLockoutButton;
    [SerializeField] Button dryRunButton;

    public Button deleteButton;
    public Button editSessionButton;
    public Button editSessionElementButton;

    private int totalSessionCount;
    private Color unhighlightedColor;
    /// <summary>
    /// Invoked without a null check on main-button clicks, so Initialize must receive a non-null
    /// callback.
    /// </summary>
    private Action<OnlineUserButton> callback;
    private Action<UserData> onSkipLockout;
    private Action<UserData> onBypassLockout;
    private Action<UserData> onDryRun;
    private UserData userData;
    /// <summary>
    /// Effective unlock time, never earlier than the moment Initialize ran; see
    /// GetEffectiveLockoutTime.
    /// </summary>
    private DateTime nextSession;
    private bool remainingSessions;
    /// <summary>
    /// True when the unlock time was still ahead at Initialize; lets Update refresh the row once
    /// when it passes.
    /// </summary>
    private bool wasLocked;
    private bool hasBypassPassword;

    private void Awake()
    {
        userButton.onClick.AddListener(Execute);
        // Captured before any highlighting so SetHighlighted can restore it.
        unhighlightedColor = userButtonBG.color;

        if (skipLockoutButton != null)
            skipLockoutButton.onClick.AddListener(OnSkipLockoutClicked);
        if (bypassLockoutButton != null)
            bypassLockoutButton.onClick.AddListener(OnBypassLockoutClicked);
        if (dryRunButton != null)
            dryRunButton.onClick.AddListener(OnDryRunClicked);
    }
    private void Update()
    {
        // Runs once per lockout, because clearing wasLocked stops the refresh on later frames.
        if (wasLocked && remainingSessions && DateTime.Now >= nextSession)
        {
            wasLocked = false;
            nextSessionText.text = "Next Session Available: Now";
            UpdateAvailability();
            UpdateSkipButtonVisibility();
            UpdateBypassButtonVisibility();
            UpdateDryRunButtonVisibility();
        }
    }

    private void OnSkipLockoutClicked()
    {
        onSkipLockout?.Invoke(userData);
    }

    private void OnBypassLockoutClicked()
    {
        onBypassLockout?.Invoke(userData);
    }

    private void OnDryRunClicked()
    {
        onDryRun?.Invoke(userData);
    }

    private void Execute()
    {
        callback(this);
    }

    public void Initialize(UserData userData, Action<OnlineUserButton> callback, Action<UserData> onSkipLockout = null, Action<UserData> onBypassLockout = null, Action<UserData> onDryRun = null)
    {
        this.userData = userData;
        this.onSkipLockout = onSkipLockout;
        this.onBypassLockout = onBypassLockout;
        this.onDryRun = onDryRun;
        userNameText.text = userData.UserName;
        studyNameText.text = RALNOFENScience.GetStudyName(userData);
        int sessionNumber = RALNOFENScience.GetSessionNumber(userData);
        int sessionCount = RALNOFENScience.GetSessionCount(userData);
        // The same count as sessionCount, kept so changeSessionValue can rebuild the label.
        totalSessionCount = RALNOFENScience.GetSessionCount(userData);
        // For example, 3 done of 10 gives true; 10 of 10 gives false and the row shows the study
        // as completed.
        remainingSessions = (sessionCount > sessionNumber);
        sessionsCompletedText.text = $"Sessions Completed: {sessionNumber} / {sessionCount}";
        nextSession = GetEffectiveLockoutTime(userData);
        hasBypassPassword = RALNOFENScience.GetLockoutHasBypassPassword(userData);

        sessionsRemainingText.gameObject.SetActive(false);
        deleteButtonFrame.gameObject.SetActive(false);
        editSessionButton.gameObject.SetActive(false);
        editSessionElementButton.gameObject.SetActive(false);
        UpdateSkipButtonVisibility();
        UpdateBypassButtonVisibility();
        UpdateDryRunButtonVisibility();

        if (!remainingSessions)
        {
            nextSessionText.text = "Study Completed!";
            nextSessionText.color = Color.green;
        }
        else
        {
            string nextAvailableString;

            // An expired lockout was clamped to an earlier Now, so it always lands in this branch.
            if (nextSession <= DateTime.Now)
            {
                nextAvailableString = "Now";
                wasLocked = false;
            }
            else
            {
                // Rounding up keeps the shown time from being earlier than the real unlock; "g" is
                // the culture's short date and time.
                nextAvailableString = RoundUpToNextMinute(nextSession).ToString("g");
                wasLocked = true;
            }

            nextSessionText.text = "Next Session Available: " + nextAvailableString;
            nextSessionText.color = Color.black;
        }
        // Assigned last, after all the text and button states are set.
        this.callback = callback;
        UpdateAvailability();
    }

    private void UpdateSkipButtonVisibility()
    {
        if (skipLockoutButton == null) return;
        // Skip appears only while the global lock is off and the unlock is still ahead.
        bool shouldShow = !PlayerData.GlobalData.IsLocked
                          && remainingSessions
                          && nextSession > DateTime.Now;
        skipLockoutButton.gameObject.SetActive(shouldShow);
    }

    private void UpdateBypassButtonVisibility()
    {
        if (bypassLockoutButton == null) return;
        // Unlike skip, bypass ignores the global lock but requires a bypass password.
        bool shouldShow = remainingSessions
                          && nextSession > DateTime.Now
                          && hasBypassPassword;
        bypassLockoutButton.gameObject.SetActive(shouldShow);
    }

    private void UpdateDryRunButtonVisibility()
    {
        if (dryRunButton == null) return;
        // Dry run covers the opposite time case to skip: the session is already available.
        bool shouldShow = !PlayerData.GlobalData.IsLocked
                          && remainingSessions
                          && nextSession <= DateTime.Now;
        dryRunButton.gameObject.SetActive(shouldShow);
    }

    /// <summary>
    /// Example: 14:05:30 becomes 14:06:00, while 14:05:00.000 is returned unchanged.
    /// </summary>
    private static DateTime RoundUpToNextMinute(DateTime time)
    {
        if (time.Second == 0 && time.Millisecond == 0)
            return time;

        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0)
            .AddMinutes(1);
    }

    private DateTime GetEffectiveLockoutTime(UserData userData)
    {
        DateTime lockoutExpiration = RALNOFENScience.GetLockoutExpiration(userData);
        // A past or current expiration is replaced by now, so callers treat it as already
        // unlocked.
        return lockoutExpiration > DateTime.Now ? lockoutExpiration : DateTime.Now;
    }

    public void SetHighlighted(bool highlightOn)
    {
        userButtonBG.color = (highlightOn ? highlightedColor : unhighlightedColor);
    }

    public void UpdateAvailability()
    {
        // Also called from Update once the lockout passes, so the button enables without a new
        // Initialize.
        userButton.interactable = (DateTime.Now >= nextSession && remainingSessions);
    }

    public void DeleteButtonVisibility(bool isAdmin)
    {
        if (isAdmin)
        {
            deleteButtonFrame.SetActive(true);
        }
        else
        {
            deleteButtonFrame.SetActive(false);
        }

    }
    /// <summary>
    /// Changes only the completed count shown; remainingSessions and availability stay as
    /// Initialize set them.
    /// </summary>
    public void changeSessionValue(int newSessionNumVal)
    {
        sessionsCompletedText.text = $"Sessions Completed: {newSessionNumVal} / {totalSessionCount}";
    }
}
