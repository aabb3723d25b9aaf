/*
 * rows starts empty, so a reply lacking rows is empty rather than null; count is not derived from
 * rows.Count here.
 */
using System.Collections.Generic;

namespace PhoneBar.MAPI.Response
{
    public abstract class MotionApiListBaseResponse<T> : BaseResponse
    {
        public int count { get; set; }
        public List<T> rows { get; set; }

        public MotionApiListBaseResponse()
        {
            this.rows = new List<T>();
        }
    }
}
