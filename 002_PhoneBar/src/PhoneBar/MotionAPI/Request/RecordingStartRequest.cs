/*
 * Names the channel and target file for starting a recording. The file extension defaults to "wav"
 * unless the caller overrides ExtensionFilename.
 */
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Request
{
    public class RecordingStartRequest : BaseRequest
    {
        public string Channel { set; get; }

        public string FilenameWithoutExtension { set; get; }

        public string ExtensionFilename { set; get; }

        public RecordingStartRequest()
        {
            this.ExtensionFilename = "wav";
        }
    }
}
