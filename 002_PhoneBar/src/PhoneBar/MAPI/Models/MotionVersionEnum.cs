/*
 * Names the backend variants an IWebApi reports through MotionVersion.
 */
namespace PhoneBar.MAPI.Models
{
    public enum MotionVersionEnum
    {
        Shuttle,
        MotionV1,
        MotionV2
    }
}
