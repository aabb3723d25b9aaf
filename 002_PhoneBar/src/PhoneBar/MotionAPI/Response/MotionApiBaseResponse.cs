using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class MotionApiBaseResponseResponse<T> : BaseResponse
    {
        public MotionApiBaseResponseResponse()
        {
            Result = new ResponseResult();
        }

        public T Data { get; set; }
    }
}
