using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

// This file contains the following class definitions for IwSSINormalizeENFO:
// 		SSINormalizeENFO,	Normalize momentum for surface-surface intersection and minimum-distance.


namespace Teltazo.SolidsSharp.Performance
{
////////////////////////////////// IwSSINormalizeENFO

/** @ingroup iwgeomsolvers
    @brief Normalize the directional derivative across surface pairs. \n
		This function normalizes directional derivative across surface
		pairs, with a planar offset.  This supports both IwSSIntersectENFO
		and IwSSPIntersectENFO usages.

		The normalize momentum operation refers to the process of normalizing
		the directional vector, and validating the state of the options vector
		to meet the operation requested.
*/
public partial class IwSSINormalizeENFO : IwEvalNFunctionsObject
{
	/*!   The surface 1.*/
	IwSurface		m_crSurface;

	/*!   The surface 2.*/
	IwSurface		m_crOtherSurface;
	
	/*!   The squared tolerance limit.*/
	double			m_dSquaredTolerance;

	/*!   The plane normal vector.*/
	IwVector3d		m_vPlaneNormal;

	/*!   The plane D coefficient.*/
	double			m_dPlaneD;

	/*!   S4 IwSSINormalizeENFO constructor.
    @param  crSurface          (I) First surface.
    @param  crOtherSurface     (I) Second surface.
    @param  dSquaredTolerance  (I) Squared tolerance.
    @param  crPlaneNormal      (I) Normal of plane.
    @param  dPlaneD            (I) Distance to plane.*/
    public IwSSINormalizeENFO( IwSurface crSurface, IwSurface crOtherSurface, double dSquaredTolerance, IwVector3d crPlaneNormal, double dPlaneD )
	{	m_crSurface					= crSurface;
		m_crOtherSurface			= crOtherSurface;
		m_dSquaredTolerance			= dSquaredTolerance;
		// The plane is kept as a normal and a D coefficient rather than as an origin point.
		m_vPlaneNormal				= crPlaneNormal;
        // D is passed as given and is not rescaled here, so it has to be in the same units as the
        // normal it goes with.
        m_dPlaneD                   = dPlaneD;        
	}
}

}
