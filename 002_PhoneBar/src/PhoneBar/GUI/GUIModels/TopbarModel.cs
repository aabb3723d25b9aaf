/*
 * Keeps the top bar's list of calls in step with the call manager. Each CallStateChanged session
 * is handled on the UI thread, because Calls is an ObservableCollection bound to the window. A
 * session the manager no longer lists is removed. A new one is added with its answer, hang-up,
 * hold and transfer events wired back to the manager. A known one has its state copied over.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using PhoneBar.Utils;
using Sipek.Common;
using Sipek.Common.CallControl;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace PhoneBar.GUI.GUIModels
{
    public class TopbarModel : BaseViewModel
    {
        public User User { get; private set; }

        public PausesModel PausesModel { get; private set; }

        public ObservableCollection<Call> Calls { get; private set; }

        public TopbarModel(TopbarInformationModel information)
        {
            User = information.UserModel;
            PausesModel = new PausesModel();
            Calls = new ObservableCollection<Call>();
            CCallManager.Instance.CallStateChanged += session =>
                Application.Current.Dispatcher.BeginInvoke(new Action(() => OnCallStateChanged(session)));
        }

        private void OnCallStateChanged(int session)
        {
            var call = Calls.FirstOrDefault(c => c.Session == session);
            // A session missing from CallList has ended, so its row is dropped; an unknown session
            // that is already gone is ignored.
            if (!CCallManager.Instance.CallList.TryGetValue(session, out IStateMachine stateMachine))
            {
                if (call != null)
                {
                    Calls.Remove(call);
                }
                return;
            }

            if (call == null)
            {
                // The cast requires the manager's state machine to be a Call; otherwise it throws
                // InvalidCastException.
                call = (Call)stateMachine;
                call.OnAnswer += (s, c) => CCallManager.Instance.OnUserAnswer(c.Session);
                call.OnHangUp += (s, c) => CCallManager.Instance.OnUserRelease(c.Session);
                call.OnHold += (s, c) => CCallManager.Instance.OnUserHoldRetrieve(c.Session);
                call.OnUnHold += (s, c) => CCallManager.Instance.OnUserHoldRetrieve(c.Session);
                call.OnTransfer += OnTransfer;
                Calls.Add(call);
                return;
            }

            call.StateId = stateMachine.StateId;
            call.IsHeld = stateMachine.IsHeld;
            call.Is3Pty = stateMachine.Is3Pty;
            call.Duration = stateMachine.Duration;
            call.ActiveDuration = stateMachine.RuntimeDuration;
        }

        private void OnTransfer(object sender, Call call)
        {
            var forwardWindow = new ForwardWindow(App.TopbarWindow, new ForwardModel());
            // Cancelling the dialog leaves the call untouched; a confirmed target is stripped of
            // separators by CleanTarget before the transfer.
            if (forwardWindow.ShowDialog() == true)
            {
                CCallManager.Instance.OnUserTransfer(call.Session, CommonUtils.Instance.CleanTarget(forwardWindow.tbForwardTarget.Text));
            }
        }
    }
}
