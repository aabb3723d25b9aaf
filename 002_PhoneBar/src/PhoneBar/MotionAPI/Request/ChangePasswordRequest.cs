/*
 * Carries the old and new password as plain strings, without any validation.
 */
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Request
{
    public class ChangePasswordRequest : BaseRequest
    {
        public string OldPassword { set; get; }

        public string NewPassword { set; get; }
    }
}
