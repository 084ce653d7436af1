/*
 * Converts millisecond Unix timestamps to local dates and estimates server time by adding the
 * realtime elapsed since the last server sync to the synced date.
 */
using System;
using UnityEngine;

public class SteinTime
{
    private static DateTime serverDataTime;
    private static float _serverTime;
    // functions
    #region 时区换算
    static DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
    public static DateTime JavaTimeStampToDate(long timeStamp)
    {
        // One millisecond is 10,000 ticks, so a timestamp of 1000 becomes one second after the
        // epoch, expressed in local time.
        TimeSpan toNow = new TimeSpan(timeStamp * 10000);
        DateTime targetDt = dtStart.Add(toNow);
        return targetDt;
    }
    #endregion

    public static DateTime Now
    {
        get
        {
            return DateTime.Now;
        }
    }

    public static void SetServerTime(Int64 serverTime)
    {
        serverDataTime = SteinTime.JavaTimeStampToDate(serverTime);
        _serverTime = Time.realtimeSinceStartup;
    }

    public static DateTime ServerNow
    {
        get
        {
            // Elapsed seconds times 1e7 gives ticks; before any SetServerTime call this counts up
            // from the default DateTime.
            TimeSpan toNow = new TimeSpan((long)((Time.realtimeSinceStartup - _serverTime) * 1e7f));
            return serverDataTime.Add(toNow);
        }
    }
}
