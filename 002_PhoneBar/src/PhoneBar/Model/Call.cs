/*
 * Holds one phone call as a bindable view model: each setter stores a value and raises a
 * property-changed notification, and an explicit cast copies a Sipek IStateMachine into a new Call
 * stamped with the current time. The command properties do no telephony themselves. Their handlers
 * only raise events such as OnAnswer or OnHangUp, passing the command parameter or this call, and
 * outside subscribers act on them. StateId drives the flow: a change raises OnStateIdChanged and
 * re-evaluates the recording-window command, which can run only while the call is ESTABLISHED.
 * Calls compare equal by Session alone.
 */
using System;
using Newtonsoft.Json;
using PhoneBar.GUI.GUIModels;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Helpers;
using Sipek.Common;

namespace PhoneBar.Model
{
    public class Call : BaseViewModel, IEquatable<Call>
    {
        /// <summary>
        /// Signature for OnStateIdChanged, which hands subscribers the call plus the state it left
        /// and the state it entered.
        /// </summary>
        public delegate void StateIdHandler(Call sender, EStateId oldValue, EStateId newValue);

        /// <summary>
        /// Nullable so DtIn can tell an unset time from a set one; until the first set the getter
        /// reports DateTime.MinValue.
        /// </summary>
        private DateTime? _dtIn;
        private bool _isNull;

        private int _session;
        private EStateId _stateId;
        private string _uniqueId;
        private string _queue;
        private string _callingNumber;
        private string _callingName;
        private bool _is3Pty;
        private bool _isHeld;
        private bool _incoming;
        private bool _isAnswered;
        private string _codec;
        private bool _recording;
        private TimeSpan _duration;
        private DateTime? _answerTime;
        private TimeSpan _activeDuration;
        private TimeSpan _holdDuration;

        public event StateIdHandler OnStateIdChanged;

        public event EventHandler<Call> OnAnswer;

        /// <summary>
        /// Every Raise method follows this shape: this call is the sender and the argument is the
        /// event data. With no subscribers the null check turns the call into a no-op.
        /// </summary>
        public void RaiseOnAnswer(Call call)
        {
            if (OnAnswer != null) OnAnswer(this, call);
        }

        public event EventHandler<Call> OnHangUp;

        public void RaiseOnHangUp(Call call)
        {
            if (OnHangUp != null) OnHangUp(this, call);
        }

        public event EventHandler<Call> OnTransfer;

        public void RaiseOnTransfer(Call call)
        {
            if (OnTransfer != null) OnTransfer(this, call);
        }

        public event EventHandler<Call> OnHold;

        public void RaiseOnHold(Call call)
        {
            if (OnHold != null) OnHold(this, call);
        }

        public event EventHandler<Call> OnUnHold;

        public void RaiseOnUnHold(Call call)
        {
            if (OnUnHold != null) OnUnHold(this, call);
        }

        public event EventHandler<Call> OnTerminate;

        public void RaiseOnTerminate(Call call)
        {
            if (OnTerminate != null) OnTerminate(this, call);
        }

        public event EventHandler<RecordingWindowModel> OnOpenRecordingWindow;

        public void RaiseOnOpenRecordingWindow(RecordingWindowModel recordingWindowModel)
        {
            if (OnOpenRecordingWindow != null) OnOpenRecordingWindow(this, recordingWindowModel);
        }


        /// <summary>
        /// Write-once: only the first assignment is stored, and later ones are dropped but still
        /// raise a notification. The cast below sets it to DateTime.Now, so a call built from a
        /// state machine keeps its creation time whatever is assigned afterwards. JsonIgnore keeps
        /// it, like the other marked members, out of Json.NET serialization.
        /// </summary>
        [JsonIgnore]
        public DateTime DtIn
        {
            get => _dtIn ?? DateTime.MinValue;
            set
            {
                if (_dtIn == null)
                {
                    _dtIn = value;
                }

                RaisePropertyChanged("DtIn");
            }
        }

        [JsonIgnore]
        public bool IsNull
        {
            get => _isNull;
            set
            {
                _isNull = value;
                RaisePropertyChanged("IsNull");
            }
        }


        [JsonIgnore]
        public int Session
        {
            get { return _session; }
            set
            {
                _session = value;
                RaisePropertyChanged("Session");
            }
        }

