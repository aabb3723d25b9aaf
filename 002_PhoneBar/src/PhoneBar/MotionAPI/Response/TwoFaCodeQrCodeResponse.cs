/*
 * Bool-data response that also carries a secret string and a qrcode string as returned.
 */
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
public class TwoFaCodeQrCodeResponse : MotionApiBaseResponse<bool>
    {
        public string secret { set; get;}
        public string qrcode { set; get;}

    }
}
