/*
 * Holds SIP settings behind ISipInformation as simple get/set properties over backing fields.
 */
using PhoneBar.MotionAPI.Interfaces;

namespace PhoneBar.Model
{
    public class MotionSipInformation : ISipInformation
    {
        private bool _autoAnswer;
        private int _expirationTimeSec;
        private int _port;

        public bool AutoAnswer
        {
            get { return _autoAnswer; }
            set { _autoAnswer = value; }
        }

        public int ExpirationTimeSec
        {
            get { return _expirationTimeSec; }
            set { _expirationTimeSec = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// Defaults apply until a caller overwrites them: port 5060, a 120-second expiry and
        /// auto-answer off.
        /// </summary>
        public MotionSipInformation()
        {
            Port = 5060;
            ExpirationTimeSec = 120;
            AutoAnswer = false;
        }
    }
}
