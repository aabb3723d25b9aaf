/*
 * Has no fields, so converting a LoginRequest keeps only its nullness: null gives null, and
 * anything else gives an empty request.
 */
using PhoneBar.MAPI.Request;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShLoginRequest : BaseRequest
    {
        public static explicit operator ShLoginRequest(LoginRequest i)
        {
            if(i == null)
            {
                return null;
            }

            return new ShLoginRequest();
        }
    }
}