        /// <summary>
        /// Acts only on a real change, so assigning the current state again fires nothing. The
        /// order is store, notify, raise OnStateIdChanged with the old and new values, then ask
        /// OpenRecordingWindowCommand to re-check CanExecute. This turns the recording command on
        /// when a call goes from RINGING to ESTABLISHED and off when it leaves. Reading the command
        /// here also creates it on first use.
        /// </summary>
        public EStateId StateId
        {
            get { return _stateId; }
            set
            {
                if (value != _stateId)
                {
                    var oldValue = _stateId;
                    _stateId = value;
                    RaisePropertyChanged("StateId");
                    OnStateIdChanged?.Invoke(this, oldValue, value);
                    OpenRecordingWindowCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string UniqueId
        {
            get { return _uniqueId; }
            set
            {
                _uniqueId = value;
                RaisePropertyChanged("UniqueId");
            }
        }

        public string Queue
        {
            get { return _queue; }
            set
            {
                _queue = value;
                RaisePropertyChanged("Queue");
            }
        }

        public string CallingNumber
        {
            get { return _callingNumber; }
            set
            {
                _callingNumber = value;
                RaisePropertyChanged("CallingNumber");
            }
        }

        public string CallingName
        {
            get { return _callingName; }
            set
            {
                _callingName = value;
                RaisePropertyChanged("CallingName");
            }
        }

        public bool Is3Pty
        {
            get { return _is3Pty; }
            set
            {
                _is3Pty = value;
                RaisePropertyChanged("Is3Pty");
            }
        }

        public bool IsHeld
        {
            get { return _isHeld; }
            set
            {
                _isHeld = value;
                RaisePropertyChanged("IsHeld");
            }
        }

        public bool Incoming
        {
            get { return _incoming; }
            set
            {
                _incoming = value;
                RaisePropertyChanged("Incoming");
            }
        }

        /// <summary>
        /// Latches to true: once the getter runs while StateId is ESTABLISHED, it keeps returning
        /// true after the call moves to another state. Nothing else sets the field, and the
        /// property raises no notification of its own.
        /// </summary>
        [JsonIgnore]
        public bool IsAnswered
        {
            get
            {
                if (StateId == EStateId.ESTABLISHED)
                {
                    _isAnswered = true;
                }

                return _isAnswered;
            }
        }

        public string Codec
        {
            get { return _codec; }
            set
            {
                _codec = value;
                RaisePropertyChanged("Codec");
            }
        }

        /// <summary>
        /// Recording and the timing properties below notify only when the value differs, unlike the
        /// plain setters above, which notify on every assignment.
        /// </summary>
        [JsonIgnore]
        public bool Recording
        {
            get { return _recording; }
            set
            {
                if (_recording != value)
                {
                    _recording = value;
                    RaisePropertyChanged("Recording");
                }
            }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    RaisePropertyChanged("Duration");
                }
            }
        }

        public DateTime? AnswerTime
        {
            get { return _answerTime; }
            set
            {
                if (_answerTime != value)
                {
                    _answerTime = value;
                    RaisePropertyChanged("AnswerTime");
                }
            }
        }

        public TimeSpan ActiveDuration
        {
            get { return _activeDuration; }
            set
            {
                if (_activeDuration != value)
                {
                    _activeDuration = value;
                    RaisePropertyChanged("ActiveDuration");
                }
            }
        }

        public TimeSpan HoldDuration
        {
            get { return _holdDuration; }
            set
            {
                if (_holdDuration != value)
                {
                    _holdDuration = value;
                    RaisePropertyChanged("HoldDuration");
                }
            }
        }

        /// <summary>
        /// Built once in the constructor from this call; the private setter keeps the same instance
        /// for the call's lifetime.
        /// </summary>
        [JsonIgnore]
        public RecordingWindowModel RecordingModel { get; private set; }

        public Call()
        {
            RecordingModel = new RecordingWindowModel(this);
        }


        #region IEquatable

        /// <summary>
        /// Identity is the session number only: two Call objects cast from the same state machine
        /// at different times compare equal even though their DtIn, state or durations differ. A
        /// null argument is never equal.
        /// </summary>
        public bool Equals(Call other)
        {
            if (other == null)
            {
                return false;
            }

            return Session == other.Session;
        }

        #endregion


        /// <summary>
        /// Returns null for a null source; otherwise builds a fresh Call, so each cast yields a new
        /// RecordingModel and no event subscribers. RuntimeDuration is copied into ActiveDuration
        /// and XUniqueid into UniqueId, while Queue, AnswerTime, HoldDuration and Recording keep
        /// their defaults. Setting StateId inside the initializer already runs the change logic
        /// when the state differs from the default, before any handler can be attached.
        /// </summary>
        public static explicit operator Call(IStateMachine iStateMachineCall)
        {
            if (iStateMachineCall == null)
            {
                return null;
            }

            return new Call
            {
                CallingName = iStateMachineCall.CallingName,
                CallingNumber = iStateMachineCall.CallingNumber,
                ActiveDuration = iStateMachineCall.RuntimeDuration,
                Session = iStateMachineCall.Session,
                UniqueId = iStateMachineCall.XUniqueid,
                IsNull = iStateMachineCall.IsNull,
                StateId = iStateMachineCall.StateId,
                Is3Pty = iStateMachineCall.Is3Pty,
                IsHeld = iStateMachineCall.IsHeld,
                Incoming = iStateMachineCall.Incoming,
                Duration = iStateMachineCall.Duration,
                Codec = iStateMachineCall.Codec,
                DtIn = DateTime.Now,
            };
        }


        #region items commands

        /// <summary>
        /// Each command is created on first read and cached, so every binding gets the same
        /// instance. The handler receives the binding's parameter, which may be null.
        /// </summary>
        private RelayCommand<Call> _hangUpCommand;

        [JsonIgnore]
        public RelayCommand<Call> HangUpCommand
        {
            get
            {
                return _hangUpCommand ?? (_hangUpCommand =
                           new RelayCommand<Call>(DoHangUpInternal));
            }
        }

        private RelayCommand<Call> _holdCommand;

        [JsonIgnore]
        public RelayCommand<Call> HoldCommand
        {
            get
            {
                return _holdCommand ?? (_holdCommand =
                           new RelayCommand<Call>(DoHoldInternal));
            }
        }

        private RelayCommand<Call> _unholdCommand;

        [JsonIgnore]
        public RelayCommand<Call> UnholdCommand
        {
            get
            {
                return _unholdCommand ?? (_unholdCommand =
                           new RelayCommand<Call>(DoUnHoldInternal));
            }
        }

        private RelayCommand<Call> _answerCommand;

        [JsonIgnore]
        public RelayCommand<Call> AnswerCommand
        {
            get
            {
                return _answerCommand ?? (_answerCommand =
                           new RelayCommand<Call>(DoAnswerInternal));
            }
        }


        private RelayCommand<Call> _transferCommand;

        [JsonIgnore]
        public RelayCommand<Call> TransferCommand
        {
            get
            {
                return _transferCommand ?? (_transferCommand =
                           new RelayCommand<Call>(DoTransferInternal));
            }
        }


        private RelayCommand<RecordingWindowModel> _openRecordingWindowCommand;

        [JsonIgnore]
        public RelayCommand<RecordingWindowModel> OpenRecordingWindowCommand
        {
            get
            {
                // A null parameter falls back to this call's own RecordingModel. CanExecute is
                // true only in ESTABLISHED and is re-queried from the StateId setter.
                return _openRecordingWindowCommand ?? (_openRecordingWindowCommand =
                           new RelayCommand<RecordingWindowModel>((recordingWindowModel) =>
                           {
                               recordingWindowModel = recordingWindowModel ?? RecordingModel;
                               RaiseOnOpenRecordingWindow(recordingWindowModel);
                           }, p => StateId == EStateId.ESTABLISHED));
            }
        }

        /// <summary>
        /// The Internal handlers substitute this call when the command parameter is null, so a
        /// command bound without a parameter still acts on its own call.
        /// </summary>
        private void DoTransferInternal(Call call)
        {
            RaiseOnTransfer(call ?? this);
        }

        private void DoAnswerInternal(Call call)
        {
            RaiseOnAnswer(call ?? this);
        }

        /// <summary>
        /// Answers only while RINGING unless force is true. For example, a call in ESTABLISHED is
        /// ignored by DoAnswer() but still raises OnAnswer through DoAnswer(true).
        /// </summary>
        public void DoAnswer(bool force=false)
        {
            if (StateId == EStateId.RINGING || force)
            {
                DoAnswerInternal(this);
            }
        }

        /// <summary>
        /// Stops every recording on this call's own RecordingModel before raising OnHangUp, so
        /// subscribers run after recording has stopped. This happens even when the parameter names
        /// a different call.
        /// </summary>
        private void DoHangUpInternal(Call call)
        {
            RecordingModel.StopAllRecordings();
            RaiseOnHangUp(call ?? this);
        }

        private void DoHoldInternal(Call call)
        {
            RaiseOnHold(call ?? this);
        }

        private void DoUnHoldInternal(Call call)
        {
            RaiseOnUnHold(call ?? this);
        }


        #endregion
    }
}
