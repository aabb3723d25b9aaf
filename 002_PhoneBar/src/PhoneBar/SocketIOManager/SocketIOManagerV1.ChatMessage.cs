/*
 * Turns a chat report payload into a short bullet-list text and raises ChatMessage with it. The
 * payload's string form is parsed as a JSON object. One line is appended for each field that is
 * present: website name, website address, visitor name, visitor email and queue. Each value is cut
 * to a fixed length per field. Parse errors and exceptions from ChatMessage subscribers are logged
 * and not rethrown.
 */
using System;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        private void OnChatMessage(object data)
        {
            App.Logger.Debug("start");
            try
            {
                // Reading a missing key through a dynamic JObject yields null, so absent fields
                // are skipped by the outer checks.
                dynamic raw = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());
                string msg = string.Empty;
                if (raw.websitename != null)
                {
                    // A key present with JSON null passes the outer check but converts to a null
                    // string, hence the second check.
                    string value = raw.websitename;
                    if (value != null)
                    {
                        // Values longer than the limit keep their first 29 characters plus "...",
                        // so a 40-character name shows as 32 characters; the limits are 29, 25,
                        // 29, 27 and 35 across the five fields.
                        msg += "• Website Name: " + (value.Length > 29 ? value.Substring(0, 29) + "..." : value) + Environment.NewLine;
                    }
                }
                if (raw.websiteaddress != null)
                {
                    string value = raw.websiteaddress;
                    if (value != null)
                    {
                        msg += "• Website Address: " + (value.Length > 25 ? value.Substring(0, 25) + "..." : value) + Environment.NewLine;
                    }
                }
                if (raw.visitorname != null)
                {
                    string value = raw.visitorname;
                    if (value != null)
                    {
                        msg += "• Visitor Name: " + (value.Length > 29 ? value.Substring(0, 29) + "..." : value) + Environment.NewLine;
                    }
                }
                if (raw.visitoremail != null)
                {
                    string value = raw.visitoremail;
                    if (value != null)
                    {
                        msg += "• Visitor Email: " + (value.Length > 27 ? value.Substring(0, 27) + "..." : value) + Environment.NewLine;
                    }
                }
                if (raw.queuename != null)
                {
                    string value = raw.queuename;
                    if (value != null)
                    {
                        msg += "• Queue: " + (value.Length > 35 ? value.Substring(0, 35) + "..." : value) + Environment.NewLine;
                    }
                }

                // Raised even when no field matched, in which case the message is an empty string.
                ChatMessage?.Invoke(this, new ChatMessageEventArgs(msg));
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }
    }
}
