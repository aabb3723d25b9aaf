/*
 * Exposes a Nancy HTTP API under /api that lets an outside client drive the softphone: answer,
 * dial, hang up, hold, conference and transfer calls, send DTMF, list calls, fetch the agent
 * record and versions, and start or stop video and voice recording. Call-control handlers look up
 * sessions in CCallManager.Instance.CallList through getCall or getCallInState, validate them,
 * then queue the real action on the WPF dispatcher with BeginInvoke and answer at once, so each
 * response shows the call as it was before the action ran. The recording and agent handlers block
 * on App.WebApi tasks through .Result. A voice recording start returns a filename and mixmonitorid
 * that the stop endpoint needs back as query parameters.
 */
using log4net;
using Nancy;
using Newtonsoft.Json;
using PhoneBar.MotionAPI;
using PhoneBar.MotionAPI.Request;
using PhoneBar.MotionAPI.Response;
using PhoneBar.Model;
using Sipek.Common;
using Sipek.Common.CallControl;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Text;
using System.Text.RegularExpressions;

namespace PhoneBar.Utils
{
    /// <summary>
    /// All routes are registered in the parameterless constructor. Most "nothing to act on" cases
    /// answer 200 with a message, while exceptions inside a try block answer 500 with the exception
    /// text.
    /// </summary>
    public class WebServiceNancy : NancyModule
    {
        /// <summary>
        /// Set only by the User constructor. The DTMF and agent endpoints read it, so those
        /// endpoints need a module built through that constructor.
        /// </summary>
        private User _userInformation;

        /// <summary>
        /// Chains to the parameterless constructor first, so the routes are in place before the
        /// user is stored.
        /// </summary>
        public WebServiceNancy(User userInformation) : this()
        {
            _userInformation = userInformation;
        }

        /// <summary>
        /// The "/api" base path prefixes every route below, so "/answer" is served at /api/answer.
        /// Most call actions are registered twice, with and without a trailing parameter. With the
        /// bare form, parameters.session is empty, and handlers read that as "first matching call"
        /// or "all calls".
        /// </summary>
        public WebServiceNancy() : base("/api")
        {
            Get["/answer"] = OnWebAnswer;
            Get["/answer/{session}"] = OnWebAnswer;
            Get["/originate"] = OnWebOriginate;
            Get["/originate/{number}"] = OnWebOriginate;
            Get["/hangup"] = OnWebHangup;
            Get["/hangup/{session}"] = OnWebHangup;
            Get["/calls"] = OnWebCalls;
            Get["/hold"] = OnWebHold;
            Get["/hold/{session}"] = OnWebHold;
            Get["/conference"] = OnWebConference;
            Get["/transfer"] = OnWebTransfer;
            Get["/transfer/{session}"] = OnWebTransfer;
            // Both segments are required here, so an attendant transfer has no bare form.
            Get["/transfer/attendant/{session}/{partnerSession}"] = OnWebTransferAttendant;
            Get["/dtmf"] = OnWebDtmf;
            Get["/dtmf/{session}"] = OnWebDtmf;
            Get["/agent"] = OnWebAgent;
            Get["/"] = OnHello;
            Get["/startVideoRecording"] = OnWebStartVideoRecording;
            Get["/stopVideoRecording"] = OnWebStopVideoRecording;
            Get["/pauseVideoRecording"] = OnWebPauseVideoRecording;
            Get["/startVoiceRecording/{session}"] = OnWebStartVoiceRecording;
            Get["/stopVoiceRecording/{session}"] = OnWebStopVoiceRecording;
        }

        /// <summary>
        /// The three video handlers only post a message to the broker and answer 200. They do not
        /// wait for or check what the receiver does with it.
        /// </summary>
        private object OnWebPauseVideoRecording(dynamic arg)
        {
            ComponentsHelpers.MessageBroker.Instance.SendMessage(ComponentsHelpers.MessageBrokerMessages.PAUSE_VIDEO_RECORDING);
            return Response.AsJson(new { message = "Pause video accepted" }, HttpStatusCode.OK);
        }

