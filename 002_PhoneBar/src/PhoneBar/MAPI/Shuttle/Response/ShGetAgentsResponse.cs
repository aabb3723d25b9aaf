/*
 * List reply whose rows are ShUser entries, plus a count.
 */
using PhoneBar.MAPI.Response;
using PhoneBar.MAPI.Shuttle.Models;

namespace PhoneBar.MAPI.Shuttle.Response
{
    public class ShGetAgentsResponse : MotionApiListBaseResponse<ShUser>
    {
    }
}
