/*
 * List response whose rows are AgentProfile records, plus their count.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetProfilesResponse : MotionApiListBaseResponse<AgentProfile>
    {
    }
}
