/*
 * Parses a socket payload as a JSON object and builds multi-line popup text from up to five
 * optional fields. Each field becomes a bulleted line, truncated to its own length limit, in a
 * fixed order: account name, account address, from, subject, queue. The finished text is passed to
 * subscribers of the MailMessage event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        private void OnMailMessage(object data)
        {
            App.Logger.Debug("start");
            try
            {
                // The payload's ToString output must be JSON object text; anything else throws
                // here and is handled by the catch below.
                dynamic json = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());
                string notificationPopupMessageText = string.Empty;

                // A key absent from the payload reads as null through the dynamic lookup, so that
                // line is skipped; the inner check also skips values that convert to a null
                // string.
                if (json.accountname != null)
                {
                    string value = json.accountname;
                    if (value != null)
                    {
                        // A 40-character name keeps its first 29 characters plus "...", giving 32;
                        // a name of 29 characters or fewer is kept whole.
                        notificationPopupMessageText += "• Account Name: " + (value.Length > 29 ? value.Substring(0, 29) + "..." : value) + Environment.NewLine;
                    }
                }
                if (json.accountaddress != null)
                {
                    string value = json.accountaddress;
                    if (value != null)
                    {
                        notificationPopupMessageText += "• Account Address: " + (value.Length > 25 ? value.Substring(0, 25) + "..." : value) + Environment.NewLine;
                    }
                }
                if (json.from != null)
                {
                    string value = json.from;
                    if (value != null)
                    {
                        notificationPopupMessageText += "• From: " + (value.Length > 36 ? value.Substring(0, 36) + "..." : value) + Environment.NewLine;
                    }
                }
                if (json.subject != null)
                {
                    string value = json.subject;
                    if (value != null)
                    {
                        notificationPopupMessageText += "• Subject: " + (value.Length > 33 ? value.Substring(0, 33) + "..." : value) + Environment.NewLine;
                    }
                }
                if (json.queuename != null)
                {
                    string value = json.queuename;
                    if (value != null)
                    {
                        notificationPopupMessageText += "• Queue: " + (value.Length > 35 ? value.Substring(0, 35) + "..." : value) + Environment.NewLine;
                    }
                }

                // If no fields were present, the event is still raised, with an empty string; with
                // no subscribers nothing is raised.
                MailMessage?.Invoke(this, new MailMessageEventArgs(notificationPopupMessageText));
            }
            catch (Exception ex)
            {
                // On any parse or conversion failure the error is only logged, and no event is
                // raised.
                App.Logger.Error(ex);
            }
        }
    }
}
