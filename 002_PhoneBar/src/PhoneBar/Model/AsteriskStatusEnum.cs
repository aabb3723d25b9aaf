/*
 * Status names with fixed integer codes, from UNKNOWN at zero to ONHOLD at eight.
 */
namespace PhoneBar.Model
{
    public enum AsteriskStatusEnum : int
    {
        UNKNOWN = 0,
        UNAVAILABLE = 1,
        INVALID = 2,
        NOT_INUSE = 3,
        INUSE = 4,
        BUSY = 5,
        RINGING = 6,
        RINGINUSE = 7,
        ONHOLD = 8
    }
}
