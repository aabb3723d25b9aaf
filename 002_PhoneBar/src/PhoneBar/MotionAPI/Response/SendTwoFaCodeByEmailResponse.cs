/*
 * Response whose Data is a bool, with the inherited Result for the outcome.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class SendTwoFaCodeByEmailResponse : MotionApiBaseResponse<bool>
    {
    }
}
