/*
 * Connection states, with All as zero and so the default value.
 */
namespace PhoneBar.GUI.GUIModels
{
    public enum ConnectionStatusEnum
    {
        All = 0,
        Online = 1,
        Offline = 2
    }
}
