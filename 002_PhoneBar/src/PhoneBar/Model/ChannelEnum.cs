/*
 * Contact channels with fixed integer codes; Voice is zero, so it is the default.
 */
namespace PhoneBar.Model
{
    public enum ChannelEnum : int
    {
        Voice = 0,
        WhatsApp = 1,
        Chat = 2,
        Mail = 3,
        Sms = 4,
        Openchannel = 5,
        Fax = 6
    }
}
