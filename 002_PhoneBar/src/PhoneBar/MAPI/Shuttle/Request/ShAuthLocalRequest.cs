/*
 * Shuttle-side login request. The attributes tag Username and Password with the field names name
 * and password, and the conversion copies both from AuthLocalRequest, returning null for null.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShAuthLocalRequest : BaseRequest
    {
        [RestParameter("name")]
        public string Username { get; set; }

        [RestParameter("password")]
        public string Password { get; set; }

        public static explicit operator ShAuthLocalRequest(AuthLocalRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShAuthLocalRequest()
            {
                Username = i.Username,
                Password = i.Password
            };
        }
    }
}
