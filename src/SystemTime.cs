/*
 * Keeps a game clock in whole Unix seconds (systemCurrTime). While online it counts up from
 * Unity's unscaled time. While offline each tick resets it to the device clock. Every tick goes
 * through SetTime, which also saves the value to PlayerPrefs about every two seconds. The
 * constructor and OffLine compare the device clock with the last known value and set a persistent
 * error flag when the clock has gone back more than 120 seconds. OpenTime must be called to
 * register Update with StaticUpdater; Close removes it and runs one last tick.
 */
using System;
using UnityEngine;
using Utility;
using Random = UnityEngine.Random;
 

 public class SystemTime:Singleton<SystemTime>
{
	
 	
    string lastTimePP { get { return "SystemTime.bytm"; } }
	string m_lastTimePP;


    string timeErrorPP { get { return "SystemTime.timeErrorPP"; } }


    public long systemCurrTime;


    float lasetTime = 0;
    float setTime;
    bool m_isOnLile;

    /// <summary>
    /// Going online clears the error flag. Going offline snaps the clock straight to the device
    /// time.
    /// </summary>
    public bool isOnLile { get { return m_isOnLile; }
        set {
            m_isOnLile = value;
            if (m_isOnLile)
                PlayerPrefs.SetInt(timeErrorPP, 0);
            else
                systemCurrTime = GetTimeStamp() / 1000;
        } }



    public SystemTime()
	{
		// A missing key parses as 0, so the first run never sets the error flag.
		long lastTime= long.Parse(PlayerPrefs.GetString (lastTimePP, "0"));
        long currTime = GetTimeStamp() / 1000;
        JupTime(currTime, lastTime);

	}

    public void OpenTime() {
        StaticUpdater.Instance.AddRenderUpdateCallBack(Update);
    }

    public void Close() {
        StaticUpdater.Instance.RemoveRenderUpdateCallBack(Update);
        SetTime();
    }
    public void Update()
    {
        SetTime();

    }

    void SetTime() {
        // On the first tick lasetTime is still 0, so it is seeded first and that tick adds no
        // time.
        if (lasetTime == 0)
            lasetTime = Time.unscaledTime;

        float deltatime = Time.unscaledTime - lasetTime;
        lasetTime = Time.unscaledTime;

        if (isOnLile)
        {
            // currTime gathers fractional seconds; e.g. 0.7 plus a 0.5 delta gives 1.2, which adds
            // 1 to systemCurrTime and leaves 0.2.
            currTime += deltatime;
            if (currTime >= 1)
            {
                systemCurrTime += (long)(currTime);
                currTime %= 1;
            }
        }else
            OffLine();

        setTime += deltatime;
        // setTime counts seconds since the last save; once it passes 2 it resets and the clock is
        // written to PlayerPrefs.
        if (setTime > 2)
        {
            setTime = 0;
            PlayerPrefs.SetString(lastTimePP, systemCurrTime.ToString());
        }
    }

    float currTime;

    public bool GetTimeLegal() {
        return PlayerPrefs.GetInt(timeErrorPP, 0) == 0;
    }
    public void CloseTimeError() {
        PlayerPrefs.SetInt(timeErrorPP, 0);
    }

    public void OffLine() {
        long currTime = GetTimeStamp() / 1000;
        JupTime(currTime, systemCurrTime);
        this.systemCurrTime = currTime;
    }
    void JupTime(long currTime,long lastTime) {
        // The flag is set only when the current time is more than 120 s before the last one: last
        // 1000 and current 870 gives -130 and is flagged, while 900 gives -100 and is not. Once
        // set, the flag stays until CloseTimeError or going online clears it.
        if (currTime - lastTime < -120)
        {
            Debug.Log("时间错误");
            PlayerPrefs.SetInt(timeErrorPP, 1);
        }
    }

    public long GetTimeStamp()
    {
        // Milliseconds since 1970-01-01 UTC; callers divide by 1000 to get whole seconds.
        return Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);

    }

    /// <summary>
    /// The argument is added as milliseconds from the Unix epoch, and the result is converted to
    /// local time.
    /// </summary>
    public DateTime GetDateTimeFromLongSeconds(long Milliseconds)
    {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return dtStart.AddMilliseconds(Milliseconds).ToLocalTime();
    }

    public DateTime GetNowSystemDateTime()
    {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
       // GetCurrMilliseconds is systemCurrTime * 1000, so the result only changes in whole
       // seconds.
       return dtStart.AddMilliseconds(GetCurrMilliseconds()).ToLocalTime();
    }

    public long  GetCurrMilliseconds()
    {
        return systemCurrTime * 1000;
    }





}
