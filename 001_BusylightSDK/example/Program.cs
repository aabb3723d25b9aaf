/*
 * Prints the red, green and blue values of five predefined BusylightColor entries, one line each
 * in array order, as the name, a space, then the three numbers joined by commas.
 */
using System;
using Busylight;

namespace BusylightExample
{
    public static class Program
    {
        public static void Main()
        {
            var colors = new (string Name, IBusylightColor Color)[]
            {
                ("Red", BusylightColor.Red),
                ("Green", BusylightColor.Green),
                ("Blue", BusylightColor.Blue),
                ("Yellow", BusylightColor.Yellow),
                ("Off", BusylightColor.Off)
            };
            foreach (var (name, color) in colors)
            {
                Console.WriteLine("{0} {1},{2},{3}", name, color.RedRgbValue, color.GreenRgbValue, color.BlueRgbValue);
            }
        }
    }
}
