/*
 * The logged-in user as read from JSON: identity, phone bar options such as forwarding, ports,
 * auto-answer and recording flags, pause settings and permissions. Users compare equal by id only.
 */
using System;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
	public class User : IEquatable<User>
	{
		public int id { get; set; }
		public string role { get; set; }
		public string name { get; set; }
		public string email { get; set; }
		public string fullname { get; set; }
		public string userpic { get; set; }
		/// <summary>
		/// The JSON key "internal" maps to accountcode, since internal is a C# keyword and the
		/// property carries a different name.
		/// </summary>
		[JsonProperty("internal")]
		public int accountcode { get; set; }
		/// <summary>
		/// Nullable, so it stays null when the JSON has no value.
		/// </summary>
		public DateTime ? passwordResetAt { get; set; }
		public bool online { get; set; }
		public int showWebBar { get; set; }
		public bool phoneBarAutoAnswer { get; set; }
		public bool phoneBarEnableSettings { get; set; }
		public bool phoneBarUnconditional { get; set; }
		public bool phoneBarNoReply { get; set; }
		public bool phoneBarBusy { get; set; }
		public string phoneBarUnconditionalNumber { get; set; }
		public string phoneBarNoReplyNumber { get; set; }
		public string phoneBarBusyNumber { get; set; }
		public bool phoneBarRemoteControl { get; set; }
		public string phoneBarRemoteControlPort { get; set; }
		public int phoneBarListenPort { get; set; }
		public int phoneBarDestinationPort { get; set; }
		public int phoneBarExpires { get; set; }
		public bool phoneBarEnableRecording { get; set; }
		/// <summary>
		/// Getter-only and always true. Json.NET writes it out but has no setter to fill from JSON,
		/// so a value sent by the server is ignored.
		/// </summary>
		public bool phoneBarShowOmniDesktop => true;
		public bool phoneBarRingInUse { get; set; }
		public bool phonebarEnableDtmfTone { get; set; }
		public int phonebarAutoAnswerDelay { get; set; }
		public bool voicePause { get; set; }
		public bool chatPause { get; set; }
		public bool mailPause { get; set; }
		public bool faxPause { get; set; }
		public bool smsPause { get; set; }
		public bool openchannelPause { get; set; }
		public string pauseType { get; set; }
		public bool loginInPause { get; set; }
		/// <summary>
		/// createdAt and updatedAt are kept as strings here, unlike the nullable DateTime fields
		/// below.
		/// </summary>
		public string createdAt { get; set; }
		public string updatedAt { get; set; }
		public bool phoneBarDnd { get; set; }
		public bool phoneBarUnansweredCallBadge { get; set; }
		public string[] transport { get; set; }
		public bool allowmessenger { get; set; }
		public bool phoneBarJaws { get; set; }
		public bool phoneBarPrefixRequired { get; set; }
		public int[] permissions { get; set; }
		public bool privacyEnabled { get; set; }
		public bool phoneBarEnableVideoRecording { get; set; }
		public bool phoneBarEnableScreenRecordingByAgent { get; set; }
		public bool phoneBarEnableAutomaticScreenRecording { get; set; }
		public string encryption { get; set; }
		public DateTime? lastLoginAt { get; set; }
		public DateTime? lastPauseAt { get; set; }
		public int? ProfileId { get; set; }
		public bool phoneBarEnableScreenRecordingMultiMonitor { get; set; }

		/// <summary>
		/// Equality ignores every field but id, so an updated copy of the same user equals the old
		/// one. A null argument is never equal.
		/// </summary>
		public bool Equals(User other)
		{
			if (other == null)
			{
				return false;
			}

			return this.id == other.id;
		}


	}
}
