/*
 * Drives one node in a tree of unlockables whose state persists in PlayerPrefs under a key built
 * from this object's name and the name of every ancestor. A node moves between the saved states
 * Locked, WaitingToBeMadeAvailable, WaitingToBeUnlocked and Unlocked. Timed waits store a
 * timestamp string that Update polls through TimeStampUnlock, showing a countdown and an optional
 * fill icon until it passes. Unlocking a node asks its parent to re-check, and the parent unlocks
 * once every listed lower-tier node is unlocked, so unlocks cascade up the chain.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockableObject : MonoBehaviour
{
    /// <summary>
    /// Raised from UnlockObject after the unlock inspector event, for code subscribers.
    /// </summary>
    public delegate void Unlock();
    public event Unlock OnUnlock;

    [Tooltip("Unlockable directly above this object in the unlockable chain")]
    [SerializeField]
    private UnlockableObject higherTierUnlockable;
    public UnlockableObject HigherTierUnlockable
    {
        get { return this.higherTierUnlockable; }
        set { higherTierUnlockable = value; }
    }

    [Tooltip("All lower tiered objects that must be unlocked before this object is unlocked")]
    [SerializeField]
    private UnlockableObject[] lowerTierUnlockables;

    [SerializeField] private bool availableForUnlockAtStart = true;
    /// <summary>
    /// An in-memory flag that CheckUnlockedStatus reads on lower tiers; the saved State key is what
    /// survives between sessions.
    /// </summary>
    public bool IsUnlocked = false;

    [Header("Time-based Unlock Info")]
    [SerializeField] private Text timeCountdownText;
    [SerializeField] private Button unlockButton;
    [SerializeField] private GameObject buildIcon;
    [SerializeField] private Sprite buildIconSprite;
    [SerializeField] private bool isTimeStampUnlocked;
    [SerializeField] private bool addsBuildIcons;
    [Tooltip("UI Vertical layout group for fillable build icons on timestamp-unlocked objects")]
    [SerializeField] private VerticalLayoutGroup buildIconGroup;

    /// <summary>
    /// Set in Initialize when the component is present; the timestamp paths call it directly.
    /// </summary>
    private TimeStampUnlock timeStampUnlock;

    /// <summary>
    /// The save-key prefix: for an object named "Door" under "House" under "Town", it becomes
    /// "DoorHouseTown".
    /// </summary>
    string identifier;

    /// <summary>
    /// The single build icon spawned for this object's current wait, or null; AddToBuildIcons
    /// refuses to spawn a second one.
    /// </summary>
    private ImageFill currentFillImage;

    #region Unity Events

    [Header("Unity Events")]
    [SerializeField]
    private UnityEvent onEnableUnityEvent;

    [SerializeField]
    private UnityEvent onNotAvailableUnityEvent;

    [SerializeField]
    private UnityEvent onAvailableTimeStampSetUnityEvent;

    [SerializeField]
    private UnityEvent onAvailableUnityEvent;

    [SerializeField]
    private UnityEvent onUnlockTimeStampSetUnityEvent;

    [SerializeField]
    private UnityEvent onUnlockUnityEvent;

    [SerializeField]
    private UnityEvent onLockUnityEvent;

    #endregion

    private void Initialize()
    {
        if(GetComponent<TimeStampUnlock>())
        {
            this.timeStampUnlock = GetComponent<TimeStampUnlock>();
        }

        this.identifier = this.gameObject.name;
        UnlockableObject highestUnlockable = this;
        while(highestUnlockable.HigherTierUnlockable != null)
        {
            highestUnlockable = highestUnlockable.HigherTierUnlockable;
            this.identifier += highestUnlockable.gameObject.name;
        }

        // Objects not available at start stay gated until MakeAvailableForUnlock writes "true";
        // returning here skips all state restoration and UI setup.
        if(!availableForUnlockAtStart && PlayerPrefs.GetString(this.identifier + "Available", "false") == "false")
        {
            this.onNotAvailableUnityEvent.Invoke();
            return;
        }

        // Both events fire again on every enable once availability has been saved.
        if (!availableForUnlockAtStart && PlayerPrefs.GetString(this.identifier + "Available", "false") == "true")
        {
            this.onAvailableTimeStampSetUnityEvent.Invoke();
            this.onAvailableUnityEvent.Invoke();
        }

        if(!IsUnlocked)
		{
            if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
			{
                ShowTimeLeft();
                // An icon is spawned only if none exists yet, so repeated enables in a waiting
                // state keep a single icon.
                if(addsBuildIcons && !this.currentFillImage)
				{
                    AddToBuildIcons(this.buildIcon, GetSecondsLeft());
				}
			}
		}

        if (unlockButton)
        {
            // Any state other than Locked means a wait or an unlock is already under way, so the
            // button stays disabled.
            if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Unlocked" || PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                this.unlockButton.interactable = false;
            }
        }

        if(timeCountdownText)
		{
            // The countdown text is hidden when no wait is running.
            if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Unlocked" || PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Locked")
			{
                this.timeCountdownText.gameObject.SetActive(false);
            }
		}

        // Restores the saved state; a waiting state stays waiting so Update finishes it.
        if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Unlocked")
        {
            UnlockObject();
        }
        else if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Locked")
        {
            LockObject();
        }
    }

    #region Unlocking Logic

    public void UnlockObject()
    {
        // IsUnlocked is set first because the parent's CheckUnlockedStatus below reads it on each
        // lower-tier node.
        this.IsUnlocked = true;
        PlayerPrefs.SetString(this.identifier + "State", "Unlocked");
        this.onUnlockUnityEvent.Invoke();
        if (this.OnUnlock != null)
        {
            this.OnUnlock();
        }
        if (this.HigherTierUnlockable)
        {
            // Cascades upward: the parent unlocks if all its lower tiers now are unlocked, and may
            // in turn check its own parent.
            this.HigherTierUnlockable.CheckUnlockedStatus();
        }

        if(currentFillImage)
		{
            // The wait is over, so its build icon is removed.
            Destroy(this.currentFillImage.gameObject);
            this.currentFillImage = null;
		}
    }

    public void LockObject()
    {
        this.IsUnlocked = false;
        PlayerPrefs.SetString(this.identifier + "State", "Locked");
        this.onLockUnityEvent.Invoke();
    }

    public void SetUnlockTimeStamp(DateTime time)
    {
        // DateTime.ToString uses the current culture, and TimeStampUnlock parses the string back
        // with Convert.ToDateTime in the same culture.
        PlayerPrefs.SetString(this.identifier + "UnlockTime", time.ToString());
        // The state must be written before GetSecondsLeft runs, because GetSecondsLeft picks the
        // UnlockTime or AvailableTime key from it.
        PlayerPrefs.SetString(this.identifier + "State", "WaitingToBeUnlocked");

        int numOfSeconds = GetSecondsLeft();
        if (addsBuildIcons)
        {
            AddToBuildIcons(this.buildIcon, numOfSeconds);
        }
        this.unlockButton.interactable = false;
        this.onUnlockTimeStampSetUnityEvent.Invoke();
    }

    public void SetAvailableTimeStamp(DateTime time)
	{
        PlayerPrefs.SetString(this.identifier + "AvailableTime", time.ToString());
        PlayerPrefs.SetString(this.identifier + "State", "WaitingToBeMadeAvailable");

        int numOfSeconds = GetSecondsLeft();
        if (addsBuildIcons)
        {
            AddToBuildIcons(this.buildIcon, numOfSeconds);
        }
        this.onAvailableTimeStampSetUnityEvent.Invoke();
    }

    public void AddToBuildIcons(GameObject newIcon, float seconds)
    {
        // Only one fill icon exists per object at a time; a call made while one exists is ignored.
        if(currentFillImage != null)
        {
            return;
        }

        GameObject tempBuildIcon = Instantiate(newIcon, buildIconGroup.transform);
        currentFillImage = tempBuildIcon.GetComponent<ImageFill>();
        if(currentFillImage)
		{
            currentFillImage.SetImage(this.buildIconSprite);
            currentFillImage.buildTime = seconds;
        }

        LayoutRebuilder.MarkLayoutForRebuild(this.buildIconGroup.transform as RectTransform);
    }

    public bool CheckUnlockedStatus()
    {
        // Returns true when this node is or becomes unlocked, and false while any lower tier is
        // still locked.
        if (IsUnlocked)
        {
            return true;
        }
        else if ((!IsUnlocked && PlayerPrefs.GetString(this.identifier + "State", "Locked") == "Unlocked")
            || (isTimeStampUnlocked && PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" && this.timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(this.identifier + "UnlockTime", string.Empty))))
        {
            // Reached when the save already says Unlocked or a timed unlock's timestamp has
            // passed, even if lower tiers are still locked.
            this.UnlockObject();
            return true;
        }

        // Assumes the node is unlocked, then reverts at the first locked lower tier; with an empty
        // lowerTierUnlockables array the node unlocks at once.
        this.IsUnlocked = true;
        foreach (UnlockableObject unlockable in this.lowerTierUnlockables)
        {
            if (!unlockable.IsUnlocked)
            {
                this.IsUnlocked = false;
                return false;
            }
        }

        if(this.IsUnlocked)
		{
            UnlockObject();
		}

        return true;
    }

    public void MakeAvailableForUnlock()
    {
        // Availability is saved as a string flag, and the state drops back to Locked so the node
        // can now be unlocked normally.
        PlayerPrefs.SetString(this.identifier + "Available", "true");
        PlayerPrefs.SetString(this.identifier + "State", "Locked");
        if (currentFillImage)
        {
            Destroy(this.currentFillImage.gameObject);
            this.currentFillImage = null;
        }
        this.onAvailableUnityEvent.Invoke();
    }

    #endregion

    #region Timer Related Functions

    private void Update()
    {
        // Only timestamp-unlocked objects poll; other objects change state only through direct
        // calls.
        if(!isTimeStampUnlocked)
        {
            return;
        }

        if (!IsUnlocked)
        {
            if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                if (currentFillImage)
                {
                    // The fill is refreshed with the remaining seconds every frame.
                    this.currentFillImage.SetCurrentFill(GetSecondsLeft());
                }
                ShowTimeLeft();
            }

            // Each wait state checks its own saved timestamp key; when that time passes, the node
            // unlocks or becomes available.
            if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" && this.timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(this.identifier + "UnlockTime",string.Empty)))
            {
                UnlockObject();
            }
            else if (PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeMadeAvailable" && this.timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(this.identifier + "AvailableTime", string.Empty)))
            {
                MakeAvailableForUnlock();
            }
        }
    }

    /// <summary>
    /// Uses the whole span: 1h 2m 5s gives 3725 seconds.
    /// </summary>
    private int GetSecondsLeft()
	{
        // The timestamp key is chosen from the saved state: WaitingToBeUnlocked uses UnlockTime,
        // and any other state uses AvailableTime.
        string unlockTimeString = PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(this.identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(this.identifier + "AvailableTime", string.Empty);
        TimeSpan timeToUnlock = this.timeStampUnlock.GetTimeSpanLeft(unlockTimeString);
        // The cast truncates toward zero, and the span is already clamped at zero, so the result
        // is never negative.
        int numOfSeconds = (int)timeToUnlock.TotalSeconds;
        return numOfSeconds;
    }

    private void ShowTimeLeft()
	{
        if (!timeCountdownText)
        {
            return;
        }
        string unlockTimeString = PlayerPrefs.GetString(this.identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(this.identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(this.identifier + "AvailableTime", string.Empty);
        TimeSpan timeToUnlock = this.timeStampUnlock.GetTimeSpanLeft(unlockTimeString);
        // Shows total minutes without padding and seconds padded to two digits: 1h 2m 5s shows
        // "62:05".
        string countdownTimer = string.Format("{0:0}:{1:00}", (int)timeToUnlock.TotalMinutes, timeToUnlock.Seconds);
        this.timeCountdownText.text = countdownTimer;
    }

    #endregion
    private void OnEnable()
    {
        // The enable event fires before Initialize, so the state events that Initialize raises
        // come after it.
        this.onEnableUnityEvent.Invoke();
        Initialize();
    }
}
