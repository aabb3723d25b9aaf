namespace PhoneBar.MotionAPI.Interfaces
{
    public interface IWebApiResponse
    {
        /// <summary>
        /// The interface has no setter for Error, so implementations decide how it is derived.
        /// </summary>
        bool Error { get; }
        string Message { get; set; }
    }

    public interface IWebApiResponse<T> : IWebApiResponse
    {
        T Data { get; set; }
    }

}
