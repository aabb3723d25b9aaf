/*
 * Carries an id and a pause type, tagged with the field names id and type. The conversion copies
 * both from SetPauseRequest and turns null into null.
 */
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;
using System;

namespace PhoneBar.MAPI.Shuttle.Request
{
    public class ShSetPauseRequest : BaseRequest
    {
        [RestParameter("id")]
        public int Id { get; set; }

        [RestParameter("type")]
        public string Type { get; set; }

        public static explicit operator ShSetPauseRequest(SetPauseRequest i)
        {
            if (i == null)
            {
                return null;
            }

            return new ShSetPauseRequest()
            {
                Id = i.Id,
                Type = i.Type
            };
        }
    }
}
