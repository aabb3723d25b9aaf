// Stand-in for the Sipek call manager (not the real library): it places no real SIP call and has no
// media; it keeps the calls and their states so that PhoneBar's call code runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sipek.Common.CallControl
{
    public class CCallManager
    {
        private sealed class SipCall : IStateMachine
        {
        }

        private static readonly CCallManager _instance = new CCallManager();
        private int _lastSession;

        public static CCallManager Instance => _instance;

        public Dictionary<int, IStateMachine> CallList { get; } = new Dictionary<int, IStateMachine>();

        public IConfiguratorInterface Config { get; set; }

        public event Action<int> CallStateChanged;

        public int Initialize()
        {
            if (Config == null)
            {
                return -1;
            }
            CallList.Clear();
            return 0;
        }

        public int CreateSmartOutboundCall(string number, int accountId)
        {
            if (Config == null)
            {
                return -1;
            }
            // The new call starts active and answered at once, and accountId is ignored; the real
            // Sipek manager places the call through the SIP stack on that account, and it becomes
            // active only when answered.
            var call = new SipCall
            {
                Session = ++_lastSession,
                CallingNumber = number,
                StateId = EStateId.EC_Active,
                AnswerTime = DateTime.Now,
                XUniqueid = string.Format("{0}.{1}", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), _lastSession)
            };
            CallList[call.Session] = call;
            Changed(call.Session);
            return call.Session;
        }

        public void OnUserAnswer(int session)
        {
            if (CallList.TryGetValue(session, out var call) && call.StateId == EStateId.EC_Incoming)
            {
                call.StateId = EStateId.EC_Active;
                call.AnswerTime = DateTime.Now;
                Changed(session);
            }
        }

        public void OnUserHoldRetrieve(int session)
        {
            if (CallList.TryGetValue(session, out var call) && call.StateId != EStateId.EC_Incoming)
            {
                call.StateId = call.StateId == EStateId.EC_Active ? EStateId.EC_LocalHeld : EStateId.EC_Active;
                Changed(session);
            }
        }

        public void OnUserConference(int session)
        {
            if (CallList.ContainsKey(session))
            {
                foreach (var call in CallList.Values.ToList())
                {
                    call.Is3Pty = true;
                    Changed(call.Session);
                }
            }
        }

        public void OnUserRelease(int session)
        {
            if (CallList.TryGetValue(session, out var call))
            {
                call.IsNull = true;
                CallList.Remove(session);
                Changed(session);
            }
        }

        /// <summary>
        /// The number is ignored and the call only released, whereas the real manager asks the SIP
        /// stack to transfer it there.
        /// </summary>
        public void OnUserTransfer(int session, string number)
        {
            OnUserRelease(session);
        }

        public void OnUserTransferAttendant(int session, int partnerSession)
        {
            if (CallList.ContainsKey(session) && CallList.ContainsKey(partnerSession))
            {
                OnUserRelease(session);
                OnUserRelease(partnerSession);
            }
        }

        public void OnUserDialDigit(int session, string digits, EDtmfMode mode)
        {
            if (CallList.TryGetValue(session, out var call))
            {
                call.Digits += digits;
                Changed(session);
            }
        }

        private void Changed(int session)
        {
            CallStateChanged?.Invoke(session);
        }
    }
}
