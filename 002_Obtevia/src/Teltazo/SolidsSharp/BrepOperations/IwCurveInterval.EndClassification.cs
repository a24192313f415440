using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
public partial class IwCurveInterval
{
	/// <summary>
	/// The two classes an interval end or middle takes in a curve-on-face classification: on the
	/// face (Inlciudes) or off it, left unclassified (Excludes).
	/// </summary>
	public static class EndClassificationEnum
	{
		public const IwPointClassType Inlciudes = IwPointClassType.Face;
		public const IwPointClassType Excludes = IwPointClassType.Unknown;
	}
}
}
