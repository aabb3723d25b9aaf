/*
 * Deserialization shape for an error reply: a message plus a loosely typed errors array.
 */
namespace PhoneBar.Model
{
    public class Error
    {
        public string message { get; set; }
        public object[] errors { get; set; }
    }
}
