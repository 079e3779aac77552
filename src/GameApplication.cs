/*
 * Tracks total play time across sessions and reacts to the app going to the background or
 * returning. Start loads the saved base from PlayerPrefs "PlayTime" and starts a once-per-second
 * coroutine that sets playTime to that base plus the seconds since the session started. On pause
 * the total is saved and a local reminder notification is scheduled. On resume the saved total
 * becomes the new base, the start is reset and pending notifications are cancelled.
 */
using UnityEngine;
using System.Collections;

public class GameApplication : Singleton<GameApplication>
{
    private long _startPlayTimeTicks;
    private int _startPlayTime = 0;
    private int _playTime;
    public UIFont juaFont;
    public UIFont nanumGothicFont;
	
    private long _elapsedTimeL;
    private int _elapsedTime;
    private System.DateTime _nowTime;

    private bool _isForground;

    public int playTime { get { return _playTime; } }

    public bool isForground { get { return _isForground; } }
    
    void Awake()
    {
        // Keeps this object across scene loads, so the timer coroutine and the pause handling
        // outlive any single scene.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first launch starts counting from
        // zero.
        _startPlayTime = PlayerPrefs.GetInt("PlayTime");
        _nowTime = System.DateTime.Now;
        _startPlayTimeTicks = _nowTime.Ticks;
        StartCoroutine(CheckPlayTime());
	}

    void OnDestroy()
    {
    }

    IEnumerator CheckPlayTime()
    {
        while (true)
        {
            _nowTime = System.DateTime.Now;
            _elapsedTimeL = _nowTime.Ticks - _startPlayTimeTicks;
            System.TimeSpan elapsedSpan = new System.TimeSpan(_elapsedTimeL);
            // The cast truncates, so a base of 100 with 65.7 s elapsed gives playTime 165.
            _elapsedTime = (int)elapsedSpan.TotalSeconds;
            _playTime = _startPlayTime + _elapsedTime;
            yield return new WaitForSeconds(1.0f);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // The saved value can be up to one second old, since _playTime only changes on each
            // coroutine tick.
            PlayerPrefs.SetInt("PlayTime", _playTime);
            // Uses the local time from the last coroutine tick, not the moment of the pause.
            int hour = _nowTime.Hour;
            // The delay is 48 hours plus 19 minus the hour, wrapped into 1..24. For example, hour
            // 14 gives 53 hours (190800 s) and hour 20 gives 71 hours.
            int pushHour = 24 - hour - 5;
            if (pushHour <= 0)      pushHour += 24;
            int pushDay = 48 + pushHour;
            int seconds = pushDay * 60 * 60;
            AndroidNotificationManager.Instance.ScheduleLocalNotification(TextDocs.content("PUSH_TITLE"), TextDocs.content("PUSH_TEXT"), seconds);
            _isForground = false;
        }
        else
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
            }
            // Reloading the saved total and restarting the tick count means time spent in the
            // background is not added.
            _startPlayTime = PlayerPrefs.GetInt("PlayTime");
            _startPlayTimeTicks = System.DateTime.Now.Ticks;
            AndroidNotificationManager.Instance.CancelAllLocalNotifications();
            _isForground = true;
        }
    }

    public void OnInjectionDetected()
    {
        IGAWorksManager.instance.Retention("InjectionDetected");
    }
}
