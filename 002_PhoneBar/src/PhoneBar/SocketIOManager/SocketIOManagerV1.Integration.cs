/*
 * Turns a socket message into an integration event: the payload is parsed as JSON, and its
 * integrationId picks whether HTML, a URL or an application request is raised to subscribers.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {

        private void OnIntegration(object data)
        {
            App.Logger.Debug("start");

            try { 

                // The payload's text must be a JSON object; a parse failure goes to the catch
                // below and is only logged.
                dynamic json = JObject.Parse(data.ToString());

                // A message without integrationId raises no event and logs nothing further.
                if (json.integrationId != null) {
                    int integrationId = json.integrationId;
                    if (integrationId == 0)
                    {
                        string html = (json.html != null) ? json.html : string.Empty;
                        string subject = (json.subject != null) ? json.subject : string.Empty;
                        // Missing fields become empty strings, so handlers never receive null.
                        WebBrowserIntegration?.Invoke(this, new WebBrowserIntegrationEventArgs(html, string.Empty, 0, 0));
                    } 
                    else if (integrationId == 1)
                    {
                        string url = (json.url != null) ? json.url : string.Empty;
                        URLIntegration?.Invoke(this, url);
                    }
                    else if (integrationId == 2)
                    {
                        string app = (json.app != null) ? json.app : string.Empty;
                        string appData = (json.appdata != null) ? json.appdata : string.Empty;

                        WinApplicationIntegration?.Invoke(this, new WinApplicationIntegrationEventArgs(app, appData));
                    }
                    else
                    {
                        // Any other id, such as 3, is only logged with the whole message.
                        App.Logger.Debug(String.Format("[SOCKET] {0}", json));
                    }
                }

            } catch (Exception ex)
            {
                App.Logger.Error(ex);
            }

        }

    }
}
