/*
 * Flat mirror of license JSON: seat counts, an expiry date and one boolean per enabled feature.
 */
using System;

namespace PhoneBar.Model
{
    public class License
    {
        public int agents { get; set; }
        public int telephones { get; set; }
        public int users { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so a missing key leaves DateTime.MinValue.
        /// </summary>
        public DateTime expiration { get; set; }
        public bool chat { get; set; }
        public bool whatsapp { get; set; }
        public bool mail { get; set; }
        public bool fax { get; set; }
        public bool messaging { get; set; }
        public bool cm { get; set; }
        public bool dialer { get; set; }
        public bool jscripty { get; set; }
        public bool openchannel { get; set; }
        public bool custom { get; set; }
        public bool update { get; set; }
        public int months { get; set; }
        /// <summary>
        /// Typed as object so any JSON value, including null or a nested object, deserializes
        /// without error.
        /// </summary>
        public object description { get; set; }
        public bool preferred { get; set; }
        public int callysquare { get; set; }
        public bool webrtc { get; set; }
        public string uuid { get; set; }
        public bool demo { get; set; }
        public string machineUuid { get; set; }
        public bool screenRecording { get; set; }
        public bool isMultiprofileEnabled { get; set; }
    }
}
