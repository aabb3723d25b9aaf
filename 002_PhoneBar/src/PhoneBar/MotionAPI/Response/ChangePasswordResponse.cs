namespace PhoneBar.MotionAPI.Response
{
    public class ChangePasswordResponse : MotionApiBaseResponseResponse<bool>
    {
    }
}
