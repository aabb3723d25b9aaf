/*
 * Server-wide settings as read from JSON. They cover numbering minimums, branding, STUN and TURN
 * details, password rules, updater options, privacy fields and single sign-on.
 */
using System;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class ServerSettings
    {
        /// <summary>
        /// These defaults hold only until deserialization overwrites them: secure passwords off,
        /// the updater on with a built-in feed address, and remember-me on. A reply missing those
        /// keys keeps these values.
        /// </summary>
        public ServerSettings()
        {
            securePassword = false;
            phoneBarAutoUpdater = true;
            phoneBarAutoUpdaterUrl = "https://updates.example/bar/phonebar/autoupdater.xml";
            phoneBarRememberMeEnabled = true;
        }

        public int id { get; set; }
        public int min_internal { get; set; }
        public int min_mailbox { get; set; }
        public int agi_port { get; set; }
        public string soundPath { get; set; }
        public object logo { get; set; }
        public bool defaultLogo { get; set; }
        public object loginLogo { get; set; }
        public bool defaultLoginLogo { get; set; }
        public string headerWhiteLabel { get; set; }
        public bool defaultHeaderWhiteLabel { get; set; }
        public bool securePassword { get; set; }
        public bool firstSetup { get; set; }
        public string stunaddr { get; set; }
        public string turnaddr { get; set; }
        public string turnusername { get; set; }
        public string turnpassword { get; set; }
        public string pageTitle { get; set; }
        public bool defaultPageTitle { get; set; }
        public bool callRecordingEncryption { get; set; }
        /// <summary>
        /// Nullable so a missing or null value stays distinct from zero.
        /// </summary>
        public int? passwordExpiresDays { get; set; }
        public DateTime createdAt { get; set; }
        public DateTime updatedAt { get; set; }
        public bool phoneBarAutoUpdater { get; set; }
        public string phoneBarAutoUpdaterUrl { get; set; }
        public bool phoneBarRememberMeEnabled { get; set; }
        public string defaultScreenRecordingPath { get; set; }
        /// <summary>
        /// The privacy fields are nullable integers; null means the server sent no value.
        /// </summary>
        public int? privacyPolicyNumber { get; set; }
        public int? privacyPolicyEmail { get; set; }
        public int? privacyPolicyName { get; set; }
        public bool adSsoEnabled { get; set; }
    }
}
