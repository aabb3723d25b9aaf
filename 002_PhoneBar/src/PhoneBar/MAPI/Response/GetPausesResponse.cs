/*
 * List reply whose rows are Pause entries, with a separate count field.
 */
using PhoneBar.MAPI.Models;

namespace PhoneBar.MAPI.Response
{
    public class GetPausesResponse : MotionApiListBaseResponse<Pause>
    {
    }
}
