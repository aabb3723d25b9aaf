/*
 * Login reply whose payload is typed as User through MotionApiBaseResponse.
 */
using PhoneBar.MAPI.Models;
using PhoneBar.MAPI.Response;

namespace PhoneBar.MAPI.Response
{
    public class AuthLocalResponse : MotionApiBaseResponse<User>
    {        
    }
}
