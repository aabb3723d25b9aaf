/*
 * List response whose rows are Pause entries, plus their count.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetPausesResponse : MotionApiListBaseResponse<Pause>
    {
    }
}
