/*
 * List response whose rows are Prefix entries from PhoneBar.Model.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PhoneBar.MotionAPI.Response
{
    public class GetUserPrefixResponse : MotionApiListBaseResponse<PhoneBar.Model.Prefix>
    {
    }
}
