/*
 * Paged list of pauses from JSON. The constructor starts with an empty list and a count of 0, so a
 * reply that omits rows still leaves a usable list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class Pauses
    {
        public List<Pause> rows { get; set; }
        public int count { get; set; }

        public Pauses()
        {
            count = 0;
            rows = new List<Pause>();
        }
    }
}
