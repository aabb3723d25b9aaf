/*
 * SIP settings: an auto-answer flag, an expiration time in seconds, and a port number.
 */
namespace PhoneBar.MotionAPI.Interfaces
{
    public interface ISipInformation
    {
        bool AutoAnswer { get; set; }
        int ExpirationTimeSec { get; set; }
        int Port { get; set; }
    }
}