        private object OnWebStartVideoRecording(dynamic arg)
        {
            ComponentsHelpers.MessageBroker.Instance.SendMessage(ComponentsHelpers.MessageBrokerMessages.START_VIDEO_RECORDING);
            return Response.AsJson(new { message = "Start video accepted" }, HttpStatusCode.OK);
        }

        private object OnWebStopVideoRecording(dynamic arg)
        {
            ComponentsHelpers.MessageBroker.Instance.SendMessage(ComponentsHelpers.MessageBrokerMessages.STOP_VIDEO_RECORDING);
            return Response.AsJson(new { message = "Stop video accepted" }, HttpStatusCode.OK);
        }

        /// <summary>
        /// Starts recording one call. It checks the session, finds the call in the topbar model,
        /// builds a prefixed file name, asks the server through App.WebApi to start the recording,
        /// and returns the identifiers that the stop endpoint needs.
        /// </summary>
        private object OnWebStartVoiceRecording(dynamic arg)
        {
            string sessionRaw = (string)arg.session;

            if (string.IsNullOrEmpty(sessionRaw))
            {
                return Response.AsJson(new { message = "Missing session parameter" }, HttpStatusCode.BadRequest);
            }

            // TryParse is used because this handler has no try block. A non-numeric value such as
            // "abc" therefore gets a 400 rather than an exception.
            if (!int.TryParse(sessionRaw, out var session))
            {
                return Response.AsJson(new { message = "Session must be a number" }, HttpStatusCode.BadRequest);
            }

            // The lookup uses the topbar model's Calls list, not CCallManager, because UniqueId,
            // the channel the server records, comes from there.
            var call = App.TopbarWindow.TopbarModel.Calls.FirstOrDefault(c => c.Session == session);

            if (call == null)
            {
                return Response.AsJson(new { message = $"Call with session {session} not found" }, HttpStatusCode.BadRequest);
            }

            // The filename query parameter is optional. Without it, a GUID in "N" format (32 hex
            // digits, no hyphens or dots) is used.
            string filename = (string)Request.Query["filename"];

            if (string.IsNullOrEmpty(filename))
            {
                filename = Guid.NewGuid().ToString("N");
            }

            // add underscores for channel, timestamp and uuid in case webservice
            // consumer sends an actual filename with extension
            string rawFilename = $"{call.UniqueId.Replace('.', '_')}_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}_{filename}";
            // Dots in UniqueId become underscores so that Path.GetExtension only finds a dot
            // supplied in the client filename. For example, UniqueId "123.45" with filename
            // "note.mp3" gives "123_45_<17-digit timestamp>_note.mp3", which splits into
            // "123_45_<timestamp>_note" and ".mp3".
            string sanitizedFilename = Path.GetFileNameWithoutExtension(rawFilename);
            string extensionFilename = Path.GetExtension(rawFilename);

            // The extension goes to the server without its dot, so ".mp3" becomes "mp3". It is
            // "wav" when the name has no extension, as with the GUID default.
            var request = new RecordingStartRequest
            {
                Channel = call.UniqueId,
                FilenameWithoutExtension = sanitizedFilename,
                ExtensionFilename = string.IsNullOrEmpty(extensionFilename) ? "wav" : extensionFilename.Replace(".", ""),
            };

            // This blocks the request thread until the server call finishes. An exception from the
            // task is not caught in this handler.
            RecordingStartResponse rpcRecordingStartResponse = App.WebApi.GetRPCVoiceChannelRecordingStart(request, null).Result;

            // Any result that IsSuccessful rejects is reported as 400, not 500.
            if (!rpcRecordingStartResponse.Result.IsSuccessful())
            {
                return Response.AsJson(new { message = "Failed to start recording" }, HttpStatusCode.BadRequest);
            }

            // The client must keep rawFilename and mixmonitorid and pass them back to
            // /stopVoiceRecording as the filename and mixmonitorid query parameters.
            return Response.AsJson(new { message = "Start audio recording accepted", call.UniqueId, filename = rawFilename, mixmonitorid = rpcRecordingStartResponse.mixmonitorid }, HttpStatusCode.OK);
        }

