/*
 * Carries the user id and token returned by authentication.
 */
namespace PhoneBar.MotionAPI.Response
{
    public class AuthResponse : BaseResponse
    {
        public int id { get; set; }
        public string token { get; set; }
    }
}
