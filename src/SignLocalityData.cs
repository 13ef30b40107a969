/*
 * Saved sign-in progress stored under one ES3 key. Loading resets todaySigned whenever the stored
 * sign time lies before the start of today, so signing is allowed again on a new day.
 */
using System;
using UnityEngine;

public class SignLocalityData
{
    public static string dataKey = "SignLocalityData";
    
    public int signDays;
    public bool todaySigned;
    public int time;
    
    public static SignLocalityData GetSignLocalityData()
    {
        var data = ES3.Load(dataKey, new SignLocalityData());
        var now = TimeManager.DateTimeToStamp(DateTime.Now.Date);
        if (data.time == 0 || data.time < now)
        {
            data.todaySigned = false;
            SetSignLocalityData(data);
        }
        return data;
    }

    public static void SetSignLocalityData(SignLocalityData signLocalityData)
    {
        ES3.Save(dataKey, signLocalityData);
    }
}
