using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.Creation
{
	public static partial class CurveCreation
	{
		/// <summary>
		/// A straight line segment from start to end, parameterized from 0 at start to 1 at end.
		/// </summary>
		public static IwLine CreateLineSegment(in IwVector3d start, in IwVector3d end, byte dimension = 3)
		{
			var vector = end - start;
			var length = vector.Length();
			return new IwLine(start, vector / length, new IwExtent1d(0.0, 1.0), length, dimension);
		}
	}
}
