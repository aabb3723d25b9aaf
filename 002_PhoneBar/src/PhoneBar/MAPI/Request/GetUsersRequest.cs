/*
 * Role starts as an empty list, not null, and Id defaults to zero; both pass to ShGetUsersRequest.
 */
using System.Collections.Generic;

namespace PhoneBar.MAPI.Request
{
    public class GetUsersRequest : BaseRequest
    {
        public List<string> Role { get; set; }

        public int Id { get; set; }

        public GetUsersRequest()
        {
            Role = new List<string>();
        }
    }
}
