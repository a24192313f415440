/*
 * Holds six subdivision limits: chord height, angle in degrees, 3D aspect ratio, maximum and
 * minimum 3D side length, and a UV side length ratio.
 */
namespace Teltazo.SolidsSharp.Performance {
	public class IwSubdivisionTolerances {
		private double m_dChordHeightTolerance;
		private double m_dAngleToleranceDegrees;
		private double m_dAspectRatio3D;
		private double m_dMaxSideLength3D;
		private double m_dMinSideLength3D;
		private double m_dMinSideLengthRatioUV;

		/// <summary>
		/// The constructor is private, so instances can only be made inside this class; it stores
		/// each argument unchanged.
		/// </summary>
		private IwSubdivisionTolerances(double dChordHeightTolerance, double dAngleToleranceDegrees,
						double dAspectRatio3D, double dMaxSideLength3D, double dMinSideLength3D,
						double dMinSideLengthRatioUV) {
			m_dChordHeightTolerance = dChordHeightTolerance;
			m_dAngleToleranceDegrees = dAngleToleranceDegrees;
			m_dAspectRatio3D = dAspectRatio3D;
			m_dMaxSideLength3D = dMaxSideLength3D;
			m_dMinSideLength3D = dMinSideLength3D;
			m_dMinSideLengthRatioUV = dMinSideLengthRatioUV;
		}
	}
}
