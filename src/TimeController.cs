/*
 * Keeps a 24-hour game clock in sync with real seconds and drives lighting from it. TimeController
 * adds frame time to a seconds counter that wraps every ratio_1h_sec * 24 seconds. Each frame it
 * converts that counter into an HourMin and samples the light curve at the fractional hour for
 * both the light and the ambient intensity. Init must run first, since game_time and the starting
 * seconds are created there.
 */
using System;
using UnityEngine;

[Serializable]
public class HourMin
{
    public int h;
    public int m;

    /// <summary>
    /// Converts real seconds to clock time: 150 s at ratio 60 gives 2.5, so H = 2 and M = 30; if
    /// the minute rounds up to 60, the M setter carries it into the next hour.
    /// </summary>
    public HourMin Set(float system_seconds, float ratio)
    {
        float time = system_seconds / ratio;

        H = (int)time;
        M = Mathf.RoundToInt((time - H) * 60); 

        return this;
    }
    /// <summary>
    /// H is set before M, so a minute carry still advances the hour: 22:50 plus 1:30 gives H = 23,
    /// then M = 80 becomes 20 and H wraps from 24 to 0, giving 0:20.
    /// </summary>
    public HourMin Set(int h, int m)
    {
        H = h;
        M = m;

        return this;
    }
    public HourMin Set(HourMin hm) => Set(hm.H, hm.M);


    public float GetSystemTime(float ratio) => H * ratio + M * ratio / 60;
    public float GetGameTime() => H + M / 60f;

    public int H
    {
        get
        {
            return h;
        }
        set
        {
            // Subtracts 24 only once, so values up to 47 map into 0 to 23.
            h = value;
            if (h > 23)
                h = h - 24;
        }
    }
    public int M
    {
        get
        {
            return m;
        }
        set
        {
            m = value;
            // Subtracts 60 only once, so values up to 119 map into 0 to 59.
            if (M > 59)
            {
                m = m - 60;
                H++;
            }
        }
    }

}

public class TimeController : MonoBehaviour
{
    public HourMin StartTime;
    public int xp_per_hour;

    [Header("Light")]
    public Light light;
    public AnimationCurve lighting_curve_by_24h;
    public float light_curve_multipler;

    float sys_time_sec;
    HourMin game_time;
    float sys_played;
    float hour_timer;

    [Header("Data")]
    public float ratio_1h_sec = 60;

    public event Action OnHourPlayed;

    public void Init()
    {
        game_time = new HourMin();
        game_time.Set(StartTime);

        sys_time_sec = game_time.GetSystemTime(ratio_1h_sec);

        light.intensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
    }

    private void Update()
    {
        sys_time_sec += Time.deltaTime;
        // Resets to exactly zero, dropping any time past the end of the day.
        if (sys_time_sec >= SecondsInOneDay)
            sys_time_sec = 0;

        sys_played += Time.deltaTime;

        hour_timer += Time.deltaTime;
        // The hour timer only resets when someone is subscribed, so with no listeners it keeps
        // growing, and the next subscriber gets an event on the following frame.
        if (hour_timer > ratio_1h_sec && OnHourPlayed != null)
        {
            hour_timer = 0;
            OnHourPlayed.Invoke();
        }

        game_time.Set(sys_time_sec, ratio_1h_sec);

        light.intensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
        RenderSettings.ambientIntensity = lighting_curve_by_24h.Evaluate(game_time.GetGameTime()) * light_curve_multipler;
    }

    public float SecondsInOneDay => ratio_1h_sec * 24;
    public HourMin GameTime => game_time;

    public void AddTime(int h, int m)
    {
        game_time.Set(game_time.H + h, game_time.M + m);
        // The seconds counter is rebuilt from the new clock so the next Update continues from the
        // adjusted time.
        sys_time_sec = game_time.GetSystemTime(ratio_1h_sec);
    }
}
