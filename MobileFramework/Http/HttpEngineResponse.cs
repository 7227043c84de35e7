using System;
using System.Net;

using MobileFramework.Http.Output;
using MobileFramework.Http.Output.DTO;

namespace MobileFramework.Http
{
    /// <summary>
    /// Wraps the result of a service call together with its HTTP status and any error details.
    /// </summary>
    public class HttpEngineResponse<TResponse>
    {
        /// <summary>
        /// Gets internal instance of object that 
        /// contains result by service endpoint. Content
        /// is dependent from service response
        /// </summary>
        public TResponse ResponseData { get; internal set; }

        /// <summary>
        /// Gets status code from HTTP client
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// Set only by the error constructor; the other constructors leave it zero.
        /// </summary>
        public int Status { get; private set; }

        public string Code { get; internal set; }

        /// <summary>
        /// Gets any provided details by
        /// status code.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets if response of service is valid.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets if response of service is unauthorized.
        /// </summary>
        public bool IsUnauthorized { get; private set; }

        /// <summary>
        /// Strong type instance containing any
        /// information about errors contained only
        /// if service result produce any errors.
        /// </summary>
        public int ErrorType { get; private set; }
        public object[] StackTrace { get; private set; }

        public bool Redirected
        {
            get;
            set;
        }

        /// <summary>
        /// A missing reason makes Message the name of the status code, for example "NotFound".
        /// </summary>
        public HttpEngineResponse(HttpStatusCode statusCode, bool valid = true) : this(statusCode, valid, "")
        {
        }

        /// <summary>
        /// Giving a reason always marks the response as not valid.
        /// </summary>
        public HttpEngineResponse(HttpStatusCode statusCode, string reason) : this(statusCode, false, reason)
        {
        }

        public HttpEngineResponse(HttpStatusCode statusCode, bool valid, string reason)
        {
            StatusCode = statusCode;
            IsValid = valid;
            // Unauthorized is derived from the status code alone, independent of the valid flag.
            IsUnauthorized = statusCode == HttpStatusCode.Unauthorized;
            Message = String.IsNullOrEmpty(reason) ? statusCode.ToString() : reason;
        }

        /// <summary>
        /// Builds a failed response from the service's error body; an empty code or message falls
        /// back to the status name.
        /// </summary>
        internal HttpEngineResponse(HttpStatusCode statusCode, ErrorOutputDTO outputError)
        {
            StatusCode = statusCode;
            Status = (int)statusCode;
            IsValid = false;
            IsUnauthorized = statusCode == HttpStatusCode.Unauthorized;
            Code = (string.IsNullOrEmpty(outputError.Code) ? statusCode.ToString() : outputError.Code);
            Message = (string.IsNullOrEmpty(outputError.Message) ? statusCode.ToString() : outputError.Message);
            ErrorType = outputError.Type;
            StackTrace = outputError.StackTrace;
        }
    }
}
