/*
 * Socket notification payload naming a call by uniqueid, channel, queue and interaction.
 */
using System;

namespace PhoneBar.Model
{
    public class NotificationSocket : IEquatable<NotificationSocket>
    {
        public string uniqueid { get; set; }
        public string channel { get; set; }
        public string id { get; set; }
        public string title { get; set; }
        public string interactionId { get; set; }
        public string queue { get; set; }

        /// <summary>
        /// Only uniqueid counts, compared ordinally: notifications with the same uniqueid match
        /// even when title or channel differ, and two null uniqueids are equal.
        /// </summary>
        public bool Equals(NotificationSocket other)
        {
            if (other == null)
            {
                return false;
            }
            return this.uniqueid == other.uniqueid;
        }
    }
}
