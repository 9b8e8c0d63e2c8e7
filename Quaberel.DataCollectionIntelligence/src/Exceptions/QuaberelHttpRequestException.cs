/*
 * A plain exception type deriving directly from Exception, whose three constructors pass any
 * message and inner exception unchanged to the base class.
 */
using System;

namespace Quaberel.DataCollectionIntelligence.Exceptions
{
    public class QuaberelHttpRequestException : Exception
    {
        public QuaberelHttpRequestException() : base() { }
        public QuaberelHttpRequestException(string message) : base(message) { }
        public QuaberelHttpRequestException(string message, Exception inner) : base(message, inner) { }
    }
}
