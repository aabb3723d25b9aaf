/*
 * Holds one pause entry; its created and updated timestamps stay as raw strings rather than parsed
 * dates.
 */
namespace PhoneBar.MAPI.Models
{
    public class Pause
    {        
        public int id { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
    }
}
