/*
 * Plays a digit's DTMF tone from resources without waiting: "*" and "#" have their own entries,
 * and digit 5 reads stream "_5".
 */
using PhoneBar.Properties;
using System.IO;
using System.Media;

namespace PhoneBar.Utils
{
    public static class DtmfPlayer
    {
        public static void playTone(string digit)
        {
            Stream tone = digit == "*" ? Resources.star
                : digit == "#" ? Resources._
                : Resources.ResourceManager.GetStream("_" + digit, Resources.Culture);
            new SoundPlayer(tone).Play();
        }
    }
}
