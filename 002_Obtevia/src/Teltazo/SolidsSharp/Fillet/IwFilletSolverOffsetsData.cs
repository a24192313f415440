using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet;
////////////////////////////////////////////////////////////
/// <summary>
/// Provides data specific to offsets used in solved fillets.
/// </summary>
public class IwFilletSolverOffsetsData
{
	///<summary>Constructor</summary>
	public IwFilletSolverOffsetsData()
	{
		// Both surfaces start unset and both orientations start at 1.0.
		for (int i = 0; i < 2; i++)
		{
			m_pSurfaces[i] = null;
			m_dOrientations[i] = 1.0;
		}
	}
	/// the pair of offset surfaces used in solving a fillet
	public IwOffsetSurface?[] m_pSurfaces = new IwOffsetSurface?[2];

	/// the pair of offset surface orientations
	public double[] m_dOrientations = new double[2];
}
