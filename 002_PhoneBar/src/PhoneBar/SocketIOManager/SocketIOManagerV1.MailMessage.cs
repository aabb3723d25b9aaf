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
                dynamic json = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());
                string notificationPopupMessageText = string.Empty;

                if (json.accountname != null)
                {
                    string subject = json.accountname;
                    if (subject != null)
                    {
                        notificationPopupMessageText += "• Account Name: " + (subject.Length > 29 ? subject.Substring(0, 29) + "..." : subject) + Environment.NewLine;
                    }
                }
                if (json.accountaddress != null)
                {
                    string subject = json.accountaddress;
                    if (subject != null)
                    {
                        notificationPopupMessageText += "• Account Address: " + (subject.Length > 25 ? subject.Substring(0, 25) + "..." : subject) + Environment.NewLine;
                    }
                }
                if (json.from != null)
                {
                    string subject = json.from;
                    if (subject != null)
                    {
                        notificationPopupMessageText += "• From: " + (subject.Length > 36 ? subject.Substring(0, 36) + "..." : subject) + Environment.NewLine;
                    }
                }
                if (json.subject != null)
                {
                    string subject = json.subject;
                    if (subject != null)
                    {
                        notificationPopupMessageText += "• Subject: " + (subject.Length > 33 ? subject.Substring(0, 33) + "..." : subject) + Environment.NewLine;
                    }
                }
                if (json.queuename != null)
                {
                    string subject = json.queuename;
                    if (subject != null)
                    {
                        notificationPopupMessageText += "• Queue: " + (subject.Length > 35 ? subject.Substring(0, 35) + "..." : subject) + Environment.NewLine;
                    }
                }

                MailMessage?.Invoke(this, new MailMessageEventArgs(notificationPopupMessageText));
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }
    }
}
