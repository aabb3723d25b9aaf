/*
 * Holds a single channel name; unlike the other requests, it does not derive from BaseRequest.
 */
namespace PhoneBar.MotionAPI.Request
{
    public class GetUserQueuesRequest
    {
        public string Channel { get; set; }
    }
}
