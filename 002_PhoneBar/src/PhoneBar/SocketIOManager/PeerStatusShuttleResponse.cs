/*
 * Plain data holders for a response that carries an array of name and status pairs.
 */
namespace PhoneBar.SocketIOManager
{
    public class PeerStatusShuttleResponse
    {
        public PeerStatus[] PeerStatusArray { get; set; }
    }

    public class PeerStatus
    {
        public string name { get; set; }
        public string status { get; set; }
    }    
}
