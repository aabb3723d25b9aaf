/*
 * Generic wrapper for a result of type T with an error flag and a message. Error starts false and
 * only SetError can set it, storing the message at the same time.
 */
using PhoneBar.MotionAPI.Interfaces;
using System;

namespace PhoneBar.MotionAPI.Response
{
    public class WebApiResponse<T> : IWebApiResponse<T>, IWebApiResponse
    {
        public bool Error { private set; get; }

        public T Data {set; get; }

        public string Message { set; get; }

        public WebApiResponse()
        {
            this.Error = false;
            this.Message = string.Empty;
        }

        /// <summary>
        /// Keeps only e.Message, so inner exception text is not recorded.
        /// </summary>
        public void SetError(Exception e)
        {
            this.SetError(e.Message);
        }

        public void SetError(string message)
        {
            this.Error = true;
            this.Message = message;
        }
    }
}
