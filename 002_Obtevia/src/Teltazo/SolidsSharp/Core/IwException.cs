/*
 * Declares an exception type based on ApplicationException that passes any message and inner
 * exception to its base.
 */
namespace Teltazo.SolidsSharp.Core
{
	public class IwException : System.ApplicationException
	{
		public IwException()
		{
		}

		public IwException(string message) : base(message)
		{
		}

		public IwException(string message, System.Exception inner) : base(message, inner)
		{
		}
	}
}
