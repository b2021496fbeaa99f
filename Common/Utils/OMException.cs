/*
 * An exception that carries only a message and derives from BussException.
 */
using Common;

namespace Utils
{
    public class OMException : BussException
    {
        public OMException(string message)
            : base(message)
        {
        }
    }
}
