/*
 * List reply whose rows are User objects, with a separate count field.
 */
using PhoneBar.MAPI.Models;

namespace PhoneBar.MAPI.Response
{
    public class GetUsersResponse : MotionApiListBaseResponse<User>
    {
    }
}
