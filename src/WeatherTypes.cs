/// <summary>
/// The weather outside, in the order of the window texture's rows.
/// </summary>
public enum WeatherTypes
{
    Sunny,
    Rainy,
    Snowy
}
