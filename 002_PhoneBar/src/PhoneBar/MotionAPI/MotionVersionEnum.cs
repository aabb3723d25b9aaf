namespace PhoneBar.MotionAPI
{
    public enum MotionVersionEnum
    {
        /// <summary>
        /// Shuttle is zero, so an unset version means Shuttle.
        /// </summary>
        Shuttle = 0,
        MotionV1 = 1,
        MotionV2 = 2
    }
}
