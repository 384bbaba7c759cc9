// Stand-in for the Google Play plug-in's SA.Common.Models.Result and Error: a result succeeds
// unless it carries an error (code and message).
namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; private set; }
        public string Message { get; private set; }

        public Error(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    public class Result
    {
        public Error Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }
    }
}
