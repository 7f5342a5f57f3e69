/*
 * The outcome of one call to the service: the object read from the answer when the call succeeded,
 * otherwise the HTTP status the service gave (0 when it could not be reached). ShowError tells the
 * user, with the same messages as a failed download.
 */
using System.Net;
using Exams.Properties;

namespace Exams.Helpers
{
    public class RequestResult<T>
    {
        public RequestResult(T result)
        {
            Result = result;
            IsSuccess = true;
            StatusCode = HttpStatusCode.OK;
        }

        public RequestResult(HttpStatusCode statusCode, bool isServerError)
        {
            StatusCode = statusCode;
            IsServerError = isServerError;
        }

        public bool IsSuccess { get; }
        public T Result { get; }
        public HttpStatusCode StatusCode { get; }
        public bool IsServerError { get; }

        public void ShowError()
        {
            Forms.Show(IsServerError ? Resources.Message_ServerSideError : Resources.Message_CantConnectServer);
        }
    }
}
