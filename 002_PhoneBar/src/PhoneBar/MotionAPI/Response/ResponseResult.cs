/*
 * Describes an API call's outcome as Success or Fail, with error and information text, and builds
 * Fail results from REST responses, exceptions or plain messages. The REST overload passes
 * transport errors to the exception overload, which joins the message and exception text and then
 * calls the string overload.
 */
using System;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Utils;
using PhoneBar.Utils;

namespace PhoneBar.MotionAPI.Response
{
    public class ResponseResult
    {
        public enum ResponseResultEnum
        {
            Success,
            Fail
        }

        /// <summary>
        /// New results start as Success, so every BaseResponse counts as successful until a Fail
        /// result is assigned.
        /// </summary>
        public ResponseResult()
        {
            Result = ResponseResultEnum.Success;
        }

        public ResponseResultEnum Result { set; get; }

        public string ErrorMessage { set; get; }

        public string InformationMessage { set; get; }

        /// <summary>
        /// Serializes the whole object with JsonConvert, writing the enum as its number; a failure
        /// reads {"Result":1,"ErrorMessage":"x","InformationMessage":null}.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public bool IsSuccessful()
        {
            return this.Result.Equals(ResponseResultEnum.Success);
        }

        /// <summary>
        /// Transport problems, meaning an exception or error message on the response, take the
        /// first branch. Otherwise the body is searched for a JSON message field, and the HTTP
        /// status name is the fallback.
        /// </summary>
        public static ResponseResult ReturnError(IRestResponse response)
        {
            if (response.ErrorException != null || !string.IsNullOrEmpty(response.ErrorMessage))
            {
                return ReturnError(response.ErrorException, response.ErrorMessage);
            }
            else
            {
                // A body that is not a JSON object throws JsonReaderException, which is swallowed
                // so o stays null; the status text is then used, for example NotFound for a 404.
                dynamic o = null;
                try
                {
                    o = JObject.Parse(response.Content);
                }
                catch (JsonReaderException)
                {
                }

                return new ResponseResult()
                {
                    Result = ResponseResultEnum.Fail,
                    ErrorMessage = o?.message ?? response.StatusCode.ToString()
                };
            }
        }

        public static ResponseResult ReturnError(string message)
        {
            return new ResponseResult()
            {
                Result = ResponseResultEnum.Fail,
                ErrorMessage = message
            };
        }

        /// <summary>
        /// Joins the two parts with " - " only when message is non-empty. "Timeout" plus an
        /// exception gives "Timeout - " followed by the text from GetNestedExceptionMessage, while
        /// a null message gives that text alone.
        /// </summary>
        public static ResponseResult ReturnError(Exception e, string message = null)
        {
            message = message ?? "";
            return ReturnError(message + (string.IsNullOrEmpty(message) ? "" : " - " ) + (e != null ?
                       Exceptions.GetNestedExceptionMessage(e) : ""));
        }
    }
}
