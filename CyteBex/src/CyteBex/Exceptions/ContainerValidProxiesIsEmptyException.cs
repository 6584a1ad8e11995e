/*
 * Exception type that only passes a caller-supplied message to the base Exception.
 */
using System;

namespace CyteBex.Exceptions
{
    public class ContainerValidProxiesIsEmptyException : Exception
    {
        public ContainerValidProxiesIsEmptyException( string message ) : base(message)
        {
        }
    }
}
