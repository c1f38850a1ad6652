/*
 * Cycles the world's weather through BasicWeatherScenario components that share one rain object
 * and one lightning object. Init must run before any scenario starts, so that each one has those
 * references. If no state is set, Start hard-starts the sunny scenario for two seconds. After
 * that, a sunny scenario runs for 200 to 360 seconds, then a random other weather runs for 2 to 4
 * seconds, and the loop repeats. Each step subscribes a handler to the starting scenario's
 * EndScenarioEvent, and that handler unsubscribes itself when the scenario ends.
 */
using UnityEngine;

public enum WeatherStates
{
    None,
    Sunny,
    Cloudy,
    Foggy,
    LowRain,
    Storm,
    SandStorm,
}

public class WeatherController : MonoBehaviour {

    /// <summary>
    /// Records the current scenario so EndScenarioHandler knows which event to unsubscribe from. If
    /// it is set in the inspector, Start starts nothing.
    /// </summary>
    public WeatherStates weatherState;
    public MyRainScript Rain;
    public Lighting lighting;
    public BasicWeatherScenario sunnyScenario;
    public BasicWeatherScenario cloudyScenario;
    public BasicWeatherScenario foggyScenario;
    public BasicWeatherScenario lowRainScenario;
    public BasicWeatherScenario stormScenario;
    public BasicWeatherScenario sandstormScenario;

    public void Init()
    {
        sunnyScenario.Init(Rain, lighting);
        cloudyScenario.Init(Rain, lighting);
        foggyScenario.Init(Rain, lighting);
        lowRainScenario.Init(Rain, lighting);
        stormScenario.Init(Rain, lighting);
        sandstormScenario.Init(Rain, lighting);
    }


    void Start ()
    {
        if (weatherState == WeatherStates.None)
        {
            weatherState = WeatherStates.Sunny;
            // Subscribing before the start ensures the end of this short opening run is caught.
            sunnyScenario.EndScenarioEvent += EndScenarioHandler;
            sunnyScenario.HardStartScenario(2f);
        }
    }

    void EndScenarioHandler()
    {

        switch (weatherState)
        {
            case WeatherStates.Sunny:
                // The Sunny case is reached only after the opening hard start; later sunny runs
                // end through EndDefaultScenario instead.
                sunnyScenario.EndScenarioEvent -= EndScenarioHandler;
                break;
            case WeatherStates.Cloudy:
                cloudyScenario.EndScenarioEvent -= EndScenarioHandler;
                break;
            case WeatherStates.Foggy:
                foggyScenario.EndScenarioEvent -= EndScenarioHandler;
                break;
            case WeatherStates.LowRain:
                lowRainScenario.EndScenarioEvent -= EndScenarioHandler;
                break;
            case WeatherStates.Storm:
                stormScenario.EndScenarioEvent -= EndScenarioHandler;
                break;
            case WeatherStates.SandStorm:
                sandstormScenario.EndScenarioEvent -= EndScenarioHandler;
                break;

        }
        // Unsubscribing first keeps handlers from piling up when the same scenario runs again
        // later.
        StartDefaultScenario();
    }

    void StartScenario(WeatherStates state)
    {
        // A new length between 2 and 4 seconds is drawn for each call.
        float timeScenario = UnityEngine.Random.Range(2f, 4f);
        switch (state)
        {
            case WeatherStates.Cloudy:
                weatherState = WeatherStates.Cloudy;
                cloudyScenario.EndScenarioEvent += EndScenarioHandler;
                cloudyScenario.StartScenario(timeScenario);
                break;
            case WeatherStates.Foggy:
                weatherState = WeatherStates.Foggy;
                foggyScenario.EndScenarioEvent += EndScenarioHandler;
                foggyScenario.StartScenario(timeScenario);
                break;
            case WeatherStates.LowRain:
                weatherState = WeatherStates.LowRain;
                lowRainScenario.EndScenarioEvent += EndScenarioHandler;
                lowRainScenario.StartScenario(timeScenario);
                break;
            case WeatherStates.Storm:
                weatherState = WeatherStates.Storm;
                stormScenario.EndScenarioEvent += EndScenarioHandler;
                stormScenario.StartScenario(timeScenario);
                break;
            case WeatherStates.SandStorm:
                weatherState = WeatherStates.SandStorm;
                sandstormScenario.EndScenarioEvent += EndScenarioHandler;
                sandstormScenario.StartScenario(timeScenario);
                break;

        }

    }

    void StartDefaultScenario()
    {
        weatherState = WeatherStates.Sunny;
        sunnyScenario.EndScenarioEvent += EndDefaultScenario;
        // The 200 to 360 second countdown begins only after the sunny fog fade has finished.
        sunnyScenario.StartScenario(UnityEngine.Random.Range(200f, 360f));
    }
    void EndDefaultScenario()
    {
        sunnyScenario.EndScenarioEvent -= EndDefaultScenario;
        // The integer Range excludes 7, so it yields 2 to 6: Cloudy, Foggy, LowRain, Storm or
        // SandStorm, never None or Sunny.
        StartScenario((WeatherStates)UnityEngine.Random.Range(2, 7));
    }
}
