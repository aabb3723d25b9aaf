/*
 * Parses a profile-change socket message and raises ProfileChanged with its profileId, but only
 * when it concerns the current topbar user and includes a profileId.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;

namespace PhoneBar.SocketIOManager
{
	public partial class SocketIOManagerV2 : ISocketIOManager
	{
		private void OnProfileChanged(object data)
		{
			App.Logger.Debug("Start - data:" + data.ToString());
			try
			{
				dynamic payload = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());
				if (payload == null || payload.id != App.TopbarWindow.TopbarModel.User.id)
				{
					return;
				}
				if (!Utils.CommonUtils.Instance.DynamicHasProperty(payload, "profileId"))
				{
					return;
				}
				int profileId = (int)payload.profileId;
				ProfileChanged?.Invoke(this, profileId);
			}
			catch (RuntimeBinderException)
			{
				// A dynamic binding failure, such as a profileId that cannot be cast to int, still
				// raises ProfileChanged, with 0.
				ProfileChanged?.Invoke(this, 0);
			}
			catch (Exception ex)
			{
				App.Logger.Error(ex);
			}
		}
	}
}
