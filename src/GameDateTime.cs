/*
 * Serializable in-game calendar and clock. Minutes carry into hours, hours into days, days into
 * the seasons of Season.seasons, and the last season into a new year. Every hour step saves
 * through GameManager, so stepping many minutes saves once per hour passed. Comparison and
 * subtraction use only the day count from the start, ignoring hour and minute.
 */
using System;
using UnityEngine;

[Serializable]
public class GameDateTime
{
    public int _date;

    /// <summary>
    /// Index into Season.seasons; it must stay within that array or season and seasonName throw.
    /// </summary>
    public int currentSession;
    public int _year;
    /// <summary>
    /// Resets to 0 each new year, so Day restarts at Mon every year. With the 120-day year, year 1
    /// day 5 gives dayFromStartng 125.
    /// </summary>
    public int _dayOfYear;
    public int _minute = 00;
    public int _hour = 00;

    public GameDateTime()
    {
    }

    public int Minute
    {
        get { return _minute; }
    }

    public int Hour
    {
        get { return _hour; }
    }

    public int Date
    {
        get { return _date; }
    }

    public string Day
    {
        get { return new[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" }[Mathf.Abs(_dayOfYear) % 7]; }
    }

    public int Year
    {
        get { return _year; }
    }

    public Season season
    {
        get { return Season.seasons[currentSession]; }
    }

    public SeasonName seasonName
    {
        get { return Season.seasons[currentSession].Name; }
    }

    public int dayFromStartng
    {
        get { return _year * getTotalDayInYear() + _dayOfYear; }
    }

    /// <summary>
    /// Add single miniute
    /// </summary>
    public void addMinute()
    {
        // At minute 59 the minute wraps to 0 before the hour advances, so the hour's save holds hh:00.
        if (_minute == 59)
        {
            _minute = 0;
            addHour();
        }
        else
        {
            _minute++;
        }
    }

    /// <summary>
    /// Add Minute
    /// </summary>
    /// <param name="i"></param>
    public void addMinute(int i)
    {
        for (int a = 0; a < i; a++)
        {
            addMinute();
        }
    }

    /// <summary>
    /// Add single hour
    /// </summary>
    public void addHour()
    {
        // At 23 the day advances before the hour wraps to 0, so the save sees the new day.
        if (_hour == 23)
        {
            addDay();
            _hour = 0;
            GameManager.intance.saveData();
        }
        else
        {
            _hour++;
            GameManager.intance.saveData();
        }
    }

    /// <summary>
    /// Add Hour
    /// </summary>
    /// <param name="i"></param>
    public void addHour(int i)
    {
        for (int a = 0; a < i; a++)
        {
            addHour();
        }
    }

    /// <summary>
    /// Add single day
    /// </summary>
    public void addDay()
    {
        // _date is zero-based within the season. With Spring's 30 days, _date 29 moves to Summer
        // with _date 0, and leaving Winter at index 4 wraps to Spring of the next year.
        _dayOfYear++;
        if (_date + 1 >= Season.seasons[currentSession].totalDay)
        {
            currentSession++;
            _date = 0;

            if (currentSession >= Season.seasons.Length)
            {
                currentSession = 0;
                _year++;
                _dayOfYear = 0;
            }
        }
        else
        {
            _date++;
        }
    }

    /// <summary>
    /// Add days
    /// </summary>
    /// <param name="i"></param>
    public void addDay(int i)
    {
        for (int a = 0; a < i; a++)
        {
            addDay();
        }
    }

    public override string ToString()
    {
        // Uses a 12-hour format with a one-based date: hour 0 shows 12 AM, hour 12 shows 12 PM,
        // and hour 13 shows 01 PM. For example, _hour 15, _minute 7 and _date 4 on a Wed give 03 :
        // 07 PM, then a new line and 05 Wed.
        return (Hour == 0 ? 12 : (Hour <= 12 ? Hour : Hour - 12)).ToString("D2") + " : " +
               Minute.ToString("D2") + (Hour - 12 >= 0 ? " PM" : " AM") + "\n" + (Date + 1).ToString("D2") + " " + Day;
    }

    public int getDayFromStart()
    {
        return getTotalDayInYear() * _year + _dayOfYear;
    }

    public static int getTotalDayInYear()
    {
        int result = 0;

        foreach (Season v in Season.seasons)
        {
            result += v.totalDay;
        }

        return result;
    }

    public static int operator -(GameDateTime lhs, GameDateTime rhs)
    {
        return lhs.dayFromStartng - rhs.dayFromStartng;
    }

    public static bool operator <(GameDateTime lhs, GameDateTime rhs)
    {
        return lhs.dayFromStartng < rhs.dayFromStartng;
    }

    public static bool operator >(GameDateTime lhs, GameDateTime rhs)
    {
        return lhs.dayFromStartng > rhs.dayFromStartng;
    }

    public static bool operator <=(GameDateTime lhs, GameDateTime rhs)
    {
        return lhs.dayFromStartng <= rhs.dayFromStartng;
    }

    public static bool operator >=(GameDateTime lhs, GameDateTime rhs)
    {
        return lhs.dayFromStartng >= rhs.dayFromStartng;
    }
}

[Serializable]
public class Season
{
    public SeasonName Name;
    public int totalDay;

    public Season(SeasonName name, int totalday)
    {
        Name = name;
        totalDay = totalday;
    }

    /// <summary>
    /// Shared static table; its order sets the season sequence and its totals give
    /// getTotalDayInYear.
    /// </summary>
    public static Season[] seasons = new Season[]
    {
        new Season(SeasonName.Spring, 30),
        new Season(SeasonName.Summer, 30),
        new Season(SeasonName.Fall, 30),
        new Season(SeasonName.Odd, 15),
        new Season(SeasonName.Winter, 15)
    };
}
