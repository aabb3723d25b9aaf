/*
 * Contract for responses that carry a ResponseResult in a settable Result property.
 */
namespace PhoneBar.MotionAPI.Interfaces
{
    public interface IApiResponseBase
    {
        Response.ResponseResult Result { get; set; }
    }
}
