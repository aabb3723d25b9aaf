/*
 * Socket message naming a screen-recording action and the user it applies to.
 */
namespace PhoneBar.Model
{
    public class ScreenRecordingMessage
    {
        public ScreenRecordingActionEnum action { get; set; }
        public string username { get; set; }
        public int userId { get; set; }
    }
}
