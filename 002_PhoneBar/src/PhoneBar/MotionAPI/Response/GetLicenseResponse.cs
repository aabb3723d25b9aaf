using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetLicenseResponse : MotionApiBaseResponseResponse<License>
    {
    }
}