        /// <summary>
        /// Validates in a fixed order (session, filename, mixmonitorid, then the call lookup) and
        /// returns 400 at the first failure. On success it asks the server to stop the recording
        /// identified by channel, name and mixmonitor id.
        /// </summary>
        private object OnWebStopVoiceRecording(dynamic arg)
        {
            string sessionRaw = (string)arg.session;

            if (string.IsNullOrEmpty(sessionRaw))
            {
                return Response.AsJson(new { message = "Missing session parameter" }, HttpStatusCode.BadRequest);
            }

            if (!int.TryParse(sessionRaw, out var session))
            {
                return Response.AsJson(new { message = "Session must be a number" }, HttpStatusCode.BadRequest);
            }

            string filename = (string)Request.Query["filename"];

            if (string.IsNullOrEmpty(filename))
            {
                return Response.AsJson(new { message = "Missing filename parameter" }, HttpStatusCode.BadRequest);
            }

            string mixMonitorId = (string)Request.Query["mixmonitorid"];

            if (string.IsNullOrEmpty(mixMonitorId))
            {
                return Response.AsJson(new { message = "Missing mixmonitorid parameter" }, HttpStatusCode.BadRequest);
            }

            var call = App.TopbarWindow.TopbarModel.Calls.FirstOrDefault(c => c.Session == session);

            if (call == null)
            {
                return Response.AsJson(new { message = $"Call with session {session} not found" }, HttpStatusCode.BadRequest);
            }

            var request = new RecordingStopRequest
            {
                Channel = call.UniqueId,
                FilenameWithoutExtension = Path.GetFileNameWithoutExtension(filename),
                MixMonitorId = mixMonitorId,
            };

            BaseResponse rpcRecordingStopResponse = App.WebApi.GetRPCVoiceChannelRecordingStop(request, null).Result;

            if (!rpcRecordingStopResponse.Result.IsSuccessful())
            {
                return Response.AsJson(new { message = "Failed to stop recording" }, HttpStatusCode.BadRequest);
            }

            return Response.AsJson(new { message = "Stop audio recording accepted", call.UniqueId, filename, mixmonitorid = mixMonitorId }, HttpStatusCode.OK);
        }

        /// <summary>
        /// Answers GET /api itself with the Motion version known to App.WebApi and this assembly's
        /// version.
        /// </summary>
        private object OnHello(dynamic arg)
        {
            var motionVersion = App.WebApi.MotionVersion;
            var phonebarVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            return Response.AsJson(new
            {
                motionVersion,
                phonebarVersion
            }, HttpStatusCode.OK);
        }

        /// <summary>
        /// Answers a ringing call: the given session if a session segment is present, otherwise the
        /// first call found in EC_Incoming.
        /// </summary>
        private object OnWebAnswer(dynamic parameters)
        {
            try
            {
                IStateMachine session;

                // An empty call list is answered before the session string is parsed, so
                // "/answer/abc" with no calls still returns 200.
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No incoming calls."
                    }, HttpStatusCode.OK);
                }

                string sessionString = parameters.session;

                if (string.IsNullOrEmpty(sessionString))
                {
                    // Without a session segment, the first call in CallList enumeration order that
                    // is in EC_Incoming is chosen.
                    session = getCallInState(EStateId.EC_Incoming);
                }
                else
                {
                    // Whitespace is removed before parsing, so "1 2" becomes 12. A non-numeric
                    // value makes int.Parse throw, which the catch turns into a 500.
                    sessionString = Regex.Replace(sessionString, @"\s+", "");
                    session = getCall(int.Parse(sessionString));
                }

                if (session == null)
                {
                    return Response.AsJson(new
                    {
                        message = "No incoming calls."
                    }, HttpStatusCode.OK);
                }

                // The state is checked even for an explicit session, so naming an active or held
                // call still yields "No incoming calls."
                if (session.IsNull || session.StateId != EStateId.EC_Incoming)
                {
                    return Response.AsJson(new
                    {
                        message = "No incoming calls."
                    }, HttpStatusCode.OK);
                }

