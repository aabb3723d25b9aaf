/*
 * Identifies a recording to stop by MixMonitorId, channel and file name parts. ExtensionFilename
 * defaults to "Wav" unless the caller overwrites it.
 */
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Request
{
    public class RecordingStopRequest : BaseRequest
    {
        public string MixMonitorId { set; get; }

        public string Channel { set; get; }

        public string FilenameWithoutExtension { set; get; }

        public string ExtensionFilename { set; get; }

        public RecordingStopRequest()
        {
            this.ExtensionFilename = "Wav";
        }
    }
}
