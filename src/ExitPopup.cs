/*
 * Shows the exit confirmation popup. Opening it ends the analytics session. OK schedules a local
 * push notification and then quits the app, while No or Cancel starts the session again.
 */
using System;

public class ExitPopup : CommonPopup
{
    private static OKDelegate _okAct;
    private static NoDelegate _noAct;
    private static CancelDelegate _cancelAct;

    public static new ExitPopup Show(UnityEngine.GameObject parent, UnityEngine.GameObject prefab)
    {
        SoundManager.PlayShowPopupSound();

        Singleton<IGAWorksManager>.instance.EndSession();

        // Adds the prefab as a child of parent and expects an ExitPopup component on it. The
        // callbacks below are set on this instance.
        var instance = NGUITools.AddChild(parent, prefab).GetComponent<ExitPopup>();
        instance.titleLabel.text = TextDocs.content("POPUP_PLAYEXIT_TITLE");
        instance.textLabel.text = TextDocs.content("POPUP_EXIT_TEXT");

        instance.OnOK = delegate ()
        {
            DateTime now = DateTime.Now;

            int timeNow = now.Hour;
            // Gives the whole hours left until 19:00, ignoring minutes. From 19:00 on it wraps to
            // the next day, so at 19:00 the 0 becomes 24.
            int remainHour = 24 - timeNow - 5;

            if(remainHour <= 0)
            {
                remainHour += 24;
            }

            // Adds two days to the hour gap. At 10:00 remainHour is 9, so the notification fires
            // 57 hours later. At 20:00 it is -1 and becomes 23, giving 71 hours.
            int remainSecond = (48 + remainHour) * 60 * 60;

            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(TextDocs.content("PUSH_TITLE"), TextDocs.content("PUSH_TEXT"), remainSecond);

            // Quit comes after scheduling, so the notification is queued before the app closes.
            UnityEngine.Application.Quit();
        };

        instance.OnNo = delegate ()
        {
            // Starts again the session that was ended when the popup opened; OK has no matching
            // call because the app quits.
            Singleton<IGAWorksManager>.instance.StartSession();
        };

        instance.OnCancel = delegate ()
        {
            Singleton<IGAWorksManager>.instance.StartSession();
        };



        return instance;
    }
}
