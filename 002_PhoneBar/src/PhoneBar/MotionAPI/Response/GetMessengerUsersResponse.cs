/*
 * List response whose rows are MessageUser entries from PhoneBar.Model.
 */
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Response
{
    public class GetMessengerUsersResponse : MotionApiListBaseResponse<PhoneBar.Model.MessageUser>
    {
    }
}
