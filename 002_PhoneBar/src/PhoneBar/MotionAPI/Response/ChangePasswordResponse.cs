/*
 * Response whose Data is a bool, with the outcome in the inherited Result.
 */
namespace PhoneBar.MotionAPI.Response
{
    public class ChangePasswordResponse : MotionApiBaseResponse<bool>
    {
    }
}
