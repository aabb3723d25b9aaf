/*
 * Holds generic login credentials, which the conversion to ShAuthLocalRequest copies across.
 */
namespace PhoneBar.MAPI.Request
{
    public class AuthLocalRequest : BaseRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
