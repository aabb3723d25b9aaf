/*
 * Adds every name and value from a request's GetDictParameters to a RestSharp request, using one
 * AddParameter call for each.
 */
using PhoneBar.MAPI.Request;
using RestSharp;

namespace PhoneBar.MAPI.Helpers
{
    public static class Extension
    {
        public static void InputToParameter(this RestRequest restRequest, BaseRequest input)
        {
            var prop = input.GetDictParameters();

            foreach (var item in prop)
            {
                restRequest.AddParameter(item.Key, item.Value);
            }
        }

    }
}
