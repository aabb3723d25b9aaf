/*
 * Pairs an authentication token with the user id it belongs to, as plain settable properties.
 */
using System.Security.Cryptography;
using PhoneBar.Utils;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class Auth
    {
        public string token { set; get; }

        public int userId { set; get;}

        public Auth()
        {
        }
    }
}
