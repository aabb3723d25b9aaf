namespace Busylight
{
    /// <summary>
    /// Holds three channel levels as ints; each preset below builds a fresh instance rather than
    /// sharing one.
    /// </summary>
    public class BusylightColor : IBusylightColor
    {
        //Holds the internal value of the Busylight Color's red value
        private int rgbRed;

        /// <summary>
        /// Red color level. Must be whole number between 0 and 255.
        /// </summary>
        public int RedRgbValue
        {
            get { return rgbRed; }
            // Stored as given, so keeping the value within 0 to 255 is the caller's rule.
            set { rgbRed = value;}

        }

        //Holds the internal value of the Busylight Color's green value
        private int rgbGreen;

        /// <summary>
        /// Green color level. Must be a whole number between 0 and 255.
        /// </summary>
        public int GreenRgbValue
        {
            get { return rgbGreen; }
            set { rgbGreen = value; }
        }

        //Holds the internal value of the Busylight Color's blue value
        private int rgbBlue;

        /// <summary>
        /// Blue color level. Must be a whole number between 0 and 255.
        /// </summary>
        public int BlueRgbValue
        {
            get { return rgbBlue; }
            set { rgbBlue = value; }
        }


        /// <summary>
        /// Predefined RGB value for the color red
        /// </summary>
        public static BusylightColor Red
        {
            get
            {
                // A new instance is built on every read, so changing the returned color never
                // alters what later reads of Red return, and two reads are different objects.
                return new BusylightColor
                {
                    RedRgbValue = 255,
                    GreenRgbValue = 0,
                    BlueRgbValue = 0
                };
            }
        }

        /// <summary>
        /// Predefined RGB value for the color green
        /// </summary>
        public static BusylightColor Green
        {
            get
            {
                return new BusylightColor
                {
                    BlueRgbValue = 0,
                    GreenRgbValue = 255,
                    RedRgbValue = 0
                };
            }
        }


        /// <summary>
        /// Predefined RGB value for the color blue
        /// </summary>
        public static BusylightColor Blue
        {
            get
            {
                return new BusylightColor
                {
                    BlueRgbValue = 255,
                    GreenRgbValue = 0,
                    RedRgbValue = 0
                };
            }
        }

        /// <summary>
        /// Predefined RGB value for the color yellow
        /// </summary>
        public static BusylightColor Yellow
        {
            get
            {
                // Yellow is full red plus full green with blue at zero.
                return new BusylightColor
                {
                    RedRgbValue = 255, 
                    GreenRgbValue = 255,
                    BlueRgbValue = 0
                };
            }
        }

        /// <summary>
        /// Predefined RGB value for the color off
        /// </summary>
        public static BusylightColor Off
        {
            get
            {
                // All three channels at zero, which this preset names as the light being off.
                return new BusylightColor
                {
                    RedRgbValue = 0,
                    GreenRgbValue = 0,
                    BlueRgbValue = 0
                };
            }
        }
    }
}
