/*
 * Queue directions start at one, so a default zero value matches no member.
 */
namespace PhoneBar.Model
{
    public enum QueueTypeEnum
    {
        INBOUND = 1,
        OUTBOUND = 2
    }
}
