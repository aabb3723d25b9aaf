/*
 * Reply typed like AuthLocalResponse, carrying a User through MotionApiBaseResponse.
 */
using PhoneBar.MAPI.Models;

namespace PhoneBar.MAPI.Response
{
    public class LoginResponse : MotionApiBaseResponse<User>
    {
    }
}
