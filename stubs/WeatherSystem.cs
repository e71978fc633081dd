// Stand-in for the weather and time-of-day system: a calendar clock that runs with game time,
// the year's weather tables (a code the HUD draws for each morning and afternoon, made at start)
// and the forecast codes read from them.
using UnityEngine;

public class WeatherSystem : MonoBehaviour
{
    public int yearCounter = 1, monthCounter = 3, dayCounter = 1, hourCounter, minuteCounter;
    public string[] MonthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
    public int weatherForecaster, weatherForecaster_next;
    public WeatherForecast UWF = new WeatherForecast();
    public int startTimeHour = 6, startTimeMinute;
    public float Hour;
    public float dayLengthHour = 6f, nightLengthHour = 20f;
    public float minutesPerSecond = 1f;
    float minutes;

    void Start()
    {
        for (int day = 0; day < 360; day++)
        {
            UWF.YearWeather[day] = Random.Range(0, 5);
            UWF.YearWeatherAfternoon[day] = Random.Range(0, 5);
        }
    }

    public void LoadTime()
    {
        hourCounter = startTimeHour;
        minuteCounter = startTimeMinute;
        minutes = 0f;
        Hour = hourCounter + minuteCounter / 60f;
    }

    void Update()
    {
        minutes += Time.deltaTime * minutesPerSecond;
        for (; minutes >= 1f; minutes -= 1f)
        {
            if (++minuteCounter < 60) continue;
            minuteCounter = 0;
            if (++hourCounter < 24) continue;
            hourCounter = 0;
            if (++dayCounter <= 30) continue;
            dayCounter = 1;
            if (++monthCounter <= 12) continue;
            monthCounter = 1;
            yearCounter++;
        }
        Hour = hourCounter + (minuteCounter + minutes) / 60f;
        // Today's code and the next day's, from the half day's table.
        int[] half_day = hourCounter < 12 ? UWF.YearWeather : UWF.YearWeatherAfternoon;
        int today = (monthCounter - 1) * 30 + dayCounter - 1;
        weatherForecaster = half_day[today];
        weatherForecaster_next = half_day[(today + 1) % 360];
    }
}

public class WeatherForecast
{
    public int[] YearWeather = new int[360], YearWeatherAfternoon = new int[360];
}