                // OnUserAnswer runs later on the UI thread. The JSON below is built now, so its
                // StateId still reads EC_Incoming.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CCallManager.Instance.OnUserAnswer(session.Session);
                }));

                return Response.AsJson(new
                {
                    session.CallingName,
                    session.CallingNumber,
                    session.Session,
                    session.StateId,
                    Action = "Answer"
                }, HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Starts an outbound call to a number taken from the route segment or, failing that, the
        /// "number" query parameter.
        /// </summary>
        private object OnWebOriginate(dynamic parameters)
        {
            try
            {
                string number = parameters.number;
                if (string.IsNullOrEmpty(number))
                {
                    number = Request.Query["number"];
                }
                // A missing number is reported with 200 and a message, not with an error status.
                if (string.IsNullOrEmpty(number))
                {
                    return Response.AsJson(new
                    {
                        message = "Number is Null or Empty."
                    }, HttpStatusCode.OK);
                }
                // The cleaned number is both dialed and echoed in the response.
                number = CommonUtils.Instance.CleanTarget(number);

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {

                    // The call is created on the UI thread after this handler has returned, so the
                    // session id is not part of the HTTP response. It only reaches the topbar
                    // label's Tag, together with the number.
                    var session = CCallManager.Instance.CreateSmartOutboundCall(number, 0);

                    if (App.TopbarWindow != null)
                    {
                        App.TopbarWindow.lbMessageIdle.Content = "Calling...";

                        App.TopbarWindow.lbMessageIdle.Tag = new OutboundCall
                        {
                            Session = session,
                            Number = number
                        };
                    }
                }));

                return Response.AsJson(new
                {
                    Number = number,
                    Action = "Outgoing call."
                }, HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Releases one named call or, without a session segment, every call in CallList.
        /// </summary>
        private object OnWebHangup(dynamic parameters)
        {
            try
            {
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                string sessionString = parameters.session;

                if (string.IsNullOrEmpty(sessionString))
                {
                    // One BeginInvoke is queued per call, each capturing its own kvp, because C#
                    // foreach variables are per iteration. The "all calls" reply is sent before
                    // any release runs.
                    foreach (var kvp in CCallManager.Instance.CallList)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CCallManager.Instance.OnUserRelease(kvp.Value.Session);
                        }));
                    }

                    return Response.AsJson(new
                    {
                        message = "Hangup all calls."
                    }, HttpStatusCode.OK);
                }
                else
                {
                    sessionString = Regex.Replace(sessionString, @"\s+", "");
                    // Same whitespace strip and int.Parse as in answer. An unknown session gives
                    // null and is reported as "No active calls." with 200.
                    var session = getCall(int.Parse(sessionString));

                    if (session == null)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }
                    
                    if (session.IsNull)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }


                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CCallManager.Instance.OnUserRelease(session.Session);
                    }));

                    // RuntimeDuration and StateId here describe the call before the release runs.
                    return Response.AsJson(new
                    {
                        session.CallingName,
                        session.CallingNumber,
                        session.Session,
                        session.StateId,
                        session.RuntimeDuration,
                        Action = "Hangup"
                    }, HttpStatusCode.OK);
                }
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Builds a Call snapshot for each entry in CallList and adds the server channel uniqueid
        /// when the voice-channel query succeeds.
        /// </summary>
        private object OnWebCalls(dynamic parameters)
        {
            try
            {
                var index = 0;
                VoiceChannelResponse rpcVoiceChannelsResponse = null;
                // A failed voice-channel query is only logged. The list is still returned, with
                // UniqueId left null on every entry.
                try
                {
                    rpcVoiceChannelsResponse = App.WebApi.GetRPCVoiceChannels().Result;
                }
                catch (Exception ex)
                {
                    App.Logger.Error($"Error calling GetRPCVoiceChannel: {ex.Message}");
                }

                // The array is sized from the count read here, and index fills it in enumeration
                // order.
                var result = new Call[CCallManager.Instance.CallList.Count];
                foreach (var kvp in CCallManager.Instance.CallList)
                {
                    // Channels are matched by caller number, so the first channel whose
                    // calleridnum equals CallingNumber supplies the id. Two calls from the same
                    // number would both get that channel's uniqueid.
                    var rpcChannel = rpcVoiceChannelsResponse?.rows?.FirstOrDefault(c => c.calleridnum == kvp.Value.CallingNumber);
                    var call = new Call();
                    call.CallingName = kvp.Value.CallingName;
                    call.CallingNumber = kvp.Value.CallingNumber;
                    call.Duration = kvp.Value.Duration;
                    // Only the Hours, Minutes and Seconds components are copied. For example, a
                    // runtime of 1:02:03.750 becomes 01:02:03, and any days component is not
                    // carried over.
                    call.ActiveDuration = new TimeSpan(kvp.Value.RuntimeDuration.Hours, kvp.Value.RuntimeDuration.Minutes, kvp.Value.RuntimeDuration.Seconds);
                    call.UniqueId = rpcChannel?.uniqueid;
                    call.Session = kvp.Value.Session;
                    call.IsNull = kvp.Value.IsNull;
                    call.StateId = kvp.Value.StateId;
                    call.Is3Pty = kvp.Value.Is3Pty;
                    // IsHeld is true only for a local hold, EC_LocalHeld.
                    call.IsHeld = kvp.Value.StateId == EStateId.EC_LocalHeld;
                    call.Incoming = kvp.Value.Incoming;
                    call.Codec = kvp.Value.Codec;

                    result[index] = call;
                    index++;
                }

                return Response.AsJson((Call[])result, HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Same structure as hangup, but each targeted call is passed to OnUserHoldRetrieve: every
        /// call when no session segment is given, otherwise the named one.
        /// </summary>
        private object OnWebHold(dynamic parameters)
        {
            try
            {
                
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                string sessionString = parameters.session;

                if (string.IsNullOrEmpty(sessionString))
                {
                    // As in hangup, one dispatcher action is queued per call, and the reply is
                    // sent before any of them runs.
                    foreach (var kvp in CCallManager.Instance.CallList)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CCallManager.Instance.OnUserHoldRetrieve(kvp.Value.Session);
                        }));
                    }

                    return Response.AsJson(new
                    {
                        message = "Hold all calls."
                    }, HttpStatusCode.OK);
                }
                else
                {
                    sessionString = Regex.Replace(sessionString, @"\s+", "");
                    var session = getCall(int.Parse(sessionString));

                    if (session == null)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }
                    
                    if (session.IsNull)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }


                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CCallManager.Instance.OnUserHoldRetrieve(session.Session);
                    }));

                    return Response.AsJson(new
                    {
                        session.CallingName,
                        session.CallingNumber,
                        session.Session,
                        session.StateId,
                        session.RuntimeDuration,
                        Action = "Hangup"
                    }, HttpStatusCode.OK);
                }
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Needs at least two calls. It passes the first CallList entry's session to
        /// OnUserConference.
        /// </summary>
        private object OnWebConference(dynamic parameters)
        {
            try
            {
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                // With exactly one call, the reply is 200 with "Conference is not possible."
                if (CCallManager.Instance.CallList.Count == 1)
                {
                    return Response.AsJson(new
                    {
                        message = "Conference is not possible."
                    }, HttpStatusCode.OK);
                }

                // "First" follows CallList's enumeration order. No state is checked here.
                var call = CCallManager.Instance.CallList.FirstOrDefault();
                var session = call.Value;

                if (session.IsNull)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }


                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CCallManager.Instance.OnUserConference(session.Session);
                }));

                return Response.AsJson(new
                {
                    session.CallingName,
                    session.CallingNumber,
                    session.Session,
                    session.StateId,
                    Action = "Conference"
                }, HttpStatusCode.OK);

            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Transfers a call to the "number" query parameter, which is the only source of the
        /// number. The route segment, when present, selects the call.
        /// </summary>
        private object OnWebTransfer(dynamic parameters)
        {
            try
            {
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                // The number is checked before the session, so a missing number is reported even
                // when the session is unknown.
                string number = Request.Query["number"];
                if (string.IsNullOrEmpty(number))
                {
                    return Response.AsJson(new
                    {
                        message = "Number is Null or Empty."
                    }, HttpStatusCode.OK);
                }
                number = CommonUtils.Instance.CleanTarget(number);

                string sessionString = parameters.session;

                if (string.IsNullOrEmpty(sessionString))
                {
                    // Without a session segment, the first call in enumeration order is
                    // transferred, whatever its state. The earlier Count check keeps sessions[0]
                    // in range.
                    var sessions = CCallManager.Instance.CallList.Select(i => i.Value).ToList();
                    var session1 = sessions[0];

                    if (session1.IsNull)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active call."
                        }, HttpStatusCode.OK);
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CCallManager.Instance.OnUserTransfer(session1.Session, number);
                    }));

                    return Response.AsJson(new
                    {
                        session1.CallingName,
                        session1.CallingNumber,
                        session1.Session,
                        session1.StateId,
                        session1.RuntimeDuration,
                        Action = "Transfer first call"
                    }, HttpStatusCode.OK);
                }
                else
                {
                    sessionString = Regex.Replace(sessionString, @"\s+", "");
                    // An unknown or unparsable session is handled as in the other handlers: null
                    // gives 200, and a parse error gives 500.
                    var session = getCall(int.Parse(sessionString));

                    if (session == null)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }

                    if (session.IsNull)
                    {
                        return Response.AsJson(new
                        {
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CCallManager.Instance.OnUserTransfer(session.Session, number);
                    }));

                    return Response.AsJson(new
                    {
                        session.CallingName,
                        session.CallingNumber,
                        session.Session,
                        session.StateId,
                        session.RuntimeDuration,
                        Action = "Transfer"
                    }, HttpStatusCode.OK);
                }
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Joins two existing calls through OnUserTransferAttendant, ordering them as the active
        /// leg then the other leg.
        /// </summary>
        private object OnWebTransferAttendant(dynamic parameters)
        {
            try
            {
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }
                
                string sessionString = parameters.session;
                string partnerSessionString = parameters.partnerSession;


                // Kept as a guard, although the route only matches when both segments are present.
                if (string.IsNullOrEmpty(sessionString) || string.IsNullOrEmpty(partnerSessionString))
                {
                    return Response.AsJson(new
                    {
                        message = "Session and partnerSession are mandatory."
                    }, HttpStatusCode.OK);
                }

                sessionString = Regex.Replace(sessionString, @"\s+", "");
                partnerSessionString = Regex.Replace(partnerSessionString, @"\s+", "");

                // Both calls must be found and not IsNull. Each missing one gets its own message.
                var session = getCall(int.Parse(sessionString));

                if (session == null)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                if (session.IsNull)
                {
                    return Response.AsJson(new
                    {
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                var partnerSession = getCall(int.Parse(partnerSessionString));

                if (partnerSession == null)
                {
                    return Response.AsJson(new
                    {
                        message = "No partner active call."
                    }, HttpStatusCode.OK);
                }

                if (partnerSession.IsNull)
                {
                    return Response.AsJson(new
                    {
                        message = "No partner active call."
                    }, HttpStatusCode.OK);
                }

                // Only session's state is tested. For example, session 3 held and partner 5 active
                // gives (5, 3), and if neither is EC_Active the order is still (partner, session).
                var sessionActive = session.StateId == EStateId.EC_Active ? session : partnerSession;
                var sessionHold = sessionActive == session ? partnerSession : session;

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CCallManager.Instance.OnUserTransferAttendant(sessionActive.Session, sessionHold.Session);
                }));

                // The response always describes the first route session, not the leg chosen as
                // active.
                return Response.AsJson(new
                {
                    session.CallingName,
                    session.CallingNumber,
                    session.Session,
                    session.StateId,
                    session.RuntimeDuration,
                    Action = "Transfer Attendant"
                }, HttpStatusCode.OK);

            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Sends one DTMF digit, read from the "digit" query parameter, to one named call or to
        /// every call.
        /// </summary>
        private object OnWebDtmf(dynamic parameters)
        {
            try
            {
                string digit = Request.Query["digit"];

                if (string.IsNullOrEmpty(digit))
                {
                    return Response.AsJson(new
                    {
                        message = "Digit is Null or Empty."
                    }, HttpStatusCode.OK);
                }
                // Whitespace is removed and only digit[0] is used afterwards. For example, "12"
                // sends just "1".
                digit = Regex.Replace(digit, @"\s+", "");

                // The digit is checked before the call list, so the reply echoes the digit even
                // when there are no calls.
                if (CCallManager.Instance.CallList.Count == 0)
                {
                    return Response.AsJson(new
                    {
                        Digit = digit[0],
                        message = "No active calls."
                    }, HttpStatusCode.OK);
                }

                string sessionString = parameters.session;

                if (string.IsNullOrEmpty(sessionString))
                {
                    // The local tone plays once on the request thread, even when the digit goes to
                    // several calls.
                    if (_userInformation.phonebarEnableDtmfTone)
                    {
                        DtmfPlayer.playTone(digit[0].ToString());
                    }

                    foreach (var kvp in CCallManager.Instance.CallList)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The digit is sent as RFC 2833 out-of-band events. One dispatcher
                            // action is queued per call.
                            CCallManager.Instance.OnUserDialDigit(kvp.Value.Session, digit[0].ToString(), EDtmfMode.Rfc2833);
                        }));
                    }

                    return Response.AsJson(new
                    {
                        Digit = digit[0],
                        message = "Sent Dtmf all calls."
                    }, HttpStatusCode.OK);
                }
                else
                {
                    sessionString = Regex.Replace(sessionString, @"\s+", "");
                    var session = getCall(int.Parse(sessionString));

                    if (session == null)
                    {
                        return Response.AsJson(new
                        {
                            Digit = digit[0],
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }
                    
                    if (session.IsNull)
                    {
                        return Response.AsJson(new
                        {
                            Digit = digit[0],
                            message = "No active calls."
                        }, HttpStatusCode.OK);
                    }

                    // As in the broadcast path, the tone plays only after the session has been
                    // found, and before the send is queued.
                    if (_userInformation.phonebarEnableDtmfTone)
                    {
                        DtmfPlayer.playTone(digit[0].ToString());
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CCallManager.Instance.OnUserDialDigit(session.Session, digit[0].ToString(), EDtmfMode.Rfc2833);
                    }));

                    return Response.AsJson(new
                    {
                        session.CallingName,
                        session.CallingNumber,
                        session.Session,
                        session.StateId,
                        session.RuntimeDuration,
                        Action = "Send Dtmf"
                    }, HttpStatusCode.OK);
                }
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Returns the current user's record from App.WebApi, blocking on GetUserAsync, using the
        /// id in _userInformation.
        /// </summary>
        private object OnWebAgent(dynamic parameters)
        {
            try
            {
                GetUserResponse userResponse = App.WebApi.GetUserAsync(this._userInformation.id.ToString()).Result;

                // Serializing userResponse.Data with Newtonsoft and writing the UTF-8 bytes
                // directly bypasses Nancy's own JSON serializer. The status code is left at the
                // Response default.
                byte[] jsonBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(userResponse.Data));

                return new Response
                {
                    ContentType = "application/json",
                    Contents = s => s.Write(jsonBytes, 0, jsonBytes.Length),
                };
            }
            catch (Exception e)
            {
                return Response.AsJson(new
                {
                    message = e.Message
                }, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Linear scan in CallList enumeration order. It returns the first call in the requested
        /// state, or null when none matches or the list is empty.
        /// </summary>
        private IStateMachine getCallInState(EStateId state)
        {
            foreach (var kvp in CCallManager.Instance.CallList)
            {
                if (kvp.Value.StateId == state)
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan by session id that returns null when no call matches. Callers check both
        /// null and IsNull, which are separate cases.
        /// </summary>
        private IStateMachine getCall(int session)
        {
            foreach (var kvp in CCallManager.Instance.CallList)
            {
                if (kvp.Value.Session == session)
                {
                    return kvp.Value;
                }
            }

            return null;
        }


    }
}
