/*
 * Payload of a forced-logout socket message: the IP, the username and the full User.
 */
namespace PhoneBar.Model
{
    public class ForceLogoutSocketMessage
    {
        public string ip { get; set; }
        public string username { get; set; }
        public User user { get; set; }
    }
}
