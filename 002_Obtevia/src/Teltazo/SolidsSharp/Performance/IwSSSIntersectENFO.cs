using System;
using Teltazo.SolidsSharp.Surface;

// This file contains the following class definitions for NormalizeFunctionObjects:
//		-IwSSSIntersectENFO		Intersect three surfaces.

namespace Teltazo.SolidsSharp.Performance
{
/////////////////////////////////// IwSSSIntersectENFO

/** @ingroup iwgeomsolvers
    @brief Intersect 3 surface objects.  Adapted to work with the IwNewtonHyperplaneSolver.  
		Single equation defined by ||v||^2, v = r1.equation - r2.equation.  Hyperplane
		intersection routine normalizes the result, so this function does a simple
		three-or-more-surface intersect.
*/
public partial class IwSSSIntersectENFO : IwEvalNFunctionsObject
{
	/*!   Surface 1 in the intersection.*/
	IwSurface	m_crSurface1;
	/*!   Surface 2 in the intersection.*/
	IwSurface	m_crSurface2;
	/*!   Surface 3 in the intersection.*/
	IwSurface	m_crSurface3;

	/*!   The squared tolerance limit.*/
	double		m_dSquaredTolerance;
	/*!   Number of calculations.*/
	int			m_lCount;

	/*!   S4 SSSIntersectFunction constructor.
    @param  crSurface1          (I) First surface.
    @param  crSurface2          (I) Second surface.
    @param  crSurface3          (I) Third surface.
    @param  dSquaredTolerance   (I) Squared tolerance.*/
    public IwSSSIntersectENFO( IwSurface crSurface1, IwSurface	crSurface2, IwSurface crSurface3, double dSquaredTolerance )
	{	m_crSurface1			= crSurface1;
		m_crSurface2			= crSurface2;
		m_crSurface3			= crSurface3;
		// The tolerance is stored already squared, so it is compared with squared distances
		// without a square root.
		m_dSquaredTolerance		= dSquaredTolerance;
		// The evaluation count starts at zero for each new object.
		m_lCount				= 0;
	}
}	

}
