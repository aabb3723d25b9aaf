/*
 * A pause entry, exposed as an integer id and a name.
 */
namespace PhoneBar.MotionAPI.Interfaces
{
    public interface IInfoPauseResponse
    {
        int Id { get; set; }
        string Name { get; set; }
    }
}
