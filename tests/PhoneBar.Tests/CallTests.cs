/*
 * Tests the Call model made from the call manager's entries and its answer, state change and
 * hang-up events.
 */
using PhoneBar.Model;
using PhoneBar.MotionAPI.Response;
using Sipek.Common;
using Sipek.Common.CallControl;
using Xunit;

namespace PhoneBar.Tests
{
    public class CallTests
    {
        [Fact]
        public void CallFromTheCallManagerKeepsItsSessionNumberAndState()
        {
            // Config must be set first: without it the call manager here refuses Initialize and
            // new calls, returning -1.
            CCallManager.Instance.Config = new Phone(new Account());
            CCallManager.Instance.Initialize();
            int session = CCallManager.Instance.CreateSmartOutboundCall("101", 0);

            // The stored entry is the call manager's own call type, so this is a conversion from
            // IStateMachine to Call, not a downcast; null converts to null, as checked below.
            var call = (Call)CCallManager.Instance.CallList[session];

            Assert.Equal(session, call.Session);
            Assert.Equal("101", call.CallingNumber);
            Assert.Equal(EStateId.ESTABLISHED, call.StateId);
            Assert.True(call.IsAnswered);
            // The unique id is Unix seconds, a dot and the session number.
            Assert.Matches(@"^\d+\.\d+$", call.UniqueId);
            Assert.Null((Call)(IStateMachine)null);
        }

        [Fact]
        public void AnswerOnlyFromRingingUnlessForced()
        {
            var call = new Call { Session = 3, StateId = EStateId.ESTABLISHED };
            Call answered = null;
            call.OnAnswer += (s, c) => answered = c;

            // An established call ignores a plain answer; forcing it raises OnAnswer, as does a
            // plain answer while ringing.
            call.DoAnswer();
            Assert.Null(answered);

            call.DoAnswer(true);
            Assert.Same(call, answered);

            answered = null;
            call.StateId = EStateId.RINGING;
            call.DoAnswer();
            Assert.Same(call, answered);
        }

        [Fact]
        public void StateChangeIsReportedAndOpensRecordingOnlyWhenEstablished()
        {
            var call = new Call { StateId = EStateId.RINGING };
            EStateId? from = null, to = null;
            int recordingChanges = 0;
            call.OnStateIdChanged += (c, oldValue, newValue) => { from = oldValue; to = newValue; };
            call.OpenRecordingWindowCommand.CanExecuteChanged += (s, e) => recordingChanges++;
            Assert.False(call.OpenRecordingWindowCommand.CanExecute(null));

            // Setting the same state twice reports one change, from RINGING to ESTABLISHED, and
            // the recording command re-queries once and becomes executable.
            call.StateId = EStateId.ESTABLISHED;
            call.StateId = EStateId.ESTABLISHED;

            Assert.Equal(EStateId.RINGING, from);
            Assert.Equal(EStateId.ESTABLISHED, to);
            Assert.Equal(1, recordingChanges);
            Assert.True(call.OpenRecordingWindowCommand.CanExecute(null));
        }

        [Fact]
        public void HangUpRaisesTheCallToRelease()
        {
            var call = new Call { Session = 8 };
            Call released = null;
            call.OnHangUp += (s, c) => released = c;

            // Executing HangUpCommand raises OnHangUp with the call itself as the argument.
            call.HangUpCommand.Execute(null);

            Assert.Same(call, released);
        }
    }
}
