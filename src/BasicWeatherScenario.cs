/*
 * Runs one weather setting: it pushes its rain intensity into the shared rain object and moves the
 * global fog density and color to its own values. StartScenario fades them in over several frames
 * through StartingScenario, while HardStartScenario sets them at once. Init must be called first,
 * because both paths use the rain object. Once the values are applied, DefaultStart marks the
 * scenario started, FixedUpdate counts TimeLeft down, and at zero EndScenario stops the flash loop
 * and raises EndScenarioEvent. With WillLighting on, ShowingLighting asks the Lighting object for
 * a flash every 0 to 2 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class BasicWeatherScenario : MonoBehaviour {

    public Action EndScenarioEvent;
    private MyRainScript Rain;
    private Lighting Lighting;
    /// <summary>
    /// Seconds remaining. The countdown runs only while IsStarted is true, and that is set only
    /// after the scenario's values are fully applied, so the fade time is not counted.
    /// </summary>
    public float TimeLeft;
    public bool IsStarted;
    public Color SkyColor;
    public Color FogColor;
    public float FogDensity;
    public float RainIntensity;
    public bool WillLighting;
    public float CloudSpeed;
    public float SpeedTransition;
    /// <summary>
    /// Progress of the fog fade from 0 to 1, reset to 0 by StartScenario.
    /// </summary>
    float Transition;

    public void Init(MyRainScript rain, Lighting lighting)
    {
        Rain = rain;
        this.Lighting = lighting;

    }

    public virtual void StartScenario(float time)
    {
        TimeLeft = time;
        Transition = 0;
        StartCoroutine("StartingScenario");
    }

    public virtual void HardStartScenario(float time)
    {
        TimeLeft = time;
        DefaultStart();
    }

    public void DefaultStart()
    {
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.fogColor = FogColor;
        Rain.RainIntensity = RainIntensity;
        if (WillLighting)
        {
            StartCoroutine("ShowingLighting");
        }
        IsStarted = true;
    }

    public void FixedUpdate()
    {
        if (IsStarted)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown follows
            // game time.
            TimeLeft -= Time.deltaTime;
            if(TimeLeft<=0)
            {
                TimeLeft = 0;
                IsStarted = false;
                EndScenario();
            }

        }
    }

    protected void EndScenario()
    {
        if (WillLighting)
        {
            StopCoroutine("ShowingLighting");
        }
        if (EndScenarioEvent != null)
            EndScenarioEvent();
    }

    protected virtual IEnumerator StartingScenario()
    {
        Rain.RainIntensity = RainIntensity;
        float start_fog = RenderSettings.fogDensity;
        Color start_color = RenderSettings.fogColor;
        while (true)
        {


            yield return new WaitForEndOfFrame();
            Transition = Mathf.MoveTowards(Transition,1, Time.deltaTime* SpeedTransition );

            // MoveTowards with a step of |target - start| × Transition lands at start + (target -
            // start) × Transition. For example, from 0.01 to 0.05 at Transition 0.5 it gives 0.03.
            RenderSettings.fogDensity = Mathf.MoveTowards(start_fog , FogDensity, Mathf.Abs( (FogDensity - start_fog) * Transition ));
            RenderSettings.fogColor = Color.Lerp(start_color, FogColor, Transition);

            if (Aux.Approximately(Transition, 1, 0.001f))
            {
                DefaultStart();
                break;
            }
        }
    }

    IEnumerator ShowingLighting()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 2f));
            this.Lighting.ShowLighting();
        }

    }
}
