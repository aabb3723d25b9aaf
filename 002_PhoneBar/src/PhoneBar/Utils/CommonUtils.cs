using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace PhoneBar.Utils
{
    public class CommonUtils
    {
        private static CommonUtils _instance;

        public static CommonUtils Instance
        {
            get { return _instance ?? (_instance = new CommonUtils()); }
        }

        public bool DynamicHasProperty(dynamic obj, string propertyName)
        {
            return obj is JObject jObject && jObject.ContainsKey(propertyName);
        }

        /// <summary>
        /// A dial or transfer target without the spaces and separators people type in a number.
        /// </summary>
        public string CleanTarget(string target)
        {
            return Regex.Replace(target, @"[\s\-\.\(\)/]", string.Empty);
        }
    }
}
