/*
 * Carries the user id, tagged with the field name id and copied from LogoutRequest.IdUser by the
 * conversion; null maps to null.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShLogoutRequest : BaseRequest
    {
        [RestParameter("id")]
        public int IdUser { get; set; }

        public static explicit operator ShLogoutRequest(LogoutRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShLogoutRequest()
            {
                IdUser = i.IdUser
            };
        }
    }
}
