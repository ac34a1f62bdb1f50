/*
 * Cave exit trigger: on a Player collision it can enforce a weekday and game-time schedule, then
 * plays the door sound and asks for confirmation through CaveExitDoorMessage, passing this door's
 * index and target scene name. CheckSchedule reads DayCycle's current time, turns OpenTime and
 * CloseTime into today's clock times, shows the reason through MessageDialog when closed, and
 * returns whether the door may open.
 */
using UnityEngine;
using System;
using System.Globalization;
public class CaveExitDoor : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Passed with scence to the exit dialog, which stores it in GameManager.currentDoorIndex
    /// before loading that scene.
    /// </summary>
    public int index;
    /// <summary>
    /// Scene name handed to GameManager.intance.loadSceneByName when the player confirms.
    /// </summary>
    public string scence;
    public string Message;

    private DateTime closeTime;

    [System.Serializable]
    public class ScheduleInfo
    {
        public bool followSchedule;
        /// <summary>
        /// Every weekday starts enabled; clearing a flag closes the door for that whole day,
        /// whatever the time.
        /// </summary>
        public bool Sun = true, Mon = true, Tue = true, Wed = true, Thu = true, Fri = true, Sat = true;
        public string OpenTime = string.Empty, CloseTime = string.Empty, CloseTimeMessage = string.Empty;
    }

    public ScheduleInfo scheduleInfo;

    // Use this for initialization
    void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // With followSchedule off, the door never consults the clock.
            if (scheduleInfo.followSchedule)
            {
                bool displayQuestionDialog = CheckSchedule();
                if (!displayQuestionDialog) { return; }
            }
            GameObject.Find("ClickSound").GetComponent<ClickSound>().DoorOpen();
            CaveExitDoorMessage.intance.show(Message, index, scence);
        }

       
    }

    /// <summary>
    /// True only if today's flag is set and game time is after OpenTime; otherwise it shows the
    /// reason. A set CloseTime also closes it from that time on.
    /// </summary>
    public bool CheckSchedule()
    {
        GameDateTime dateTime = DayCycle.intance.currentDateTime;

        bool dayIsOpen = false;
        bool timeIsOpen = false;

        // Day is matched against three-letter names; anything else keeps dayIsOpen false and the
        // door closed.
        switch (dateTime.Day)
        {
            case "Sun":
                dayIsOpen = scheduleInfo.Sun;
                break;
            case "Mon":
                dayIsOpen = scheduleInfo.Mon;
                break;
            case "Tue":
                dayIsOpen = scheduleInfo.Tue;
                break;
            case "Wed":
                dayIsOpen = scheduleInfo.Wed;
                break;
            case "Thu":
                dayIsOpen = scheduleInfo.Thu;
                break;
            case "Fri":
                dayIsOpen = scheduleInfo.Fri;
                break;
            case "Sat":
                dayIsOpen = scheduleInfo.Sat;
                break;
        }

        DateTime openTime = DateTime.Parse(scheduleInfo.OpenTime, CultureInfo.CurrentCulture);
        if (scheduleInfo.CloseTime != string.Empty)
        {
            closeTime = DateTime.Parse(scheduleInfo.CloseTime, CultureInfo.CurrentCulture);
            // A close earlier than the open marks an overnight window, so the close moves to the
            // next day.
            if (openTime > closeTime) { closeTime = closeTime.AddDays(1); }
        }
        
        string timestring = DayCycle.intance.currentDateTime.Hour + ":" + DayCycle.intance.currentDateTime.Minute;
        // The game clock is rebuilt as an hour:minute string and parsed, which puts it on today's
        // date, the same as openTime.
        DateTime forceTime = DateTime.Parse(timestring, CultureInfo.CurrentCulture);

        if (openTime > closeTime) { closeTime = closeTime.AddDays(1); }
        // In an overnight window, a time before the close is on the close's day too.
        if (forceTime.AddDays(1) < closeTime) { forceTime = forceTime.AddDays(1); }
        // With 20:00-01:00, game time 00:30 becomes tomorrow 00:30 and is open, 21:00 stays today
        // and is open, and 15:00 falls before 20:00 and is closed. Both bounds are exclusive.
        timeIsOpen = forceTime > openTime && (scheduleInfo.CloseTime == string.Empty || forceTime < closeTime);

        if (dayIsOpen == false || timeIsOpen == false)
        {
            if (scheduleInfo.CloseTime != string.Empty)
            {
                // The day's full name: "Thu" gives "It's closed for Thursday."
                string message = (!dayIsOpen) ? "It's closed for " + Array.Find(Enum.GetNames(typeof(DayOfWeek)), d => d.StartsWith(dateTime.Day)) + "." : "It will open between " + scheduleInfo.OpenTime + " - " + scheduleInfo.CloseTime;
                MessageDialog.intance.show(message);
            }
            else
            {
                // Without a CloseTime, CloseTimeMessage is shown after the dash instead of a time.
                string message = (!dayIsOpen) ? "It's closed for " + Array.Find(Enum.GetNames(typeof(DayOfWeek)), d => d.StartsWith(dateTime.Day)) + "." : "It will open between " + scheduleInfo.OpenTime + " - " + scheduleInfo.CloseTimeMessage;
                MessageDialog.intance.show(message);
            }

        }
        return (dayIsOpen && timeIsOpen);
    }

}
