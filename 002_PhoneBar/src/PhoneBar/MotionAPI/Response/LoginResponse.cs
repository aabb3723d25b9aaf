/*
 * Bundles a user lookup response and a user login response into one result. The parameterless
 * constructor leaves both null, while the two-argument constructor stores them. Both properties
 * can only be set from inside the class.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Interfaces;

namespace PhoneBar.MotionAPI.Response
{
    public class LoginResponse : BaseResponse
    {
        public GetUserResponse UserResponse { get; private set; }
        public PostUserLoginResponse UserLoginResponse { get; private set; }

        public LoginResponse() : base()
        {
        }

        public LoginResponse(GetUserResponse userResponse, PostUserLoginResponse userLoginResponse) : base()
        {
            this.UserResponse = userResponse;
            this.UserLoginResponse = userLoginResponse;
        }
    }
}
