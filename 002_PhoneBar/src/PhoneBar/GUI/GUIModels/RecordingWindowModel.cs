/*
 * Stops every recording on one call's voice channel. StopAllRecordings returns at once when the
 * call has no unique id. Otherwise it runs the work on a thread-pool task, which finds the channel
 * whose uniqueid matches and sends one stop request per monitor, logging each reply. No match
 * sends nothing, and any exception ends the loop and is logged, not rethrown.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Request;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PhoneBar.GUI.GUIModels
{
    public class RecordingWindowModel : BaseViewModel
    {
        private readonly Call _call;

        public RecordingWindowModel(Call call)
        {
            _call = call;
        }

        public void StopAllRecordings()
        {
            if (string.IsNullOrEmpty(_call.UniqueId))
            {
                return;
            }
            // The id is read here, so the background task works with this value even if the call's
            // id changes later.
            string uniqueId = _call.UniqueId;
            Task.Run(() => StopRecordings(uniqueId));
        }

        private static void StopRecordings(string uniqueId)
        {
            try
            {
                var channel = App.WebApi.GetRPCVoiceChannels().Result.rows.FirstOrDefault(c => c.uniqueid == uniqueId);
                foreach (var monitor in channel?.monitors ?? new Monitor[0])
                {
                    var response = App.WebApi.GetRPCVoiceChannelRecordingStop(new RecordingStopRequest
                    {
                        Channel = uniqueId,
                        FilenameWithoutExtension = Path.GetFileNameWithoutExtension(monitor.filename),
                        MixMonitorId = monitor.mixmonitorid
                    }, null).Result;
                    App.Logger.Debug(string.Format("Stop recording {0}: {1}", monitor.mixmonitorid, response.Result));
                }
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }
    }
}
