/*
 * Screen recording actions; Start is zero, so an unset value means Start.
 */
namespace PhoneBar.Model
{
    public enum ScreenRecordingActionEnum
    {
        Start = 0,
        Stop = 1,
    }
}
