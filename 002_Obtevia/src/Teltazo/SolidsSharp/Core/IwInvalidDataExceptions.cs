/*
 * Two IwException types, one for invalid input data and one for failed computations, each with an
 * optional message.
 */
namespace Teltazo.SolidsSharp.Core
{
    public class IwInvalidDataException : IwException
    {
        public IwInvalidDataException()
        {
        }
        public IwInvalidDataException(string message) : base(message)
        {
        }
    }

    public class IwComputationFailure : IwException
    {
        public IwComputationFailure()
        {
        }
        public IwComputationFailure(string message) : base(message)
        {
        }
    }
}
