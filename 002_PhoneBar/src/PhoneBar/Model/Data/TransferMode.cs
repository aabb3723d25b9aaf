/*
 * Transfer modes with fixed integer codes; None is zero and the default.
 */
namespace PhoneBar.Model.Data
{
    public enum TransferMode : int
    {
        None = 0,
        Blind = 1,
        Attended = 2
    }
}
