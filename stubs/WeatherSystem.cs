// Stand-in for the weather and time-of-day system: a calendar clock that runs with game time,
// the forecast codes and the year's weather tables.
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
    }
}

public class WeatherForecast
{
    public int[] YearWeather = new int[360], YearWeatherAfternoon = new int[360];
}
