using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

// This file contains the following class definitions for EvalNFunctionObjects:
//		IwSSPIntersectENFO	Determines closest coedge on surface .


namespace Teltazo.SolidsSharp.Performance
{
///////////////////////// IwSSPIntersectENFO ///////////////////////////

/** @ingroup iwgeomsolvers
	@brief Surface plane ion minimum-distance operation.  Evaluates surface minimum distance, plus a difference squared with the dot of a plane normal.                                 
*/
public partial class IwSSPIntersectENFO : IwEvalNFunctionsObject
{
	/*!   The surface 1.*/
	IwSurface		m_crSurface;

	/*!   The surface 2.*/
	IwSurface		m_crOtherSurface;
	
	/*!   Steapest descent True if solving based on steapest descent.*/
	bool		m_bSteapestDescent;

	/*!   A point on the plane.*/
	IwVector3d		m_planeOrigin;

	/*!   The plane normal vector.*/
	IwVector3d		m_planeNormal;

	/*!   The squared tolerance limit.*/
	double			m_dSquaredTolerance;

	/*!    S4 IwSSPIntersectENFO constructor.
             \param  crSurface          (I) First surface.
             \param  crOtherSurface     (I) Second surface.
             \param  bSteapestDescent   (I) Steapest descent true if solving based on steapest descent.
             \param  planeOrigin        (I) Origin of plane.
             \param  planeNormal        (I) Normal of plane.
             \param  dSquaredTolerance  (I) Squared tolerance.*/
    public IwSSPIntersectENFO( IwSurface crSurface, IwSurface crOtherSurface, bool bSteapestDescent, IwVector3d planeOrigin, IwVector3d planeNormal, double dSquaredTolerance )
	{	m_crSurface					= crSurface;
		m_crOtherSurface			= crOtherSurface;
		// Here the plane is given as an origin point and a normal, unlike IwSSINormalizeENFO,
		// which takes a normal and D.
		m_planeOrigin				= planeOrigin;
		m_planeNormal				= planeNormal;
		// The tolerance is given squared, for example 1e-6 for a distance of 1e-3.
		m_dSquaredTolerance			= dSquaredTolerance;
		m_bSteapestDescent			= bSteapestDescent;
	}
}

}
