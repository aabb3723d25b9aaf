/*
 * Single-value response whose Data holds one User object.
 */
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetUserResponse : MotionApiBaseResponse<User>
    {
    }
}
