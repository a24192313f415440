/*
 * Groups two boolean settings into one value-type struct; both default to false.
 */
namespace OblaVio.LocalOperations
{
	public struct FaceOffsetOptions
	{
		public bool AllowOpenEdges { get; set; }
		public bool LocalOpAttrsWereExternallyAttached { get; set; }
	}
}
