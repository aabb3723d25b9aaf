/*
 * Plain data shapes for message and agent payloads: MessageResponse wraps one Message, and Message
 * carries an error flag with a title, text, numeric code and doc string. No attributes map names,
 * so any JSON binding relies on these exact lower-case and snake_case property names.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using RestSharp;
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Response.Models.Shuttle
{
    public class MessageResponse
    {
        public Message message { set; get; }
    }

    /// <summary>
    /// The property also called message holds the text, while the outer MessageResponse.message
    /// holds this whole object; keep the two levels apart when reading results.
    /// </summary>
    public class Message
    {
        public bool error { set; get; }
        public string title { set; get; }
        public string message { set; get; }
        public int code { set; get; }
        public string doc { set; get; }
    }
    /// <summary>
    /// Separate from PhoneBar.Model.Agent, so code that imports both namespaces must qualify the
    /// name. It holds account, contact and phone bar settings fields; timestamps such as created_at
    /// stay unparsed strings, and toggles such as auto_answer are typed int rather than bool.
    /// </summary>
    public class Agent
    {
        public int id { set; get; }
        public int reference { set; get; }
        public int sip_id { set; get; }
        public string username { set; get; }
        public string name { set; get; }
        public string email { set; get; }
        public string phone { set; get; }
        public string mobile { set; get; }
        public string address { set; get; }
        public string zipcode { set; get; }
        public string userpic { set; get; }
        public string city { set; get; }
        public string access { set; get; }
        public string password { set; get; }
        public string modules { set; get; }
        public string last_login_at { set; get; }
        public int auto_answer { set; get; }
        public int auto_answer_timer { set; get; }
        public int after_call_working { set; get; }
        public string created_at { set; get; }
        public string updated_at { set; get; }
        public int autologoff { set; get; }
        /// <summary>
        /// Typed object, so it accepts whatever value type the payload supplies for this field.
        /// </summary>
        public object description { set; get; }
        public int show_phonebar_settings { set; get; }
        public int change_callerid { set; get; }
        public int chanspy { set; get; }
        public int show_auto_answer { set; get; }
        public int disposal_enable { set; get; }
        public string protocol { set; get; }
        public int login_in_pause { set; get; }
        public int call_waiting { set; get; }
        public int contact_management_dial_button { set; get; }
        public int busylight_sound_enable { set; get; }
        public string busylight_sound_volume { set; get; }
        public int busylight_enable { set; get; }
        public string busylight_sound_clip { set; get; }
        public int available_on_pause { set; get; }
        public int active { set; get; }
    }
}
