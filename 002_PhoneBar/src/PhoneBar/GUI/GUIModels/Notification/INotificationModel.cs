/*
 * Describes a notification: its title, width and height, auto-close delay in milliseconds, and
 * vertical and horizontal docking; both dock enums default to zero, which is Top and Left.
 */
namespace PhoneBar.GUI.GUIModels.Notification
{
    public enum VerticalDockEnum
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }

    public enum HorizontalDockEnum
    {
        Left = 0,
        Middle = 1,
        Right = 2
    }

    public interface INotificationModel
    {
        string Title { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        int AutoCloseTimeoutMs { get; set; }
        VerticalDockEnum VerticalDock { get; set; }
        HorizontalDockEnum HorizontalDock { get; set; }
    }
}
