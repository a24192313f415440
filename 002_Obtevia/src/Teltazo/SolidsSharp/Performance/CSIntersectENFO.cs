using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

// This file contains the following class definitions for IwCSIntersectENFO:
// 		CSIntersectENFO,	Curve surface intersection.


namespace Teltazo.SolidsSharp.Performance
{
//////////////////////////////////// IwCSIntersectENFO

/** @ingroup iwgeomsolvers
    @brief Calculate the distance and intersection (distance == 0) between a point 
		on a curve and a point on a surface.  \n
		The floating function is double( IwVector3d[] ). (Two parameters, which
		work for points on the curve and surface.)  \n
		The gradient is IwBoolean( IwVector3d[], double[] ).  It calculates the derivatives
		in both u and v, and the product, to feed Newton's method.
*/
public partial class IwCSIntersectENFO : IwEvalNFunctionsObject
{
	/*!   The curve.*/
	IwCurve		m_crCurve;
	/*!   The surface.*/
	IwSurface	m_crSurface;
	/*!   The squared tolerance limit.*/
	double		m_dSquaredTolerance;
	/*!   Number of calculations.*/
	int			m_lCount;
	/*!   Summary of previous calculations.*/
	double		m_dLastSum;
	/*!   Set to true if the function is intended for a minimization
		as opposed to an intersection.*/
	bool		m_bDoMinimize;

	/*!  S4 IwCSIntersectENFO constructor.
             \param  crCurve            (I) Curve.
             \param  crSurface          (I) Surface.
             \param  dSquaredTolerance  (I) Squared tolerance.*/
    public IwCSIntersectENFO( IwCurve crCurve, IwSurface crSurface, double dSquaredTolerance )
	{	m_crCurve				= crCurve;
		m_crSurface				= crSurface;
		// The tolerance is given squared, for example 1e-10 for a distance of 1e-5.
		m_dSquaredTolerance		= dSquaredTolerance;
		m_lCount				= 0;
		// The count, the last sum and the minimize flag always start cleared, and the constructor
		// has no parameter to set the flag.
		m_dLastSum				= 0;
		m_bDoMinimize			= false;
	}
}	



/////////////////////////////// IwFindPSDirectedDistanceENFO

/**	@ingroup iwgeomsolvers
	@brief	Finds points on a surface a specified distance away from a point and a specified direction.  \n
	Equation is: || ( p - s ) x n ||^2 + ( ( p - s ) * n' - D )^2, where
		p is the given point, s is the surface point, n is the plane normal,
		n' is the normalized vector p - s, and D is the target distance.
*/
public partial class IwFindPSDirectedDistanceENFO : IwEvalNFunctionsObject
{
	/*!   The point.*/
	IwVector3d m_crPoint;
	/*!   The surface.*/
	IwSurface m_crSurface;
	/*!   The squared tolerance limit.*/
	double m_dSquaredTolerance;
	/*!   Distance to target.*/
	double m_dTargetDistance;
	/*!   Plane 's normal.*/
	IwVector3d m_sPlaneNormal;
	/*!   Direction of goal.*/
	IwVector3d m_sDirection;

	/*!   IwFindPSDirectedDistanceENFO constructor    */
	public IwFindPSDirectedDistanceENFO()
	{	
	}
}



/////////////////////////////// IwFindPSNormalENFO

/**	@ingroup iwgeomsolvers
	@brief	Finds normals to the surface to a given point.
				The objective function (floating) is the normal vector dotted 
					in itself and with the plane normal crossed with itself.  \n
				Gradient is square of the cross product and the derivatives of
					two dot products--one of which is constant.
*/
public partial class IwFindPSNormalENFO : IwEvalNFunctionsObject
{
	/*!   The point.*/
	IwVector3d m_crPoint;
	/*!   The surface.*/
	IwSurface m_crSurface;
	/*!   The squared tolerance limit.*/
	double m_dSquaredTolerance;
	/*!   The solver operation.*/
	IwSolverOperationType m_eSolverOperation;

	/*!   IwFindPSNormalENFO constructor    */
	public IwFindPSNormalENFO()
	{	
	}

	/*!   Initializes the IwFindPSNormalENFO object
		@param crPoint (I) Point on the surface.
		@param crSurface (I) Surface.
		@param dSquaredTolerance (I) Squared tolerance.
		@param eSolverOperation (I) Solver operation.
		@return void.   */
    public void Init( IwVector3d crPoint, IwSurface crSurface, double dSquaredTolerance, IwSolverOperationType eSolverOperation )
	{	
		// Init is the only way shown to set the fields after the empty constructor, so one
		// instance can be reused by calling Init again.
		m_crPoint							= crPoint;
		m_crSurface							= crSurface;
		// The tolerance is given squared, for example 1e-8 for a distance of 1e-4.
		m_dSquaredTolerance					= dSquaredTolerance;
		m_eSolverOperation					= eSolverOperation;
	}
}

}
