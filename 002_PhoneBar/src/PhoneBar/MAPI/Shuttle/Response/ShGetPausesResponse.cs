/*
 * List reply that reuses the shared Pause model for its rows.
 */
using PhoneBar.MAPI.Models;
using PhoneBar.MAPI.Response;

namespace PhoneBar.MAPI.Shuttle.Response
{
    public class ShGetPausesResponse : MotionApiListBaseResponse<Pause>
    {
    }
}
