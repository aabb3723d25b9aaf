/*
 * Pause states; InPause is zero, so an unset value means InPause rather than Available.
 */
namespace PhoneBar.GUI.GUIModels
{
    public enum PauseStatusEnum
    {
        InPause = 0,
        Available = 1
    }
}
