/*
 * Converts between local DateTime values and second or millisecond counts measured from the Unix
 * epoch expressed in local time.
 */
using System;

public class TimeManager
{
    public static int NowTime()
    {
        return DateTimeToStamp(DateTime.Now);
    }

    public static int DateTimeToStamp(DateTime time)
    {
        string localId = TimeZoneInfo.Local.Id;
        // Adding the current UTC offset to the epoch gives the epoch in local time, so subtracting
        // it from a local time yields Unix seconds. The offset used is the one in force now, not
        // the one at the given time.
        System.DateTime startTime = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1) + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now), TimeZoneInfo.FindSystemTimeZoneById(localId));
        return (int)((time - startTime).TotalSeconds);
    }

    public static DateTime ToDateTime(long stamp, bool Millisecond = true)
    {
        string localId = TimeZoneInfo.Local.Id;
        System.DateTime startTime = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1) + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now), TimeZoneInfo.FindSystemTimeZoneById(localId));
        DateTime date;
        // Millisecond defaults to true, so a seconds stamp needs false passed explicitly.
        if (Millisecond == false)
            //转化为秒
            date = startTime.AddSeconds(stamp);
        else //转化为毫秒
            date = startTime.AddMilliseconds(stamp);
        Console.WriteLine(date.ToString("yyyy/MM/dd HH:mm:ss:fff"));
        return date;
    }
}
