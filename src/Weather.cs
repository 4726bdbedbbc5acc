public enum Weather
{
    Sunny,
    Rainy,
    Hot,
    Random
}
