/*
 * Empty abstract base that most request classes derive from; it adds no members.
 */
using Newtonsoft.Json;
using PhoneBar.Utils;

namespace PhoneBar.MotionAPI.Request
{
    public abstract class BaseRequest
    {
        protected BaseRequest()
        {
        }
    }
}
