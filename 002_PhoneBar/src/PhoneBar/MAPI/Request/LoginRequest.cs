/*
 * Holds a username and password, though the conversion to ShLoginRequest carries neither field
 * over.
 */
namespace PhoneBar.MAPI.Request
{
    public class LoginRequest : BaseRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
