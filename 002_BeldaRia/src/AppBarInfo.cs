namespace BeldaRia
{
    /// <summary>
    /// The taskbar's place on the screen; MainWindow keeps a field of it.
    /// </summary>
    public class AppBarInfo
    {
    }
}
