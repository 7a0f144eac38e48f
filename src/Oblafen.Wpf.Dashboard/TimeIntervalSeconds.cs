namespace Oblafen.Wpf.Dashboard
{
    /// <summary>
    /// Time window of the graph; each value is its length in seconds.
    /// </summary>
    public enum TimeIntervalSeconds
    {
        Six = 6,
        Thirty = 30,
        Sixty = 60
    }
}
