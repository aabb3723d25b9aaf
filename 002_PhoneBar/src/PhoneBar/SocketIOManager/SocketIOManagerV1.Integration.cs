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

                dynamic x = JObject.Parse(data.ToString());

                if (x.integrationId != null) {
                    int _integrationId = x.integrationId;
                    if (_integrationId == 0)
                    {
                        string _html = (x.html != null) ? x.html : string.Empty;
                        string _subject = (x.subject != null) ? x.subject : string.Empty;
                        WebBrowserIntegration?.Invoke(this, new WebBrowserIntegrationEventArgs(_html, string.Empty, 0, 0));
                    } 
                    else if (_integrationId == 1)
                    {
                        string _url = (x.url != null) ? x.url : string.Empty;
                        URLIntegration?.Invoke(this, _url);
                    }
                    else if (_integrationId == 2)
                    {
                        string _app = (x.app != null) ? x.app : string.Empty;
                        string _appData = (x.appdata != null) ? x.appdata : string.Empty;

                        WinApplicationIntegration?.Invoke(this, new WinApplicationIntegrationEventArgs(_app, _appData));
                    }
                    else
                    {
                        App.Logger.Debug(String.Format("[SOCKET] {0}", x));
                    }
                }

            } catch (Exception ex)
            {
                App.Logger.Error(ex);
            }

        }

    }
}
