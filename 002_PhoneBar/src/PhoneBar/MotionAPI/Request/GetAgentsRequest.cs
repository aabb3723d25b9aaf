/*
 * Adds no fields to BaseRequest, so it carries no parameters of its own.
 */
namespace PhoneBar.MotionAPI.Request
{
    public class GetAgentsRequest : BaseRequest
    {
    }
}
