/*
 * Abstract base for list responses. rows starts as an empty list rather than null, and count is
 * set independently of rows.Count.
 */
using System.Collections.Generic;

namespace PhoneBar.MotionAPI.Response
{
    public abstract class MotionApiListBaseResponse<T> : BaseResponse
    {
        public MotionApiListBaseResponse()
        {
            rows = new List<T>();
        }

        public int count { set; get; }

        public List<T> rows { set; get; }
    }
}
