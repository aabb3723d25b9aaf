/*
 * Request with no fields. The conversion reads nothing from its source except whether it is null,
 * so any other input gives a fresh empty request.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShGetAgentsRequest : BaseRequest
    {
        public ShGetAgentsRequest()
        {

        }

        public static explicit operator ShGetAgentsRequest(GetAgentsRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShGetAgentsRequest();
        }                
    }
}
