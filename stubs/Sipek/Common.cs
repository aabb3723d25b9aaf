// Stand-in for the Sipek SIP stack's Sipek.Common types (not the real library): only the members
// that PhoneBar calls, written from those callers.
using System;

namespace Sipek.Common
{
    public enum EStateId
    {
        EC_Incoming = 1,
        EC_Active = 2,
        EC_LocalHeld = 3,
        RINGING = EC_Incoming,
        ESTABLISHED = EC_Active
    }

    public enum EDtmfMode
    {
        Rfc2833
    }

    public enum ETransportMode
    {
    }

    public interface IAccount
    {
    }

    public interface IConfiguratorInterface
    {
    }

    public abstract class IStateMachine
    {
        internal DateTime StartTime { get; } = DateTime.Now;
        internal DateTime? AnswerTime { get; set; }
        internal string Digits { get; set; } = string.Empty;

        public int Session { get; internal set; }
        public string CallingName { get; internal set; }
        public string CallingNumber { get; internal set; }
        public EStateId StateId { get; internal set; }
        public bool IsNull { get; internal set; }
        public bool Is3Pty { get; internal set; }
        public bool Incoming { get; internal set; }
        public string Codec { get; internal set; }
        public string XUniqueid { get; internal set; }

        public bool IsHeld => StateId == EStateId.EC_LocalHeld;

        public TimeSpan RuntimeDuration => DateTime.Now - StartTime;

        public TimeSpan Duration => AnswerTime.HasValue ? DateTime.Now - AnswerTime.Value : TimeSpan.Zero;
    }
}
