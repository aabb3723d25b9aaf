/*
 * Base for API responses. Each instance starts with a ResponseResult set to Success, so it counts
 * as successful until a Fail result replaces it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class BaseResponse : IApiResponseBase
    {
        public BaseResponse()
        {
            Result = new ResponseResult();
        }

        public ResponseResult Result { set; get; }
    }
}
