/*
 * Turns a socket message's JSON payload into a WebBrowserIntegration event, filling defaults for
 * missing fields and making sure the HTML is a complete page; any failure is logged instead of
 * thrown.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quobject.EngineIoClientDotNet.ComponentEmitter;
using System.Windows.Threading;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV2 : ISocketIOManager
    {
		private void OnWebBrowserIntegration(object data)
		{
			App.Logger.Debug("start");
			
			try
			{
				App.Logger.Info($"WebBrowser Integration Response: {data}");

				dynamic webbrowser = JObject.Parse(data.ToString());
				string html = webbrowser.html != null ? webbrowser.html : string.Empty;
				// Content without an "<html" tag anywhere (case-insensitive), including empty
				// content, is wrapped in a minimal UTF-8 page.
				if (string.IsNullOrEmpty(html) || html.IndexOf("<html", StringComparison.InvariantCultureIgnoreCase) == -1)
					html = $@"<!DOCTYPE html>
<html>
 <head>
  <meta charset=""UTF-8"">
 </head>
 <body>
  {html}
 </body>
</html>";

				string title = webbrowser.subject != null ? webbrowser.subject : string.Empty;
				string autoClose = webbrowser.AutoClose != null ? webbrowser.AutoClose : string.Empty;
				int accountcode = webbrowser.destaccountcode == null ? 0 : webbrowser.destaccountcode;
				int delaySecs = 0;
				// A non-numeric DelaySecs such as "abc" leaves delaySecs at 0; "5" gives 5.
				if (webbrowser.DelaySecs != null)
					int.TryParse((string)webbrowser.DelaySecs, out delaySecs);

				if (WebBrowserIntegration != null)
					WebBrowserIntegration(this, new WebBrowserIntegrationEventArgs(html, autoClose, delaySecs, accountcode));
			}
			catch (Exception ex)
			{
				App.Logger.Error(ex);
			}
		}
	}
}
