/*
 * List reply whose row type is chosen by the caller through T.
 */
using PhoneBar.MAPI.Models;

namespace PhoneBar.MAPI.Response
{
    public class GetAgentsResponse<T> : MotionApiListBaseResponse<T>
    {
    }
}
