/*
 * Holds a login answer: user id, token, role, an already-logged flag, call status and the
 * two-factor and MFA requirement flags, with Result inherited from BaseResponse.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;

namespace PhoneBar.MotionAPI.Response
{
    public class AuthenticationResponse : BaseResponse
    {
        /// <summary>
        /// The JsonProperty attribute lets Newtonsoft.Json write a JSON "userId" value through this
        /// private write-only property into id, so a payload using either key fills id.
        /// </summary>
        [JsonProperty("userId")]
        private int userId
        {
            set
            {
                this.id = value;
            }
        }

        public int id { set; get; }

        public string token { set; get; }
        public string role { set; get; }

        public bool isAlreadyLogged { get; set; }

        public string statusCall { get; set; }

        public bool mustEnableMFA { get; set; }

        public bool require2FA { get; set; }

        public bool requireMFA { get; set; }

        public bool byEmail2FA { get; set; }

        public bool byEmailMFA { get; set; }

        /// <summary>
        /// When the JSON omits them, isAlreadyLogged stays false and statusCall stays empty rather
        /// than null.
        /// </summary>
        public AuthenticationResponse() : base()
        {
            isAlreadyLogged = false;
            this.statusCall = string.Empty;
        }
    }
}
