/*
 * Defines an HTTP error hierarchy: a base exception, a subclass that adds a numeric status code,
 * and a conflict exception that fixes that code to 409.
 */
using System;

namespace HTTP
{
    public class HttpException : Exception
    {
        public HttpException(string message, Exception innerException = null) :
            base(message, innerException){

        }
    }

    public class HttpStatusException : HttpException
    {
        /// <summary>
        /// Set only by the constructor, with no range check, so any integer is accepted.
        /// </summary>
        public int StatusCode;

        public HttpStatusException(int code,string message, Exception innerException = null) :
            base(message, innerException){
            StatusCode = code;
        }
    }

    public class HttpConflictException : HttpStatusException
    {
        /// <summary>
        /// No inner exception is passed on, so InnerException stays null.
        /// </summary>
        public HttpConflictException(string message) :
            base(409,message){

        }
    }
}
