/*
 * Sends the player to another scene when they bump into this object, optionally refusing entry
 * outside a weekly schedule. The collision must come from the Player tag, with a destination scene
 * set and no spawnpoint pending in the save system. It then checks CheckSchedule when
 * followSchedule is on, plays a door or scene-change sound through the ClickSound object, flags
 * GameManager.noWakeUp, saves, and loads outsideSceneName@spawnObject. CheckSchedule reads the
 * in-game weekday and clock from DayCycle, compares them with the schedule, and shows a
 * MessageDialog message when the door is shut.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Door : MonoBehaviour
{

	public Transform target;

	public string outsideSceneName;

	public string spawnObject;

	/// <summary>
	/// Kept between calls. When CloseTime is empty it is not reparsed, and isOpenTime then ignores
	/// it.
	/// </summary>
	DateTime closeTime;

    public bool doorSound;

	public ScheduleInfo scheduleInfo;

	/// <summary>
	/// Inspector settings. OpenTime must parse with DateTime.Parse under the current culture
	/// whenever followSchedule is on, since it is parsed even when empty. CloseTimeMessage replaces
	/// the close time in the message when CloseTime is empty.
	/// </summary>
	[Serializable]
	public class ScheduleInfo
	{
		public bool followSchedule;
		public bool Sun = true;
		public bool Mon = true;
		public bool Tue = true;
		public bool Wed = true;
		public bool Thu = true;
		public bool Fri = true;
		public bool Sat = true;
		public string OpenTime = string.Empty;
		public string CloseTime = string.Empty;
		public string CloseTimeMessage = string.Empty;
	}

	// Use this for initialization
	void Start()
	{

	}

	void OnCollisionEnter2D(Collision2D coll)
	{

		if (coll.gameObject.tag == "Player" && !(outsideSceneName.Equals(string.Empty)) && !PixelCrushers.SaveSystem.m_playerSpawnpoint)
		{
            if (scheduleInfo.followSchedule)
            {
                bool canOpen = CheckSchedule();
                if (false == canOpen)
                {
                    return;
                }
            }

            if(doorSound)
            {
                GameObject.Find("ClickSound").GetComponent<ClickSound>().DoorOpen();
            }
            else
            {
                GameObject.Find("ClickSound").GetComponent<ClickSound>().sceneChange();
            }

            GameManager.intance.noWakeUp = true;
            GameManager.intance.saveData();   // the next scene loads the player's data from the save
                PixelCrushers.SaveSystem.LoadScene(outsideSceneName + "@" + spawnObject);
		}
	}

	/// <summary>
	/// Open days come from the switch on the three-letter day name. Times are parsed as clock times
	/// on one date, and an overnight window moves the close to the next day. Example: open 22:00
	/// and close 02:00 make the close tomorrow 02:00. At 01:30 the current time is moved to
	/// tomorrow and counts as open; at 23:00 it stays today and is also open.
	/// </summary>
	public bool CheckSchedule()
	{
		GameDateTime mCurrentDateTime = DayCycle.intance.currentDateTime;
        bool IsOpenDay = false;
        bool isOpenTime = false;

        switch (mCurrentDateTime.Day)
        {
            case "Sun":
                IsOpenDay = scheduleInfo.Sun;
                break;
            case "Mon":
                IsOpenDay = scheduleInfo.Mon;
                break;
            case "Tue":
                IsOpenDay = scheduleInfo.Tue;
                break;
            case "Wed":
                IsOpenDay = scheduleInfo.Wed;
                break;
            case "Thu":
                IsOpenDay = scheduleInfo.Thu;
                break;
            case "Fri":
                IsOpenDay = scheduleInfo.Fri;
                break;
            case "Sat":
                IsOpenDay = scheduleInfo.Sat;
                break;
        }

        DateTime openTime = DateTime.Parse(scheduleInfo.OpenTime, CultureInfo.CurrentCulture);
        if (scheduleInfo.CloseTime != string.Empty)
        {
            closeTime = DateTime.Parse(scheduleInfo.CloseTime, CultureInfo.CurrentCulture);
            if (openTime > closeTime)
            {
                closeTime = closeTime.AddDays(1);
            }
        }

        string currentTime = DayCycle.intance.currentDateTime.Hour + ":" + DayCycle.intance.currentDateTime.Minute;
		DateTime mCurrentTime = DateTime.Parse(currentTime, CultureInfo.CurrentCulture);
		if(openTime>closeTime){
			closeTime = closeTime.AddDays(1);
		}
		// In an overnight window, a time before the close is on the close's day too.
		if(mCurrentTime.AddDays(1)<closeTime){
			mCurrentTime = mCurrentTime.AddDays(1);
		}

		// Open after the open time (strictly, so the exact open minute still counts as closed) and
		// before the close time when there is one.
		isOpenTime = mCurrentTime > openTime && (scheduleInfo.CloseTime == string.Empty || mCurrentTime < closeTime);
        if (IsOpenDay == false || isOpenTime == false)
        {
            if(scheduleInfo.CloseTime != string.Empty)
            {
                // Finds the full weekday name that starts with the short day, so Mon gives Monday.
                string message = IsOpenDay == false ? "It's closed for " + Array.Find(Enum.GetNames(typeof(DayOfWeek)), d => d.StartsWith(mCurrentDateTime.Day)) + "." : "It will open between " + scheduleInfo.OpenTime + " - " + scheduleInfo.CloseTime;
                MessageDialog.intance.show(message);
            }
            else
            {
                string message = IsOpenDay == false ? "It's closed for " + Array.Find(Enum.GetNames(typeof(DayOfWeek)), d => d.StartsWith(mCurrentDateTime.Day)) + "." : "It will open between " + scheduleInfo.OpenTime + " - " + scheduleInfo.CloseTimeMessage;
                MessageDialog.intance.show(message);
            }
		}


        return IsOpenDay && isOpenTime;
	}
}
