/*
 * Generic single-value response: Data holds the payload of type T, and Result holds the outcome,
 * starting as Success.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class MotionApiBaseResponse<T> : BaseResponse
    {
        public MotionApiBaseResponse()
        {
            Result = new ResponseResult();
        }

        public T Data { get; set; }
    }
}
