/*
 * A User extended with two string fields for login and call status.
 */
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class UserShuttle:User
    {
        public string isAlreadyLogged { get; set; }
        public string statusCall { get; set; }
    }
}
