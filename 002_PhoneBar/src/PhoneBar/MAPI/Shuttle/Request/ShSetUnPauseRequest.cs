/*
 * Carries only an id, tagged with the field name id. The conversion copies it from
 * SetUnPauseRequest and turns null into null.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShSetUnPauseRequest : BaseRequest
    {
        [RestParameter("id")]
        public int Id { get; set; }

        public static explicit operator ShSetUnPauseRequest(SetUnPauseRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShSetUnPauseRequest()
            {
                Id = i.Id
            };
        }
    }
}
