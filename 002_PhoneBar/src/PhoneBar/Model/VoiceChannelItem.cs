/*
 * Plain data shapes for a voice channel record and the recordings attached to it. Times, durations
 * and identifiers are held as text, so callers must parse them. VoiceChannelItem carries caller
 * and connected-line numbers, channel and linkage ids, answer state and an array of Monitor
 * entries, each naming a recording file with its status.
 */
using System;

namespace PhoneBar.Model
{
    public class Monitor
    {
        public string filename { get; set; }
        public string createdAt { get; set; }
        public string status { get; set; }
        public string mixmonitorid { get; set; }
    }
    public class VoiceChannelItem
    {
        public string starttime { get; set; }
        public string channel { get; set; }
        public string destinationchannel { get; set; }
        public string calleridnum { get; set; }
        public string calleridname { get; set; }
        public string connectedlinenum { get; set; }
        public string connectedlinename { get; set; }
        public string accountcode { get; set; }
        public string context { get; set; }
        public string uniqueid { get; set; }
        public string linkedid { get; set; }
        public String exten { get; set; }
        public Boolean answered { get; set; }
        public String answertime { get; set; }
        public String endtime { get; set; }
        /// <summary>
        /// The @ only escapes the identifier; the property is simply named unmanaged.
        /// </summary>
        public Boolean @unmanaged { get; set; }
        public String lastapplication { get; set; }
        public String lastdata { get; set; }
        public String duration { get; set; }
        public String billableseconds { get; set; }
        public String holdtime { get; set; }
        public String type { get; set; }
        public String tag { get; set; }
        public String disposition { get; set; }
        /// <summary>
        /// This flag is separate from the monitors array, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public Boolean monitor { get; set; }
        public String monitorFilename { get; set; }
        public String queue { get; set; }
        public String transfercalleridnum { get; set; }
        public String transferconnectedlinenum { get; set; }
        /// <summary>
        /// Unlike the other times, this one is a nullable DateTime, so it may be null.
        /// </summary>
        public DateTime? queuecallerleaveAt { get; set; }
        public Monitor[] monitors { get; set; }

    }
}
