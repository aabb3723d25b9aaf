/*
 * Rebuilds a host string as an absolute URL with the given scheme and one trailing slash.
 */
using System;
using System.Text.RegularExpressions;

namespace PhoneBar.Utils
{
    public static class UriHelper
    {
        public static string SafeGetUrl(string host, string schema = "https")
        {
            host = host.TrimEnd('/');
            Regex regex = new Regex(@"(http|https)://");
            host = regex.Replace(host, string.Empty);
            return new Uri(schema + "://" + host + "/").ToString();
        }
    }
}
