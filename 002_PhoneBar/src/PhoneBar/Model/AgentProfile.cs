/*
 * Plain data for an agent profile record. isEnabled keeps its initializer value of true whenever
 * nothing assigns it.
 */
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class AgentProfile
    {
        public int id { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public bool isEnabled { get; set; } = true;

        public string createdAt { get; set; }

        public string updatedAt { get; set; }
    }
}
