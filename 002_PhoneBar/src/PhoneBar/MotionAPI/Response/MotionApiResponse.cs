/*
 * Wraps a typed Data payload; the constructor starts Result as a fresh ResponseResult.
 */
namespace PhoneBar.MotionAPI.Response
{
    public class MotionApiResponse<T> : BaseResponse
    {
        public T Data { get; set; }

        public MotionApiResponse() : base()
        {
            this.Result = new ResponseResult();
        }
    }
}
