/*
 * Id is tagged with the field name id, while Role has no attribute. The conversion assigns the
 * source's Role list itself, so both requests share one list, and a null source Role replaces the
 * empty list the constructor made.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;
using System.Collections.Generic;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShGetUsersRequest : BaseRequest
    {
        [RestParameter("id")]
        public int Id { get; set; }

        public List<string> Role { get; set; }

        public ShGetUsersRequest()
        {
            Role = new List<string>();
        }

        public static explicit operator ShGetUsersRequest(GetUsersRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShGetUsersRequest()
            {
                Id = i.Id,
                Role = i.Role
            };
        }
    }
}
