/*
 * Applies a pushed user update to the current topbar user, copying only the screen-recording flags
 * the payload contains and ignoring updates for any other user id.
 */
namespace PhoneBar.SocketIOManager {
    public partial class SocketIOManagerV2 : ISocketIOManager
    {
        private void OnUserUpdate(object data)
        {
            // JObject.Parse throws if the text is not a JSON object, so such input fails here
            // before any check.
            dynamic json_user = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());

            // Payloads for a different user id leave the model untouched.
            if (json_user == null || json_user.id != App.TopbarWindow.TopbarModel.User.id)
            {
                return;
            }

            // Each flag is copied only when present, so flags missing from the payload keep their
            // current values.
            if (PhoneBar.Utils.CommonUtils.Instance.DynamicHasProperty(json_user, "phoneBarEnableAutomaticScreenRecording"))
            {
                App.TopbarWindow.TopbarModel.User.phoneBarEnableAutomaticScreenRecording =
                    json_user.phoneBarEnableAutomaticScreenRecording;
            }

            if (PhoneBar.Utils.CommonUtils.Instance.DynamicHasProperty(json_user, "phoneBarEnableScreenRecordingByAgent"))
            {
                App.TopbarWindow.TopbarModel.User.phoneBarEnableScreenRecordingByAgent =
                    json_user.phoneBarEnableScreenRecordingByAgent;
            }

            if (PhoneBar.Utils.CommonUtils.Instance.DynamicHasProperty(json_user, "phoneBarEnableScreenRecordingMultiMonitor"))
            {
                App.TopbarWindow.TopbarModel.User.phoneBarEnableScreenRecordingMultiMonitor =
                    json_user.phoneBarEnableScreenRecordingMultiMonitor;
            }
        }
    }
}
