/*
 * Filters a user query by a list of role names, and that list starts empty rather than null.
 */
using System.Collections.Generic;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Request
{
    public class GetUsersRequest : BaseRequest
    {
        public GetUsersRequest()
        {
            this.role = new List<string> ();
        }

        public List<string> role { set; get; }
    }
}
