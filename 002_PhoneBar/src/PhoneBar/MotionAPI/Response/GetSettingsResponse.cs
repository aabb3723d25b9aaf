/*
 * The base server response, typed for ServerSettings data.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetSettingsResponse: MotionApiBaseResponse<ServerSettings>
    {
    }
}
