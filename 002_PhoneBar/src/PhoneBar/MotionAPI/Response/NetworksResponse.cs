/*
 * List response whose rows are NetworkItem entries, plus a count.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class NetworksResponse : MotionApiListBaseResponse<Model.NetworkItem>
    {
    }
}
