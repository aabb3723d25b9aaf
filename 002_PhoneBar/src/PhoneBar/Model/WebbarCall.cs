/*
 * Compact call record whose start and answer times are nullable DateTime values, alongside
 * channel, caller and unique identifiers kept as strings.
 */
using System;

namespace PhoneBar.Model
{
    public class WebbarCall
    {
        public DateTime? starttime { get; set; }
        public DateTime? answertime { get; set; }
        public string channel { get; set; }
        public string destinationchannel { get; set; }
        public string calleridnum { get; set; }
        public string calleridname { get; set; }
        public string uniqueid { get; set; }
    }
}
