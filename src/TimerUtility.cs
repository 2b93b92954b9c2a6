public static class TimerUtility
{
    /// <summary>
    /// The countdown text "mm:ss"; 75.4 seconds gives "01:15".
    /// </summary>
    public static string SecToMin(float seconds)
    {
        int wholeSeconds = (int)seconds;
        return (wholeSeconds / 60).ToString("00") + ":" + (wholeSeconds % 60).ToString("00");
    }
}
