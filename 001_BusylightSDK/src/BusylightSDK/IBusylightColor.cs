namespace Busylight
{
    /// <summary>
    /// An RGB color the Busylight can show.
    /// </summary>
    public interface IBusylightColor
    {
        int RedRgbValue { get; set; }

        int GreenRgbValue { get; set; }

        int BlueRgbValue { get; set; }
    }
}
