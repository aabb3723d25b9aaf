/*
 * Turns a socket payload describing an agent's per-channel pause flags into one UserPauseChanged
 * notification. The JSON is read dynamically, device state change events are skipped, and the six
 * channel flags are folded into a not-ready state and a pause label. Any parse or conversion
 * failure is logged, not thrown.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        private void OnUserPauseChanged(Object data)
        {
            App.Logger.Debug("start");

            bool isNotReady = false;
            bool isPartiallyNotReady = false;
            string pauseType = "READY";

            try
            {
                dynamic deviceState = JObject.Parse(data.ToString());
                // Device state changes arrive through this handler but carry no pause data, so
                // they end processing without raising the event.
                if (deviceState["event"] != null && deviceState["event"] == "devicestatechange")
                {
                    return;
                }

                int agentUserId = deviceState.id != null ? deviceState.id : 0;

                // A missing flag counts as not paused, so a payload lacking any flag marks a
                // paused agent as partial.
                bool voicePauseChanged = deviceState.voicePause != null ? deviceState.voicePause : false;
                bool mailPauseChanged = deviceState.mailPause != null ? deviceState.mailPause : false;
                bool chatPauseChanged = deviceState.chatPause != null ? deviceState.chatPause : false;
                bool faxPauseChanged = deviceState.faxPause != null ? deviceState.faxPause : false;
                bool smsPauseChanged = deviceState.smsPause != null ? deviceState.smsPause : false;
                bool openchannelPauseChanged = deviceState.openchannelPause != null ? deviceState.openchannelPause : false;
                pauseType = deviceState.pauseType != null ? deviceState.pauseType : "Unknown";

                isNotReady = voicePauseChanged | mailPauseChanged | chatPauseChanged | faxPauseChanged | smsPauseChanged | openchannelPauseChanged;
                isPartiallyNotReady = (!voicePauseChanged | !mailPauseChanged | !chatPauseChanged | !faxPauseChanged | !smsPauseChanged | !openchannelPauseChanged);
                // Example: voicePause true, every other flag false, pauseType "Break" gives
                // isNotReady true and the label "Partial Break". All six true gives "Break". None
                // true leaves the label unprefixed.
                if (isNotReady && !string.IsNullOrEmpty(pauseType))
                {
                    pauseType = string.Format("{0}{1}", isPartiallyNotReady ? "Partial " : string.Empty, pauseType);
                }

                if (UserPauseChanged != null)
                {
                    UserPauseChanged(this, new UserPauseEventArgs(agentUserId, isNotReady, pauseType));
                }
            }
            catch (Exception err)
            {

                App.Logger.Error(err);
            }
        }
    }
}
