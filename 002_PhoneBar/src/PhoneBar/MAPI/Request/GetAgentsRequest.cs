/*
 * Carries no fields; converting it to ShGetAgentsRequest yields an empty request.
 */
namespace PhoneBar.MAPI.Request
{
    public class GetAgentsRequest : BaseRequest
    {
    }
}
