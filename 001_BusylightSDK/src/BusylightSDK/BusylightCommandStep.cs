namespace Busylight
{
    /// <summary>
    /// A command sent from the host (computer or device driver) to the USB 
    /// device to control the audio or visual signaling. 
    /// </summary>
    class BusylightCommandStep
    {
        /// <summary>
        /// On the Busylight, light “effects” are stored as command steps. 
        /// Each step refers to the next step to run. You can create repeating, 
        /// looping, blinking patterns, for example. Step zero stops animations 
        /// immediately. Step 1 begins an animation. The remaining steps are 
        /// used for animations.
        /// </summary>
        public byte NextStep { get; set; }

        /// <summary>
        /// The interval in milliseconds before the next step occurs.
        /// </summary>
        public byte RepeatInterval { get; set; }

        /// <summary>
        /// The hue to which the light is set using this step.
        /// </summary>
        public BusylightColor Color { get; set; }

        /// <summary>
        /// Held in a byte, so 0 to 255 steps. The off-time count below is in tenths of a second, so
        /// 255 there means 25.5 seconds.
        /// </summary>
        public byte OnTimeSteps { get; set; }
        
        /// <summary>
        /// Off time in tenths of a second.
        /// </summary>
        public byte OffTimeSteps { get; set; }
        
        /// <summary>
        /// One raw byte for this step's audio signaling.
        /// </summary>
        public byte AudioByte { get; set; }
    }
}
