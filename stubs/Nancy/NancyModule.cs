// Stand-in for Nancy 1.x (not the real library): the module, route, request and response members
// that PhoneBar calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Nancy
{
    /// <summary>
    /// Only four codes are defined here; Nancy's enum lists the other HTTP status codes too.
    /// </summary>
    public enum HttpStatusCode
    {
        OK = 200,
        BadRequest = 400,
        NotFound = 404,
        InternalServerError = 500
    }

    public class Response
    {
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public string ContentType { get; set; }
        public Action<Stream> Contents { get; set; }
    }

    public class ResponseFormatter
    {
        public Response AsJson(object model, HttpStatusCode statusCode)
        {
            byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(model));
            return new Response
            {
                StatusCode = statusCode,
                ContentType = "application/json",
                Contents = s => s.Write(json, 0, json.Length)
            };
        }
    }

    // Route captures and query values, read as strings: null when absent.
    public class DynamicDictionary : DynamicObject
    {
        private readonly IDictionary<string, string> _values;

        public DynamicDictionary(IDictionary<string, string> values)
        {
            _values = new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase);
        }

        public string this[string name] => _values.TryGetValue(name, out var value) ? value : null;

        /// <summary>
        /// A member gives a string or null here, while Nancy gives a DynamicDictionaryValue with
        /// HasValue and conversions to other types.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }
    }

    public class Request
    {
        public dynamic Query { get; internal set; }
    }

    public class RouteBuilder
    {
        internal readonly List<KeyValuePair<string, Func<dynamic, object>>> Routes =
            new List<KeyValuePair<string, Func<dynamic, object>>>();
        private readonly string _modulePath;

        internal RouteBuilder(string modulePath)
        {
            _modulePath = modulePath.TrimEnd('/');
        }

        public Func<dynamic, object> this[string path]
        {
            set { Routes.Add(new KeyValuePair<string, Func<dynamic, object>>(_modulePath + path, value)); }
        }
    }

    public abstract class NancyModule
    {
        protected NancyModule(string modulePath)
        {
            Get = new RouteBuilder(modulePath);
        }

        public RouteBuilder Get { get; }

        public Request Request { get; internal set; }

        public ResponseFormatter Response { get; } = new ResponseFormatter();
    }
}
