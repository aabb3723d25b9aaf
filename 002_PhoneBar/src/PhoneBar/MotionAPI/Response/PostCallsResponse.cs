/*
 * List response whose rows are WebbarCall records, plus a count.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class PostCallsResponse : MotionApiListBaseResponse<WebbarCall>
    {
    }
}
