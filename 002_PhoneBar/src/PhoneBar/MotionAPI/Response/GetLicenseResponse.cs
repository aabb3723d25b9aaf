/*
 * Single-value response whose Data holds one License object.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetLicenseResponse : MotionApiBaseResponse<License>
    {
    }
}
