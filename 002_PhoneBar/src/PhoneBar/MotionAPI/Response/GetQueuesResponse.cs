/*
 * Two list responses with identical shape, both holding Model.Queue rows; they differ only by type
 * name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetRPCQueuesResponse : MotionApiListBaseResponse<Model.Queue>
    {
    }

    public class GetUserQueuesResponse : MotionApiListBaseResponse<Model.Queue>
    {
    }
}
