/*
 * Status reply shape carrying a status text, a numeric error code and a description.
 */
namespace PhoneBar.Model
{
    public class Message
    {
        public string Status { get; set; }
        public int ErrorCode { get; set; }
        public string Description { get; set; }
    }
}
