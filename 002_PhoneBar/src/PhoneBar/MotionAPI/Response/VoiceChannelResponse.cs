/*
 * List response whose rows are VoiceChannelItem entries, plus a count.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class VoiceChannelResponse : MotionApiListBaseResponse<VoiceChannelItem>
    {
    }
}
