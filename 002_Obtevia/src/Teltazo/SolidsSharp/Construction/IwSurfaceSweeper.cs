/*
 * Builds a B-spline surface by carrying profile curves along one or more rail curves. The static
 * helpers each fill in a fixed set of options, pass the rails and profiles to a set-up method, and
 * then call CreateRailSweep. SetUpSweepCurves copies the inputs and finds where each profile meets
 * the rails. It sorts the profiles along the left rail, aligns the rails with each other, and
 * stores the results in m_vSweepProfiles, m_vSweepRails and m_vParameters. CreateRailSweep reads
 * that shared state, so set-up must run first. It then sweeps each profile, blends neighbouring
 * sweeps into isocurves and skins them into a surface, halving the parameter spacing in the
 * adaptive modes until new isocurves lie on the previous surface.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Construction
{
	public partial class IwSurfaceSweeper : IwAdvancedSurfacing
	{
		/// <summary>
		/// Changed only through SetRotationAxis; the set-up methods here take their rotation axis
		/// as a parameter rather than reading this field.
		/// </summary>
		public IwVector3d m_vRotationAxis;
		/// <summary>
		/// Assigned by SetUpSweepCurves and then reassigned from m_vSweepRails at the start of
		/// every CreateRailSweep pass, where the right rail becomes the last entry of that list, or
		/// null when the list holds one rail.
		/// </summary>
		public IwSweepRail m_pLeftRail;
		public IwSweepRail m_pRightRail;
		///Middle rail is used to specify rotation for an IW_RT_TWO_RAIL_TWIST
		public IwSweepRail m_pMidRail;
		/// <summary>
		/// Starts equal to the 3D tolerance and is the tolerance CreateRailSweep gives
		/// ApproximateCurveG2 for rails whose usage is 2.
		/// </summary>
		public double m_dRailAccuracy;
		public bool m_bUniformScaling;
		public bool m_bRotationalSweep;
		/// <summary>
		/// When true, SetUpSweepCurves extends the rail parameters to the rail ends, and
		/// CreateRailSweep also sweeps the first profile backward instead of leaving nulls before
		/// it.
		/// </summary>
		public bool m_bSweepToEndsOfRails;
		public int m_lReApproxDerivPreservation;
		/// <summary>
		/// Values above 3 make SetUpSweepCurves rebuild each non-degenerate profile with this many
		/// control points; 0, the default, keeps copies of the inputs.
		/// </summary>
		public int m_lProfileReApproxCtrlPoints;
		/// <summary>
		/// Profiles in left-rail order, each holding its rail parameter, its neighbours' parameters
		/// and its biases; SetUpSweepCurves and CreateProfiles append to it without clearing it.
		/// </summary>
		public List<IwSweepProfile> m_vSweepProfiles = new List<IwSweepProfile>();
		/// <summary>
		/// Left-rail parameters of the sorted profiles, including any added rail ends;
		/// SetUpInitialParameters expands these into the parameters at which isocurves are built.
		/// </summary>
		public List<double> m_vParameters = new List<double>();
		public bool m_bMakeRailsArcLength = true;
		public List<IwSquashPlane> m_vSquashPlanes = new List<IwSquashPlane>();
		/// <summary>
		/// Index 0 is the left rail; when there is a right rail, SetUpSweepCurves stores it at
		/// index 1, followed by any further rails.
		/// </summary>
		public List<IwSweepRail> m_vSweepRails = new List<IwSweepRail>();	
		/// <summary>
		/// When set, CreateRailSweep returns the first surface it skins and does no adaptive
		/// refinement.
		/// </summary>
		public bool m_DoOneIteration;
		/// <summary>
		/// Forwards the four tolerances to the base class, and sets the rail accuracy to the 3D
		/// tolerance and derivative preservation to 1. Profile reconstruction starts switched off.
		/// </summary>
		public IwSurfaceSweeper(double d3DTolerance, double dG1AngleToleranceDeg, double dG2RadialTolerance, double dG3VectorTolerance) : base(d3DTolerance, dG1AngleToleranceDeg, dG2RadialTolerance, dG3VectorTolerance)
		{
			m_pLeftRail = null;
			m_pRightRail = null;
			m_vRotationAxis = new IwVector3d(0, 0, 0);
			m_dRailAccuracy = d3DTolerance;
			m_bUniformScaling = false;
			m_pMidRail = null;
			m_bRotationalSweep = false;
			m_bSweepToEndsOfRails = false;
			m_lReApproxDerivPreservation = 1;
			m_lProfileReApproxCtrlPoints = 0;
		}
		/// <summary>
		/// Each call adds another squash plane; planes added earlier are kept.
		/// </summary>
		public void AddSquashPlane(IwAxis2Placement crSquashPlane, double dOffset, double dRadius, int lSquashType)
		{
			IwSquashPlane pSquashPlane = new IwSquashPlane(crSquashPlane, dOffset, dRadius, lSquashType);
			m_vSquashPlanes.Add(pSquashPlane);
		}


		/// <summary>
		/// Two-rail sweep whose sweepTolerance is used as an absolute 3D tolerance. Both rail
		/// rotation types stay 0, because useRightRailRotationType is fixed at 1. Returns whatever
		/// CreateRailSweep produces, which can be null.
		/// </summary>
		public static IwSurface  CreateBasicTwoRailSweepWith3DTol(List<IwBSplineCurve> profiles,IwBSplineCurve rail1,IwBSplineCurve rail2,double sweepTolerance,int profileReconPoints,int railSyncronizationDivisions)
		{	
			double sweepTolerance2 = sweepTolerance;
			double blendDegree = 1;
			bool uniformScaling = true;
			bool rotationalSweep = false;
			int leftRailRotationType = 0;
			int rightRailRotationType = 0;
			IwVector3d z3Vec = new IwVector3d(0, 0, 1);
			IwSurfaceSweeper sweeper = new IwSurfaceSweeper(sweepTolerance2, blendDegree, 0, 0);
			int leftRailRotationType1 = 0; 
			int syncronizeDivisions = railSyncronizationDivisions;
			bool sweepToFace = false;

			int useRightRailRotationType = 1;

			int profileReApproxCtrlPoints = profileReconPoints;

			// With more than two profiles the caller's reconstruction count is replaced by twice
			// the first profile's control points, capped at 100: 7 points gives 14, 60 points
			// gives 100.
			if (profiles.Count > 2)
			{
				profileReApproxCtrlPoints = 2 * profiles[0].NumberControlPoints;
				if (profileReApproxCtrlPoints > 100)
					profileReApproxCtrlPoints = 100;
			}
			sweeper.SetRotationalSweep(rotationalSweep);
			sweeper.SetBlendDegree(leftRailRotationType1 + 1);
			sweeper.SetNumberRailSteps(4);
			sweeper.SetUniformScaling(uniformScaling);
			sweeper.SetSweepToEndsOfRails(sweepToFace);
			// Adaptive refinement is the default; more than five profiles switch to NumberCurves,
			// which builds the surface in one pass over evenly split spans.
			sweeper.SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);
			if (profiles.Count > 5)
			{
				sweeper.SetSurfaceInterpolation(IwSurfaceInterpolationType.NumberCurves);
			}
			sweeper.SetReApproxDerivPerservation(1);

			sweeper.SetProfileReApproxCtrlPoints(profileReApproxCtrlPoints);
			IwBSplineCurve leftRailCurve = rail1;
			IwBSplineCurve rightRailCurve = rail2;
			sweeper.SetSyncronizeDivisions(syncronizeDivisions);
			if (useRightRailRotationType == 0)
			{
				leftRailRotationType = 1;
				rightRailRotationType = 1;
			}
			List<IwBSplineCurve> rCurves = new List<IwBSplineCurve>();
			List<double> cpBackwardBias = new List<double>();
			List<double> cpForwardBias = new List<double>();
			foreach (IwBSplineCurve c in profiles)
			{
				rCurves.Add(c);
				cpBackwardBias.Add(1);
				cpForwardBias.Add(1);
			}
			// Every profile gets backward and forward biases of 1, and no derivative surfaces are
			// given for either rail.
			sweeper.SetUpTwoRailSweep(leftRailCurve, rightRailCurve, leftRailRotationType, rightRailRotationType, z3Vec, rCurves, cpBackwardBias, cpForwardBias, null, null);
			// Set-up may leave morph settings on the rails, so they are reset here. RailUsage 0
			// means CreateRailSweep neither approximates nor reparameterizes the rail curves.
			sweeper.LeftRail.MorphType = 0;
			sweeper.LeftRail.NumMorphControlPoints = 0;
			sweeper.LeftRail.MorphFallOff = false;
			sweeper.LeftRail.MorphStrength = 0;
			sweeper.LeftRail.RailUsage = 0;
			// RightRail is null when rail2 was null and no rotational sweep created a point rail.
			if (sweeper.RightRail != null)
			{
				sweeper.RightRail.MorphType = 0;
				sweeper.RightRail.NumMorphControlPoints = 0;
				sweeper.RightRail.MorphFallOff = false;
				sweeper.RightRail.MorphStrength = 0;
				sweeper.RightRail.RailUsage = 0;
			}
			sweeper.CreateRailSweep(out IwBSplineSurface sweptSurface,false);

			
			
			return sweptSurface;
		}


		/// <summary>
		/// Same sweep as CreateBasicTwoRailSweepWith3DTol, except that the tolerance is a
		/// percentage of the model size and both rails get rotation type 1. Returns null when no
		/// bounding box can be formed.
		/// </summary>
		public static IwSurface CreateBasicTwoRailSweep(List<IwBSplineCurve> profiles, IwBSplineCurve rail1, IwBSplineCurve rail2, double sweepTolerancePercentage, int profileReconPoints, int railSyncronizationDivisions)
		{
			IwExtent3dBuilder boundingBoxBuilder = default(IwExtent3dBuilder);
			IwExtent3d? extent = rail1.CalculateBoundingBox(false);
			boundingBoxBuilder.AddExtent(extent);

			extent = rail2.CalculateBoundingBox(false);
			boundingBoxBuilder.AddExtent(extent);

			extent = profiles[0].CalculateBoundingBox(false);
			boundingBoxBuilder.AddExtent(extent);

			// The box covers both rails and only the first profile; later profiles do not widen
			// it.
			extent = boundingBoxBuilder.ToExtent(0);
			if (!extent.HasValue)
			{
				return null;
			}
			IwExtent3d modelBoundingBox = extent.Value;

			// For example, a box diagonal of 200 with sweepTolerancePercentage 0.5 gives a
			// tolerance of 200 * 0.5 / 100 = 1.0.
			double sweepTolerance2 = modelBoundingBox.DiagonalVector.Length() * sweepTolerancePercentage / 100.0;

			double blendDegree = 1;

			bool uniformScaling = true;
			bool rotationalSweep = false;

			int leftRailRotationType = 0;
			int rightRailRotationType = 0;

			IwVector3d z3Vec = new IwVector3d(0, 0, 1);

			IwSurfaceSweeper sweeper = new IwSurfaceSweeper(sweepTolerance2, blendDegree, 0.0, 0.0);
			int leftRailRotationType1 = 0;

			int syncronizeDivisions = railSyncronizationDivisions;
			bool sweepToFace = false;

			int useRightRailRotationType = 0;

			int profileReApproxCtrlPoints = profileReconPoints;

			if (profiles.Count > 2)
			{
				profileReApproxCtrlPoints = 2 * profiles[0].NumberControlPoints;
				if (profileReApproxCtrlPoints > 100)
					profileReApproxCtrlPoints = 100;
			}

			sweeper.SetRotationalSweep(rotationalSweep);
			sweeper.SetBlendDegree(leftRailRotationType1 + 1);
			sweeper.SetNumberRailSteps(4);
			sweeper.SetUniformScaling(uniformScaling);
			sweeper.SetSweepToEndsOfRails(sweepToFace);

			sweeper.SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);

			if (profiles.Count > 5)
			{
				sweeper.SetSurfaceInterpolation(IwSurfaceInterpolationType.NumberCurves);
			}

			sweeper.SetReApproxDerivPerservation(1);

			sweeper.SetProfileReApproxCtrlPoints(profileReApproxCtrlPoints);
			IwBSplineCurve leftRailCurve = rail1;
			IwBSplineCurve rightRailCurve = rail2;
			sweeper.SetSyncronizeDivisions(syncronizeDivisions);

			// useRightRailRotationType is 0 here, so both rails get rotation type 1.
			if (useRightRailRotationType == 0)
			{
				leftRailRotationType = 1;
				rightRailRotationType = 1;
			}
			List<IwBSplineCurve> rCurves = new List<IwBSplineCurve>();
			List<double> cpBackwardBias = new List<double>();
			List<double> cpForwardBias = new List<double>();
			foreach (IwBSplineCurve c in profiles)
			{
				rCurves.Add(c);
				cpBackwardBias.Add(1);
				cpForwardBias.Add(1);
			}
			sweeper.SetUpTwoRailSweep(leftRailCurve, rightRailCurve, leftRailRotationType, rightRailRotationType, z3Vec, rCurves, cpBackwardBias, cpForwardBias, null, null);
			sweeper.LeftRail.MorphType = 0;
			sweeper.LeftRail.NumMorphControlPoints = 0;
			sweeper.LeftRail.MorphFallOff = false;
			sweeper.LeftRail.MorphStrength = 0;
			sweeper.LeftRail.RailUsage = 0;
			if (sweeper.RightRail!=null)
			{
				sweeper.RightRail.MorphType = 0;
				sweeper.RightRail.NumMorphControlPoints = 0;
				sweeper.RightRail.MorphFallOff = false;
				sweeper.RightRail.MorphStrength = 0;
				sweeper.RightRail.RailUsage = 0;
			}
			sweeper.CreateRailSweep(out IwBSplineSurface sweptSurface,false);
			
			return sweptSurface;
		}


		/// <summary>
		/// Sweep along any number of rails using IwNRailSweeper. The tolerance is a percentage of
		/// the box around the first rail and the first profile. Returns null if either box is
		/// missing.
		/// </summary>
		public static IwSurface CreateBasicNRailSweep(List<IwBSplineCurve> profiles, List<IwBSplineCurve> rails, double sweepTolerancePercentage)
		{
			IwExtent3d? extent = rails[0].CalculateBoundingBox(false);

			IwExtent3d? profileExtent = profiles[0].CalculateBoundingBox(false);

			if (!extent.HasValue || !profileExtent.HasValue)
			{
				return null;
			}

			IwExtent3d railBox = extent.Value;
			IwExtent3d profileBox = profileExtent.Value;
			IwExtent3d modelBoundingBox = railBox.Union(profileBox);

			double sweepTolerance2 = modelBoundingBox.DiagonalVector.Length() * sweepTolerancePercentage / 100.0;

			double blendDegree = 1;

			bool uniformScaling = true;
			bool rotationalSweep = false;

			IwVector3d z3Vec = new IwVector3d(0, 0, 1);

			IwNRailSweeper sweeper = new IwNRailSweeper(sweepTolerance2, blendDegree);
			int leftRailRotationType1 = 0;

			int syncronizeDivisions = 0;
			bool sweepToFace = false;


			int profileReApproxCtrlPoints = 0;
			// Unlike the two-rail helpers, the doubled control-point count is not capped at 100.
			if (profiles.Count > 2)
				profileReApproxCtrlPoints = 2 * profiles[0].NumberControlPoints;
			sweeper.SetRotationalSweep(rotationalSweep);
			sweeper.SetBlendDegree(leftRailRotationType1 + 1);
			sweeper.SetNumberRailSteps(0);
			sweeper.SetUniformScaling(uniformScaling);
			sweeper.SetSweepToEndsOfRails(sweepToFace);
			sweeper.SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);
			sweeper.SetReApproxDerivPerservation(0);
			sweeper.SetProfileReApproxCtrlPoints(profileReApproxCtrlPoints);
			sweeper.SetSyncronizeDivisions(syncronizeDivisions);
			List<IwBSplineCurve> rCurves = new List<IwBSplineCurve>();
			List<double> cpBackwardBias = new List<double>();
			List<double> cpForwardBias = new List<double>();
			foreach (IwBSplineCurve c in profiles)
			{
				rCurves.Add(c);
				cpBackwardBias.Add(1);
				cpForwardBias.Add(1);
			}

			List<int> rRailRotationTypes = new List<int>();
			List<int> rRailMorphTypes = new List<int>();
			List<bool> rRailMorphFallOffs = new List<bool>();
			List<double> rRailMorphStrengths = new List<double>();
			List<int> rRailMorphControlPoints = new List<int>();
			List<int> rRailUsages = new List<int>();
			List<IwSurface> rRailDerivs = new List<IwSurface>();
			// Each rail gets rotation type 0, no morphing, one morph control point, usage 1 and no
			// derivative surface.
			foreach (IwBSplineCurve rail in rails)
			{
				rRailRotationTypes.Add(0);
				rRailMorphTypes.Add(0);
				rRailMorphFallOffs.Add(false);
				rRailMorphStrengths.Add(0);
				rRailMorphControlPoints.Add(1);
				rRailUsages.Add(1);
				rRailDerivs.Add(null);
			}

			sweeper.SetUpNRailSweepCurves(rails, rRailDerivs, 1, z3Vec, rRailMorphTypes, rRailMorphControlPoints, rRailUsages, rRailMorphStrengths, rRailRotationTypes, rCurves, cpBackwardBias, cpForwardBias, 2, true);
			sweeper.CreateRailSweep(out IwBSplineSurface sweptSurface, false);
			return sweptSurface;
		}

		/// <summary>
		/// Builds one IwSweepRail per curve and appends it to m_vSweepRails. Rail i covers the
		/// profile span from the previous profile parameter to crProfileParameters[i], and from
		/// there to the next parameter or the interval end. crProfileParameters needs at least as
		/// many entries as there are rails.
		/// </summary>
		public void CreateRails(List<IwBSplineCurve> crRailCurves, List<IwSurface> crRailDerivs, IwExtent1d crProfileIvl, List<double> crProfileParameters, int lRailRotationType, IwVector3d crRailRotationAxis, List<int> crMorphTypes, List<int> crMorphControlPoints, List<int> crMorphFallOffs, List<double> crMorphStrengths, List<int> crRailUsages)
		{

			double min = crProfileIvl.Min;

			for (int i = 0; i < crRailCurves.Count; i++)
			{
				IwSweepRail pRail = new IwSweepRail(crRailCurves[i], lRailRotationType, crRailRotationAxis);
				if (crRailDerivs.Count > i && crRailDerivs[i] != null)
				{
					pRail.m_pSurface = crRailDerivs[i];
				}
				// The morph lists are indexed by position modulo the number of rail usages, so
				// crRailUsages must not be empty. Every other non-empty list must have at least as
				// many entries as crRailUsages.
				int index = i % crRailUsages.Count;
				if (crMorphTypes.Count > 0)
				{
					pRail.MorphType = crMorphTypes[index];
				}
				if (crMorphControlPoints.Count > 0)
				{
					pRail.NumMorphControlPoints = crMorphControlPoints[index];
				}
				if (crMorphFallOffs.Count > 0)
				{
					pRail.MorphFallOff = crMorphFallOffs[index] > 0;
				}
				if (crMorphStrengths.Count > 0)
				{
					pRail.MorphStrength = crMorphStrengths[index];
				}
				if (crRailUsages.Count > 0)
				{
					pRail.RailUsage = crRailUsages[index];
				}
				// For an interval [0,1] and parameters [0.2, 0.6], rail 0 gets [0,0.2] and
				// [0.2,0.6], and rail 1 gets [0.2,0.6] and [0.6,1].
				double dMax = crProfileIvl.Max;
				if (i + 1 < crProfileParameters.Count)
				{
					dMax = crProfileParameters[i + 1];
				}
				double profileParameter = crProfileParameters[i];
				pRail.SetProfileIntervals(new IwExtent1d(min, profileParameter, false), new IwExtent1d(profileParameter, dMax, false));
				m_vSweepRails.Add(pRail);
				min = profileParameter;
			}
		}
		/// <summary>
		/// Appends one IwSweepProfile per curve with the previous, own and next rail parameters.
		/// The first profile's previous value is the interval minimum and the last profile's next
		/// value is the interval maximum.
		/// </summary>
		public void CreateProfiles(List<IwBSplineCurve> crProfileCurves, IwExtent1d crRailIvl, List<double> crRailParameters, List<double> cpBackwardBias, List<double> cpForwardBias)
		{
			
			double min = crRailIvl.Min;
			for (int i = 0; i < crProfileCurves.Count; i++)
			{
				IwBSplineCurve pCrv = crProfileCurves[i];
				double railParameter = crRailParameters[i];
				double dMax = crRailIvl.Max;
				if (i + 1 < crRailParameters.Count)
				{
					dMax = crRailParameters[i + 1];
				}
				IwSweepProfile item = new IwSweepProfile(pCrv, min, railParameter, dMax);
				// A null bias list leaves the bias values the profile constructor set; a non-null
				// list needs one entry per curve.
				if (cpBackwardBias != null)
				{
					item.m_dBackwardBias = cpBackwardBias[i];
				}
				if (cpForwardBias != null)
				{
					item.m_dForwardBias = cpForwardBias[i];
				}
				m_vSweepProfiles.Add(item);
				min = railParameter;
			}
		}

		/// <summary>
		/// Works on the curve objects held in the list, raising each to at least lDegreeNeeded and
		/// then adding knots until it has lNumCtrlNeeded control points. Curves already past both
		/// limits are left as they are.
		/// </summary>
		public void FixDegreeKnotsOfCurves(int lDegreeNeeded, int lNumCtrlNeeded, List<IwBSplineCurve> rCurves)
		{
			double largestSpan;
			for (int i = 0; i < rCurves.Count; i++)
			{
				IwBSplineCurve curve = rCurves[i];
				int numberControlPoints = curve.NumberControlPoints;
				if (curve.Degree < lDegreeNeeded)
				{
					curve.DegreeElevate(lDegreeNeeded);
				}
				numberControlPoints = curve.NumberControlPoints;
				// Each single knot insertion adds one control point, so the loop runs once per
				// missing point, each time splitting the current widest knot span.
				while (numberControlPoints < lNumCtrlNeeded)
				{
					largestSpan = 0;
					int index = 0;
					List<double> pKnots = new List<double>();
					curve.GetKnots(pKnots);
					for (int j = 1; j < pKnots.Count; j++)
					{
						double span = pKnots[j] - pKnots[j - 1];
						if (span > largestSpan)
						{
							largestSpan = span;
							index = j;
						}
					}
					// With knots 0,0,0,0,1,3,3,3,3, the widest span is 1..3, so the new knot is 2.
					double newKnot = (pKnots[index - 1] + pKnots[index]) / 2.0;
					curve.InsertOneKnot(newKnot, 1);
					numberControlPoints = curve.NumberControlPoints;
				}
			}
		}

		/// <summary>
		/// Raises the degree and control-point count of all profiles according to the strongest
		/// rail morph type, then gives them a shared knot vector. Does nothing when the morph value
		/// is 0.
		/// </summary>
		public void FixProfileDegreeKnots(int lMaxMorph)
		{
			if (lMaxMorph == 0) return;

			int maxCPS = 0;
			List<IwBSplineCurve> profileCurves = new List<IwBSplineCurve>();
			for (int i = 0; i < m_vSweepProfiles.Count; i++)
			{
				IwBSplineCurve profileCurve = m_vSweepProfiles[i].m_p3DCurve;
				profileCurves.Add(profileCurve);
				int NCTRL = profileCurve.NumberControlPoints;
				if (NCTRL > maxCPS)
					maxCPS = NCTRL;
			}

			// Morph 1 to 3 requires degree 3 with 4 points, 4 to 5 requires degree 5 with 6
			// points, and above 5 requires degree 7 with 8 points. A negative morph keeps degree 3
			// with 2 points.
			int newNCTRL = 2, newDeg = 3;  // these are the new min degrees that we want to have in the profiles

			// Here we want to keep the number of control points low to avoid overwhelming problems speeds 
			// in the surface generation process
			if (lMaxMorph > 0)
			{
				newNCTRL = 4;
			}
			if (lMaxMorph > 3)
			{
				newNCTRL = 6;
				newDeg = 5;
			}
			if (lMaxMorph > 5)
			{
				newNCTRL = 8;
				newDeg = 7;
			}

			FixDegreeKnotsOfCurves(newDeg, newNCTRL, profileCurves);

			IwExtent1d ivl = profileCurves[0].NaturalInterval;
			//  Here we calculate the location of A NEW KNOT INSERTION to use for the knot synchronization
			double newKnot = (Math.Abs(ivl.Min) + Math.Abs(ivl.Max)) * 4 / 100.0;
			IwBSplineCurve.SyncronizeKnotsOfCurves(profileCurves, 1.0e-8, newKnot);
		}

		/// <summary>
		/// Returns the largest morph type among the rails, or 0 when there are no rails or none is
		/// above 0.
		/// </summary>
		public int GetMaxMorph()
		{
			int maxMorph = 0;
			for (int i = 0; i < m_vSweepRails.Count; i++)
			{
				maxMorph = Math.Max(maxMorph, m_vSweepRails[i].m_lMorphType);
			}
			return maxMorph;
		}
		/// <summary>
		/// Replaces the contents of rRails with the current rails, which are the same objects and
		/// not copies.
		/// </summary>
		public void GetRails(List<IwSweepRail> rRails)
		{
			rRails.Clear();
			rRails.AddRange(m_vSweepRails);
		}
		/// <summary>
		/// Turns m_vParameters into the left-rail parameters at which CreateRailSweep builds
		/// isocurves, chosen by m_eSurfaceInterpolation. Needs at least one rail and a filled
		/// m_vParameters. The rbAddaptive assignments only change the local copy of the argument.
		/// </summary>
		public void SetUpInitialParameters(bool rbAddaptive, List<double> rParameters)
		{
			IwCurve curve = m_vSweepRails[0].m_p3DCurve;
			rbAddaptive = false;
			rParameters.Clear();
			switch (m_eSurfaceInterpolation)
			{
				case IwSurfaceInterpolationType.KnotsAddaptive:
				case IwSurfaceInterpolationType.Knots:
					{
						List<double> pKnots = new List<double>();
						curve.GetKnots(pKnots);
						double min = m_vParameters[0];
						List<double> parameters = m_vParameters;
						IwExtent1d parameterRange = new IwExtent1d(min, parameters[parameters.Count - 1], false);
						// Only rail knots between the first and last profile parameters, within
						// 1e-10, are used.
						for (int i = 0; i < pKnots.Count; i++)
						{
							double knot = pKnots[i];
							if (parameterRange.ContainsValue(knot, 1e-10))
							{
								rParameters.Add(knot);
							}
						}
						// Two knots are padded to four at the thirds, so knots 0 and 3 become 0,
						// 1, 2, 3.
						if (rParameters.Count == 2)
						{
							double first = rParameters[0];
							double span = rParameters[1] - first;
							rParameters.Insert(1, first + (span / 3.0));
							rParameters.Insert(2, first + ((span * 2.0) / 3.0));
						}
						// Three knots become four by inserting the midpoint of the first two, so
						// 0, 2, 4 becomes 0, 1, 2, 4.
						if (rParameters.Count == 3)
						{
							rParameters.Insert(1, (rParameters[0] + rParameters[1]) / 2.0);
						}
						if (m_eSurfaceInterpolation == IwSurfaceInterpolationType.KnotsAddaptive)
						{
							rbAddaptive = true;
						}
						return;
					}
				// Each span between profiles is split into thirds; [0,3,6] becomes 0,1,2,3,4,5,6.
				// Later passes of CreateRailSweep refine these further.
				case IwSurfaceInterpolationType.Addaptive:
				case IwSurfaceInterpolationType.UniformAddaptive:
					{
						rbAddaptive = true;
						IwExtent1d railInterval = curve.NaturalInterval;
						rParameters.Add(m_vParameters[0]);
						for (int i = 1; i < m_vParameters.Count; i++)
						{
							double start = m_vParameters[i-1];
							double end = m_vParameters[i];
							double span = end - start;
							rParameters.Add(start + (span / 3.0));
							rParameters.Add(start + ((2.0 * span) / 3.0));
							rParameters.Add(end);
						}
						return;
					}
				case IwSurfaceInterpolationType.NumberCurves:
					// With no step count and more than five profiles, the profile parameters
					// themselves are used.
					if (m_lNumberRailSteps == 0 && m_vParameters.Count > 5)
					{
						rParameters.AddRange(m_vParameters);
						return;
					}
					// A step count that would give fewer than three parameters is raised to 3,
					// which also covers a step count of 0.
					if ((m_vParameters.Count * m_lNumberRailSteps) < 3)
					{
						m_lNumberRailSteps = 3;
					}
					IwExtent1d naturalInterval = curve.NaturalInterval;
					for (int i = 1; i < m_vParameters.Count; i++)
					{
						double start = m_vParameters[i-1];
						double end = m_vParameters[i];
						double span = end - start;
						// Each span is cut into m_lNumberRailSteps equal parts, with shared ends
						// added once; [0,2] with 4 steps gives 0, 0.5, 1, 1.5, 2.
						for (int j = 0; j <= m_lNumberRailSteps; j++)
						{
							double fraction = (1.0 * j) / m_lNumberRailSteps;
							if (j == 0)
							{
								if (i == 1)
								{
									rParameters.Add(start);
								}
							}
							else if (j == m_lNumberRailSteps)
							{
								rParameters.Add(end);
							}
							else
							{
								rParameters.Add(start + (fraction * span));
							}
						}
					}
					break;
			}
		}

		public void SetRotationalSweep(bool bRotationalSweep)
		{
			m_bRotationalSweep = bRotationalSweep;
		}

		public void SetSweepToEndsOfRails(bool bSweepToEndsOfRails)
		{
			m_bSweepToEndsOfRails = bSweepToEndsOfRails;
		}
		public void SetDoOneIteration(bool doOneTimeIteration)
		{
			m_DoOneIteration= doOneTimeIteration;
		}
		public void SetMakeRailsArcLength(bool bFlag)
		{
			m_bMakeRailsArcLength = bFlag;
		}

		/// <summary>
		/// Packs the left rail and optional right rail into lists for SetUpSweepCurves. Without a
		/// right rail, only the left rotation type is passed on.
		/// </summary>
		public void SetUpTwoRailSweep(IwBSplineCurve pLeftRail, IwBSplineCurve pRightRail, int lLeftRailRotationType, int lUseRightRailRotationType, IwVector3d crRailRotationAxis, List<IwBSplineCurve> crProfiles, List<double> cpBackwardBias, List<double> cpForwardBias, IwSurface pLeftRailDeriv, IwSurface pRightRailDeriv)
		{
			List<IwBSplineCurve> crRails = new List<IwBSplineCurve>(0x4);
			crRails.Add(pLeftRail);
			List<int> crRailRotationTypes = new List<int>();
			crRailRotationTypes.Add(lLeftRailRotationType);
			List<IwSurface> crRailDerivSurfs = new List<IwSurface>(0x4);
			if (pRightRail != null)
			{
				crRails.Add(pRightRail);
				crRailRotationTypes.Add(lUseRightRailRotationType);
			}
			// Both derivative surfaces are always added, even when null, so index 1 always belongs
			// to the right rail.
			crRailDerivSurfs.Add(pLeftRailDeriv);
			crRailDerivSurfs.Add(pRightRailDeriv);
			this.SetUpSweepCurves(crRails, crRailRotationTypes, crRailRotationAxis, crRailDerivSurfs, crProfiles, cpBackwardBias, cpForwardBias);
		}


		/// <summary>
		/// Prepares rails and profiles for CreateRailSweep and fills m_vSweepProfiles,
		/// m_vSweepRails and m_vParameters. Each profile is placed at the left-rail point nearest
		/// its start. Closed and periodic curves are opened at the meeting point, and the left and
		/// right rails are reparameterized so that matching profile positions share parameters.
		/// </summary>
		public void SetUpSweepCurves(List<IwBSplineCurve> crRails, List<int> crRailRotationTypes, IwVector3d crRailRotationAxis, List<IwSurface> crRailDerivSurfs, List<IwBSplineCurve> crProfiles, List<double> cpBackwardBias, List<double> cpForwardBias)
		{
			// Empty rail or profile lists are reported through IwAssert, and the later indexing
			// expects at least one of each.
			if (crRails.Count < 1)
			{
				IwAssert.Fails("Please specify at least one rail for IwSurfaceSweeper.SetUpSweepCurves");
			}
			if (crProfiles.Count < 1)
			{
				IwAssert.Fails("Please specify at least one profile for IwSurfaceSweeper.SetUpSweepCurves");
			}
			bool isPeriodRails = false;
			List<IwBSplineCurve> railCurves = new List<IwBSplineCurve>();
			List<IwBSplineCurve> profileCurves = new List<IwBSplineCurve>();
			List<IwSurface> railDerivSurfs = new List<IwSurface>();
			railDerivSurfs.AddRange(crRailDerivSurfs);
			// Rails are copied, so the splits and reparameterizations below do not touch the
			// caller's curves; one periodic rail marks the whole set as periodic.
			for (int i = 0; i < crRails.Count; i++)
			{
				if (crRails[i].IsPeriodic(crRails[i].NaturalInterval))
				{
					isPeriodRails = true;
				}
				IwBSplineCurve railCopy = new IwBSplineCurve(crRails[i]);
				railCurves.Add(railCopy);
			}
			for (int j = 0; j < crProfiles.Count; j++)
			{
				IwBSplineCurve profile = crProfiles[j];
				// Sample density falls as the target count grows: 10 points gives 1000 samples, 50
				// gives 1000 and 200 gives 2000. The fit tolerance is one hundredth of the
				// profile's approximate length.
				if (m_lProfileReApproxCtrlPoints > 3 && !profile.IsDegenerate())
				{
					int numSamplePoints;
					if (m_lProfileReApproxCtrlPoints < 20)
					{
						numSamplePoints = m_lProfileReApproxCtrlPoints * 100;
					}
					else if (m_lProfileReApproxCtrlPoints < 100)
					{
						numSamplePoints = m_lProfileReApproxCtrlPoints * 20;
					}
					else
					{
						numSamplePoints = m_lProfileReApproxCtrlPoints * 10;
					}
					double approxLength = profile.ApproximateLength(10);
					profile.CurveReconstruction(IwCurveReconstructionType.ApproximatePoints, m_lReApproxDerivPreservation, true, numSamplePoints, approxLength / 100.0, 10.0, 0.0, 3, m_lProfileReApproxCtrlPoints, IwCurveParameterizationType.Uniform, out IwBSplineCurve reconstructedCurve);
					profileCurves.Add(reconstructedCurve);
				}
				else
				{
					IwBSplineCurve profileCopy = new IwBSplineCurve(profile);
					profileCurves.Add(profileCopy);
				}
			}

			List<int> rotationTypes = new List<int>(16);
			rotationTypes.AddRange(crRailRotationTypes);
			using (var pyramidSolutions = ObjectPool.CheckoutList(8, out List<IwSolution> pPyramidSolutions))
			{
				using (var jiggleSolutions = ObjectPool.CheckoutList(8, out List<IwSolution> pJiggleSolution))
				{
					List<IwBSplineCurve> sortedProfiles = new List<IwBSplineCurve>();
					List<double> leftRailParameters = new List<double>();
					List<double> rightRailParameters = new List<double>();
					List<double> backwardBiases = new List<double>(32);
					List<double> forwardBiases = new List<double>(32);
					IwBSplineCurve closingProfile = null;
					// Each periodic rail is reopened at its point nearest the first profile, so
					// the rail's seam coincides with that profile. A meeting point within 1/200 of
					// the rail's length from an end leaves the rail unchanged.
					if (isPeriodRails)
					{
						IwBSplineCurve firstProfile = profileCurves[0];
						IwExtent1d firstProfileInterval = firstProfile.NaturalInterval;
						for (int i = 0; i < railCurves.Count; i++)
						{
							IwBSplineCurve rail = railCurves[i];
							IwExtent1d railInterval = rail.NaturalInterval;
							if (rail.IsPeriodic(railInterval))
							{
								rail.GlobalCurveSolve(railInterval, firstProfile, firstProfileInterval, IwSolverOperationType.Minimize, m_d3DTolerance, 0.0, null, IwSolutionRequestedType.Single, pPyramidSolutions);
								if (pPyramidSolutions.Count > 0)
								{
									double splitParameter = pPyramidSolutions[0].m_vStart[0];
									double boundaryTolerance = railInterval.Length / 200.0;
									if (!railInterval.IsValueOnBoundary(splitParameter, boundaryTolerance))
									{
										rail = (IwBSplineCurve)rail.CreateBySplitAndJoinClosed(splitParameter);
										railCurves[i] = rail;
									}
								}
							}
						}
					}
					// Working copies of the left rail and optional right rail; the profile solves
					// below use these copies.
					IwBSplineCurve pCurve = new IwBSplineCurve(railCurves[0]);
					IwBSplineCurve rightRailCurve = null;
					IwExtent1d rightRailInterval = new IwExtent1d();
					if (railCurves.Count > 1)
					{
						rightRailCurve = new IwBSplineCurve(railCurves[1]);
						rightRailInterval = rightRailCurve.NaturalInterval;
					}
					IwExtent1d leftRailInterval = pCurve.NaturalInterval;
					for (int i = 0; i < profileCurves.Count; i++)
					{
						IwExtent1d reversedInterval;
						IwBSplineCurve profileCurve = profileCurves[i];
						IwExtent1d profileInterval = profileCurve.NaturalInterval;
						bool isClosedProfile = profileCurve.IsClosed(profileInterval);
						// A closed profile is reopened where it comes nearest the left rail,
						// unless that is within 1% of its length from an end, so that it starts on
						// the rail.
						if (isClosedProfile)
						{
							profileCurve.GlobalCurveSolve(profileInterval, pCurve, leftRailInterval, IwSolverOperationType.Minimize, m_d3DTolerance, 0.0, null, IwSolutionRequestedType.Single, pPyramidSolutions);
							if (pPyramidSolutions.Count > 0)
							{
								IwSolution solution = pPyramidSolutions[0];
								double parameter = solution.m_vStart[0];
								double splitTolerance = profileInterval.Length / 100.0;
								if (!profileInterval.IsValueOnBoundary(parameter, splitTolerance))
								{
									profileCurve = (IwBSplineCurve)profileCurve.CreateBySplitAndJoinClosed(parameter);
									profileCurves[i] = profileCurve;
									IwAssert.NotNull(profileCurve);
								}
							}
						}
						// On periodic rails the first profile is kept a second time, to be placed
						// at the rail maximum and close the loop.
						if ((i == 0) & isPeriodRails)
						{
							closingProfile = new IwBSplineCurve(profileCurve);
						}
						IwVector3d startPoint = new IwVector3d();
						IwVector3d endPoint = new IwVector3d();
						profileCurve.GetEnds(out startPoint, out endPoint);
						// Finds the left-rail point nearest the profile start and the right-rail
						// point nearest the profile end; the reverse pairing is solved below.
						pCurve.GlobalPointSolve(leftRailInterval, IwSolverOperationType.Minimize, startPoint, m_d3DTolerance, 0, null, IwSolutionRequestedType.Single, pPyramidSolutions);
						if (rightRailCurve!=null)
							rightRailCurve.GlobalPointSolve(rightRailInterval, IwSolverOperationType.Minimize, endPoint, m_d3DTolerance, 0, null, IwSolutionRequestedType.Single, pJiggleSolution);
						// Parameters snap to a rail end within 0.01, tightening to 0.001 above 3
						// profiles and 0.0001 above 30.
						double snapTolerance = 1.0E-2;
						if (profileCurves.Count > 3)
							snapTolerance = 0.001;
						if (profileCurves.Count > 30)
							snapTolerance = 0.0001;
						double startDistance = 1.7976931348623157E+308;
						double startLeftParameter = 0;
						double startRightParameter = 0;
						if (pPyramidSolutions.Count > 0)
						{
							IwSolution startSolution = pPyramidSolutions[0];
							startDistance = startSolution.m_vStart.m_dSolutionValue;
							startLeftParameter = leftRailInterval.SnapToEnd(startSolution.m_vStart[0], snapTolerance);
							if (pJiggleSolution.Count > 0)
							{
								IwSolution rightSolution = pJiggleSolution[0];
								startRightParameter = rightRailInterval.SnapToEnd(rightSolution.m_vStart[0], snapTolerance);
							}
							// On periodic rails a first profile found at the rail maximum is moved
							// to the minimum, so it begins the sweep while the closing copy ends
							// it.
							if ((i == 0) & isPeriodRails)
							{
								if (Math.Abs((double)(leftRailInterval.Max - startLeftParameter)) < 1e-10)
								{
									startLeftParameter = leftRailInterval.Min;
								}
								if ((pJiggleSolution.Count > 0) && (Math.Abs((double)(rightRailInterval.Max - startRightParameter)) < 1e-10))
								{
									startRightParameter = rightRailInterval.Min;
								}
							}
						}
						// Solves again with the profile ends swapped, to see whether the profile
						// runs backward across the rails.
						pCurve.GlobalPointSolve(leftRailInterval, IwSolverOperationType.Minimize, endPoint, m_d3DTolerance, 0, null, IwSolutionRequestedType.Single, pPyramidSolutions);
						if (rightRailCurve!=null)
							rightRailCurve.GlobalPointSolve(rightRailInterval, IwSolverOperationType.Minimize, startPoint, m_d3DTolerance, 0, null, IwSolutionRequestedType.Single, pJiggleSolution);
						double endDistance = 1.7976931348623157E+308;
						double endLeftParameter = 0;
						double endRightParameter = 0;
						if (pPyramidSolutions.Count > 0)
						{
							IwSolution endSolution = pPyramidSolutions[0];
							endDistance = endSolution.m_vStart.m_dSolutionValue;
							endLeftParameter = leftRailInterval.SnapToEnd(endSolution.m_vStart[0], snapTolerance);
							if (pJiggleSolution.Count > 0)
							{
								IwSolution rightSolution = pJiggleSolution[0];
								endRightParameter = rightRailInterval.SnapToEnd(rightSolution.m_vStart[0], snapTolerance);
							}
							if ((i == 0) & isPeriodRails)
							{
								if (Math.Abs((double)(leftRailInterval.Max - endLeftParameter)) < 1e-10)
								{
									endLeftParameter = leftRailInterval.Min;
								}
								if ((pJiggleSolution.Count > 0) && (Math.Abs((double)(rightRailInterval.Max - endRightParameter)) < 1e-10))
								{
									endRightParameter = rightRailInterval.Min;
								}
							}
						}
						// Only the first profile is checked here. If it is open, lies off the rail
						// by more than the tolerance and its end is nearer the left rail, it and
						// its closing copy are reversed, and the swapped parameters are used.
						if (((!isClosedProfile && (endDistance < startDistance)) && (startDistance > m_d3DTolerance)) && (i == 0))
						{
							IwExtent1d ivl = profileCurve.NaturalInterval;
							reversedInterval = new IwExtent1d();
							profileCurve.ReverseParameterization(ivl, ref reversedInterval);
							if (closingProfile != null)
							{
								ivl = closingProfile.NaturalInterval;
								closingProfile.ReverseParameterization(ivl, ref reversedInterval);
							}
							startDistance = endDistance;
							startLeftParameter = endLeftParameter;
							startRightParameter = endRightParameter;
						}
						// A rotational sweep without a right rail uses a point curve at the
						// profile's end as the right rail, with rotation type 0. Once set, this
						// branch is not taken again.
						if ((rightRailCurve == null && (m_bRotationalSweep==true)))
						{
							IwVector3d pt;

							profileCurve.EvaluatePoint(profileCurve.NaturalInterval.Max, out pt);
							IwBSplineCurve pCrv = IwBSplineCurve.CreatePointCurve(pt, 2);
							IwAssert.NotNull(pCrv);
							rightRailCurve = pCrv;
							rotationTypes.Add(0);
						}
						// Insertion by left-rail parameter keeps all parallel lists sorted. A new
						// 0.3 among [0.1, 0.5] goes to position 1, and equal parameters keep their
						// input order.
						int position = leftRailParameters.Count;
						for (int j = 0; j < leftRailParameters.Count; j++)
						{
							if (startLeftParameter < leftRailParameters[j])
							{
								position = j;
								break;
							}
						}
						leftRailParameters.Insert(position, startLeftParameter);
						rightRailParameters.Insert(position, startRightParameter);
						sortedProfiles.Insert(position, profileCurve);
						// Missing bias lists default each profile's bias to 1.0.
						if (cpBackwardBias != null)
						{
							backwardBiases.Insert(position, cpBackwardBias[i]);
						}
						else
						{
							backwardBiases.Insert(position, 1.0);
						}
						if (cpForwardBias != null)
						{
							forwardBiases.Insert(position, cpForwardBias[i]);
						}
						else
						{
							forwardBiases.Insert(position, 1.0);
						}
					}
					// The closing copy sits at the rail maxima and repeats the first profile's
					// biases.
					if (closingProfile != null)
					{
						sortedProfiles.Add(closingProfile);
						leftRailParameters.Add(leftRailInterval.Max);
						if (rightRailCurve != null)
						{
							rightRailParameters.Add(rightRailInterval.Max);
						}
						backwardBiases.Add(backwardBiases[0]);
						forwardBiases.Add(forwardBiases[0]);
					}
					bool insertedStart = false;
					// ReorientCurves receives every sorted profile together with its left-rail
					// parameter.
					ReorientCurves(sortedProfiles, railCurves[0], leftRailParameters);
					if (rightRailCurve != null)
					{	
						IwBSplineCurve morphedCrv;
						IwBSplineCurve securedMorphedCrv ;
						IwExtent1d ivl = pCurve.NaturalInterval;
						IwExtent1d rightIvl = rightRailCurve.NaturalInterval;
						// A single profile needs a second rail parameter to bound the sweep. Near
						// the start (under 5%) the rail end is added. Near the end (over 95%) the
						// rail is reversed and the parameter mirrored, so 98% becomes 2% of the
						// reversed interval. Otherwise both ends are added and insertedStart is
						// set.
						if (leftRailParameters.Count == 1)
						{
							if (leftRailParameters[0] < ivl.Evaluate(0.05))
							{
								leftRailParameters.Add(ivl.Max);
							}
							else if (leftRailParameters[0] > ivl.Evaluate(0.95))
							{
								double normalizedParameter = ivl.GetNormalizedParameter(leftRailParameters[0]);
								normalizedParameter = 1.0 - normalizedParameter;
								pCurve.ReverseParameterization(ivl, ref ivl);
								leftRailParameters.Clear();
								leftRailParameters.Add(ivl.Evaluate(normalizedParameter));
								leftRailParameters.Add(ivl.Max);
							}
							else
							{
								insertedStart = true;
								leftRailParameters.Insert(0, ivl.Min);
								leftRailParameters.Add(ivl.Max);
							}
							if (rightRailParameters[0] < rightIvl.Evaluate(0.05))
							{
								rightRailParameters.Add(rightIvl.Max);
							}
							else if (rightRailParameters[0] > rightIvl.Evaluate(0.95))
							{
								double normalizedParameter = rightIvl.GetNormalizedParameter(rightRailParameters[0]);
								normalizedParameter = 1.0 - normalizedParameter;
								rightRailCurve.ReverseParameterization(rightIvl, ref rightIvl);
								rightRailParameters.Clear();
								rightRailParameters.Add(rightIvl.Evaluate(normalizedParameter));
								rightRailParameters.Add(rightIvl.Max);
							}
							else
							{
								insertedStart = true;
								rightRailParameters.Insert(0, rightIvl.Min);
								rightRailParameters.Add(rightIvl.Max);
							}
						}
						else if (m_bSweepToEndsOfRails)
						{
							double endTolerance = 0.02;
							if (leftRailParameters[0] > ivl.Evaluate(endTolerance))
							{
								insertedStart = true;
								leftRailParameters.Insert(0, ivl.Min);
							}
							if (leftRailParameters[leftRailParameters.Count - 1] < ivl.Evaluate(1 - endTolerance))
							{
								leftRailParameters.Add(ivl.Max);
							}
							// The right rail gets a new start only when the left one did. Its
							// start is whichever end matches the direction of its parameters: the
							// minimum when they increase, the maximum when they decrease.
							if (((rightRailParameters[0] > rightIvl.Evaluate(0.02)) && (rightRailParameters[0] < rightIvl.Evaluate(0.98))) && insertedStart == true)
							{
								insertedStart = true;
								if (rightRailParameters[0] < rightRailParameters[rightRailParameters.Count - 1])
								{
									rightRailParameters.Insert(0, rightIvl.Min);
								}
								else
								{
									rightRailParameters.Insert(0, rightIvl.Max);
								}
							}
							if (((rightRailParameters[rightRailParameters.Count - 1] < rightIvl.Evaluate(0.98)) && (rightRailParameters[rightRailParameters.Count - 1] > rightIvl.Evaluate(0.02))) && insertedStart == true)
							{
								if (rightRailParameters[rightRailParameters.Count - 1] > rightRailParameters[0])
								{
									rightRailParameters.Add(rightIvl.Max);
								}
								else
								{
									rightRailParameters.Add(rightIvl.Min);
								}
							}
						}
						// Both rails are rebuilt so that the listed parameters match, within 0.1%
						// of the left rail's length. The left rail is synchronized with itself so
						// that both curves pass through the same process.
						double syncTolerance = 1.0E-3 * ivl.Length;
						rightRailCurve.CreateSyncronizeCurve(leftRailParameters, rightRailParameters, syncTolerance, 0, 0, out securedMorphedCrv);
						pCurve.CreateSyncronizeCurve(leftRailParameters, leftRailParameters, syncTolerance, 0, 0, out morphedCrv);
						List<IwBSplineCurve> pDrivenCrvs = new List<IwBSplineCurve>(6);
						pDrivenCrvs.Add(morphedCrv);
						pDrivenCrvs.Add(securedMorphedCrv);
						pCurve = morphedCrv;
						// With fewer than three matched parameters and a division count set, the
						// rails are aligned by perpendiculars; otherwise only their knots are
						// unified.
						if (leftRailParameters.Count < 3 && m_lSyncronizeDivisions > 0)
						{
							List<IwBSplineCurve> rShrinkMe = new List<IwBSplineCurve>();
							rShrinkMe.AddRange(pDrivenCrvs);
							pDrivenCrvs.Clear();
							IwBSplineCurve.SyncronizeByPurpendiculars(rShrinkMe, m_lSyncronizeDivisions, pDrivenCrvs);
							pCurve = morphedCrv = pDrivenCrvs[0];
							securedMorphedCrv = pDrivenCrvs[1];
						}
						else
						{
							ivl = pDrivenCrvs[0].NaturalInterval;
							// For a rail interval of [0,1] this is 0.04, and both knot tolerances
							// become 0.0004.
							double interval = (Math.Abs(ivl.Min) + Math.Abs(ivl.Max)) * 4 / 100.0;
							IwBSplineCurve.SyncronizeKnotsOfCurves(pDrivenCrvs, interval / 100.0, interval / 100.0);
						}
						m_pRightRail = new IwSweepRail(securedMorphedCrv, rotationTypes[1], crRailRotationAxis);
					}
					else if (leftRailParameters.Count == 1)
					{
						// Same end extension as the two-rail case, applied to a lone left rail.
						IwExtent1d leftIvl = pCurve.NaturalInterval;
						if (leftRailParameters[0] < leftIvl.Evaluate(0.05))
						{
							leftRailParameters.Add(leftIvl.Max);
						}
						else if (leftRailParameters[0] > leftIvl.Evaluate(0.95))
						{
							double normalizedParameter = leftIvl.GetNormalizedParameter(leftRailParameters[0]);
							normalizedParameter = 1.0 - normalizedParameter;
							pCurve.ReverseParameterization(leftIvl, ref leftIvl);
							leftRailParameters.Clear();
							leftRailParameters.Add(leftIvl.Evaluate(normalizedParameter));
							leftRailParameters.Add(leftIvl.Max);
						}
						else
						{
							insertedStart = true;
							leftRailParameters.Insert(0, leftIvl.Min);
							leftRailParameters.Add(leftIvl.Max);
						}
					}
					// The final left-rail parameters, including any added ends, become the basis
					// for SetUpInitialParameters.
					m_vParameters.Clear();
					m_vParameters.AddRange(leftRailParameters);
					IwExtent1d firstProfileIvl = sortedProfiles[0].NaturalInterval;
					double knotTolerance = firstProfileIvl.Length / 100.0;
					// Profiles get a common knot vector, which later blending of profile sweeps
					// relies on.
					IwBSplineCurve.SyncronizeKnotsOfCurves(sortedProfiles, m_d3DTolerance / 100.0, knotTolerance / 100.0);
	
					for (int j = 0; j < sortedProfiles.Count; j++)
					{
						// When a rail start was inserted, profile j's own parameter is at index
						// j+1, and the first profile's previous value is the inserted start. With
						// [0, 0.4, 1] and one profile at 0.4, that profile gets (0, 0.4, 1).
						if (((j == 0) & insertedStart))
						{
							int nextIndex = j + 1;
							int currentIndex = j + 1;
							int previousIndex = j;
							if (nextIndex < (leftRailParameters.Count - 1))
							{
								nextIndex++;
							}
							IwSweepProfile profile = new IwSweepProfile(sortedProfiles[j], leftRailParameters[previousIndex], leftRailParameters[currentIndex], leftRailParameters[nextIndex])
							{
								m_dBackwardBias = backwardBiases[j],
								m_dForwardBias = forwardBiases[j]
							};
							m_vSweepProfiles.Add(profile);
						}
						else
						{
							// Neighbour indices are clamped, so the first and last profiles use
							// their own parameter as the missing neighbour.
							int currentIndex = j;
							if (insertedStart)
							{
								currentIndex++;
							}
							int nextIndex = currentIndex;
							int previousIndex = currentIndex;
							if (previousIndex > 0)
							{
								previousIndex--;
							}
							if (nextIndex < (leftRailParameters.Count - 1))
							{
								nextIndex++;
							}
							IwSweepProfile profile = new IwSweepProfile(sortedProfiles[j], leftRailParameters[previousIndex], leftRailParameters[currentIndex], leftRailParameters[nextIndex])
							{
								m_dBackwardBias = backwardBiases[j],
								m_dForwardBias = forwardBiases[j]
							};
							m_vSweepProfiles.Add(profile);
						}
					}
					// The left rail is always index 0 and the right rail, when present, index 1.
					m_pLeftRail = new IwSweepRail(pCurve, rotationTypes[0], crRailRotationAxis);
					m_vSweepRails.Add(m_pLeftRail);
					if (m_pRightRail != null)
					{
						m_vSweepRails.Add(m_pRightRail);
					}
					// Rails beyond the second are taken directly from the input, without copying,
					// splitting or synchronization.
					for (int i = 2; i < crRails.Count; i++)
					{
						IwSweepRail extraRail = new IwSweepRail(crRails[i], rotationTypes[i],crRailRotationAxis);
						m_vSweepRails.Add(extraRail);
					}
					// Derivative surfaces are copied onto the rails, so later changes to the
					// caller's surfaces do not reach them.
					if ((crRailDerivSurfs.Count > 0) && (crRailDerivSurfs[0] != null))
					{
						m_pLeftRail.m_pSurface = crRailDerivSurfs[0].Copy();
					}
					if ((crRailDerivSurfs.Count > 1) && (crRailDerivSurfs[1] != null))
					{
						m_pRightRail.m_pSurface = crRailDerivSurfs[1].Copy();
					}
				}
			}
		}
		
		/// <summary>
		/// Produces the swept surface from the state left by set-up. In the Knots and NumberCurves
		/// modes one surface is built and validated. In the adaptive modes each pass doubles the
		/// parameter density and checks the new isocurves against the previous surface.
		/// rpSweptSurface stays null if an early return happens before a surface exists.
		/// </summary>
		public void CreateRailSweep(out IwBSplineSurface rpSweptSurface, bool UseProfileCurveDirect = false)
		{

			rpSweptSurface = null;
			double railExceeds = 2.5;
			// Profiles are raised in degree according to the rail morph types before any sweeping.
			FixProfileDegreeKnots(GetMaxMorph());
	
			List<double> rParameters = new List<double>();
			bool rbAddaptive = false;

			SetUpInitialParameters(rbAddaptive, rParameters);
			m_pLeftRail = m_vSweepRails[0];
			m_pRightRail = null;
			if (m_vSweepRails.Count > 1)
			{
				m_pRightRail = m_vSweepRails[m_vSweepRails.Count-1];
			}
			IwBSplineSurface pFirstIteration = null;
			
			List<int> rRailsToDelete = new List<int>();
			List<double> rParameterAdded = new List<double>();

			bool stop = false;
			int iterations = 0;

			// Each pass builds one isocurve per parameter in rParameters and then skins them. The
			// adaptive modes loop until every new isocurve lies on the previous surface or the
			// subdivision limit is passed.
			while (!stop)
			{
			
			
				List<IwBSplineCurve> pSweptProfiles = new List<IwBSplineCurve>();
				
				if (!UseProfileCurveDirect)
				{
					// One output slot per parameter; CombineWeightedCurves fills these slots.
					ArrayListUtils.SetSize(pSweptProfiles, rParameters.Count);
					// Runs one step past the last profile: step i blends the forward sweep of
					// profile i-1 with the backward sweep of profile i, so the first step has only
					// a backward sweep and the last only a forward one.
					for (int i = 0; i < m_vSweepProfiles.Count + 1; i++)
					{
						//  ok for each profile we need to do an n-rail sweep and get the resulting isocurve out Of the  SURFACE
						List<IwBSplineCurve> rForwardCurves = new List<IwBSplineCurve>();
						List<IwBSplineCurve> rMorphedCurves = new List<IwBSplineCurve>();
						if (i < m_vSweepProfiles.Count)
						{
							// Unless the sweep reaches the rail ends, nothing lies before the
							// first profile, so its backward sweep is a list of nulls.
							if (i == 0 && !m_bSweepToEndsOfRails)
							{
								rMorphedCurves.InsertRange(0, Enumerable.Repeat((IwBSplineCurve)null, rParameters.Count));
							}
							else
							{
								SweepProfile(m_vSweepProfiles[i], rParameters, false, rMorphedCurves);
							}
						}
						if (i > 0)
						{
							SweepProfile(m_vSweepProfiles[i - 1], rParameters, true, rForwardCurves);
						}
						// The backward bias comes from profile i and the forward bias from profile
						// i-1. The blend interval is profile i-1's upper span when that profile
						// exists, otherwise profile i's lower span.
						int blendDegree = m_lBlendDegree;
						double dForwardBias = 1.0;
						double dBackwardBias = 1.0;
						IwExtent1d vBlendIvl = new IwExtent1d();
						if (i < m_vSweepProfiles.Count && m_vSweepProfiles[i] != null)
						{
							dBackwardBias = m_vSweepProfiles[i].m_dBackwardBias;
							vBlendIvl = m_vSweepProfiles[i].m_vMinIvl;
						}
						if (i > 0 && m_vSweepProfiles[i - 1] != null)
						{
							dForwardBias = m_vSweepProfiles[i - 1].m_dForwardBias;
							vBlendIvl = m_vSweepProfiles[i - 1].m_vMaxIvl;
						}
						IwBSplineCurve.CombineWeightedCurves(vBlendIvl, rForwardCurves, rMorphedCurves, blendDegree, dForwardBias, dBackwardBias, rParameters, pSweptProfiles);
					}

				} else
				{
					//  This routine just samples the profile curves directly.
					//  It is probably better in some cases and faster.
					int numProfs = m_vSweepProfiles.Count;
					// The direct path uses copies of the profiles themselves, one slot per profile
					// rather than per parameter.
					ArrayListUtils.SetSize(pSweptProfiles, numProfs);
					for (int i = 0; i < numProfs; i++)
					{
						IwBSplineCurve sweptProfile = new IwBSplineCurve(m_vSweepProfiles[i].m_p3DCurve);
						pSweptProfiles[i] = sweptProfile;
					}
				}
				// From the second pass on, only the midpoints added in the previous pass are
				// tested. Midpoints sit at odd indices, so each has a neighbour on both sides.
				if (pFirstIteration !=null)
				{
					bool rYep = true;
					rRailsToDelete.Clear();
					for (int j = 0; j < rParameters.Count; j++)
					{
						var cur_parm = rParameters[j];
						if (rParameterAdded.Contains(cur_parm))
							continue;//skip this one if it already passed
						IwBSplineCurve crv = pSweptProfiles[j];
						IwSolution solution = new IwSolution();
						pFirstIteration.SimpleCoincidenceChecker (pFirstIteration.NaturalUVDomain, crv, crv.NaturalInterval,
							m_d3DTolerance, out bool isCoincidence, ref solution);
						bool continuity_check = true;
						if (isCoincidence)
							CheckContinuity(crv, pFirstIteration, out continuity_check);
						
						// A failing isocurve ends the pass as not converged. UniformAddaptive
						// stops testing at the first failure, and the other modes test the rest.
						if (!isCoincidence || !continuity_check)
						{
							rYep = false;
							if (m_eSurfaceInterpolation != IwSurfaceInterpolationType.UniformAddaptive)
								continue;
							else
								break;
						}
						else if ( m_eSurfaceInterpolation == IwSurfaceInterpolationType.Addaptive || 
							m_eSurfaceInterpolation == IwSurfaceInterpolationType.KnotsAddaptive )
								rRailsToDelete.Add(j);
					}
					iterations++;
					// On success, or once iterations exceed m_lMaxSubdivisionLevel, the previous
					// pass's surface is returned and the isocurves just built are discarded.
					if (rYep || iterations > m_lMaxSubdivisionLevel)
					{
						rpSweptSurface = pFirstIteration;
						return;
					}
					if (m_eSurfaceInterpolation == IwSurfaceInterpolationType.Addaptive || m_eSurfaceInterpolation == IwSurfaceInterpolationType.KnotsAddaptive)
					{
						// Passing midpoints are removed from the highest index down, so earlier
						// indices stay valid. A removal is skipped when the gap it leaves is over
						// 2.5 times a neighbouring gap. In [0, 0.1, 0.2, 0.3, 0.4], removing 0.3
						// leaves a gap of 0.2 against a neighbouring gap of 0.1, a ratio of 2, so
						// it is removed.
						while (rRailsToDelete.Count > 0)
						{
							int lInd = rRailsToDelete[rRailsToDelete.Count - 1];
							ArrayListUtils.RemoveLast(rRailsToDelete);
							double diff = rParameters[lInd + 1] - rParameters[lInd - 1];
							bool area_passed = true;
							if (lInd > 2)
							{
								double diff2 = rParameters[lInd - 1] - rParameters[lInd - 2];
								if ((diff / diff2) > railExceeds)
									area_passed = false;
							}
							if (lInd + 3 < rParameters.Count)
							{
								double diff2 = rParameters[lInd + 2] - rParameters[lInd + 1];
								if ((diff / diff2) > railExceeds)
									area_passed =  false;
							}
							if (area_passed)
							{
								rParameters.RemoveAt(lInd);
								IwBSplineCurve item = pSweptProfiles[lInd];
								pSweptProfiles.RemoveAt(lInd);
							}
						}
					}
				}
		

				IwBSplineSurface[] ppSkinnedSurfaces = new IwBSplineSurface[2];
				m_pLeftRail = m_vSweepRails[0];
				m_pRightRail = null;
				if (m_vSweepRails.Count > 1)
				{
					m_pRightRail = m_vSweepRails[m_vSweepRails.Count-1];
				}
				IwBSplineCurve pLeftRailCurve = null;
				if (m_pLeftRail != null)
				{
					pLeftRailCurve = m_pLeftRail.m_p3DCurve;
				}
				IwBSplineCurve pRightRailCurve = null;
				if (m_pRightRail != null)
				{
					pRightRailCurve = m_pRightRail.m_p3DCurve;
				}
				List<double> rMappedSweepToRailParameters = new List<double>();
				rMappedSweepToRailParameters.AddRange(rParameters);
				IwExtent1d leftRailInterval = m_pLeftRail.m_p3DCurve.NaturalInterval;
				// Rail parameters are mapped to [0,1] along the left rail; on a rail over [2,6],
				// parameter 3 becomes 0.25.
				for (int i = 0; i < rMappedSweepToRailParameters.Count; i++)
				{
					double value = leftRailInterval.GetNormalizedParameter(rMappedSweepToRailParameters[i]);
					rMappedSweepToRailParameters[i] = value;
				}
				//  Ok so we need to reparameterize the surface here to make the surface exactly the pLeftRailCurve
				//  We are stopping the arc length torquing at the border between the uReps and vReps
				IwBSplineCurve pLeftRailCurveNew = null;
				double dOverallConformalTol = 0.0;
				double dIndividualOverallTol = 0.0;
			
				// Usage 2 replaces the rail with a degree-3 G2 approximation within
				// m_dRailAccuracy, and usage 1 copies it onto [0,1]. Other usages leave no
				// replacement curve.
				if (m_pLeftRail.m_lRailUsage == 2)
				{
					List<double> railEnds = new List<double>();
					railEnds.Add(leftRailInterval.Min);
					railEnds.Add(leftRailInterval.Max);
					
					pLeftRailCurve.ApproximateCurveG2(m_dRailAccuracy, 3, IwCurveParameterizationType.Uniform, 0, 0,out pLeftRailCurveNew, out dOverallConformalTol);

				}
				else if (m_pLeftRail.m_lRailUsage == 1)
				{
					pLeftRailCurveNew = new IwBSplineCurve(pLeftRailCurve);
					IwExtent1d unitInterval = new IwExtent1d(0, 1, false);
					pLeftRailCurveNew.EditParameterization(unitInterval);
				}
				IwBSplineCurve pRightRailCurveNew = null;
				if (m_pRightRail != null)
				{
					if (m_pRightRail.m_lRailUsage == 2)
					{
						List<double> railEnds = new List<double>();
						railEnds.Add(leftRailInterval.Min);
						railEnds.Add(leftRailInterval.Max);
						
						pRightRailCurve.ApproximateCurveG2(m_dRailAccuracy, 3, IwCurveParameterizationType.Uniform, 0, 0,out pRightRailCurveNew, out dIndividualOverallTol);
				
						List<IwBSplineCurve> pDrivenCrvs = new List<IwBSplineCurve>(0x4);
						pDrivenCrvs.Add(pLeftRailCurve);
						pDrivenCrvs.Add(pRightRailCurve);
						IwBSplineCurve.SyncronizeKnotsOfCurves(pDrivenCrvs, m_d3DTolerance / 100.0, 0.0);
					}
					else if (m_pRightRail.m_lRailUsage == 1)
					{
						pRightRailCurveNew = new IwBSplineCurve(pRightRailCurve);
						IwExtent1d unitInterval = new IwExtent1d(0, 1, false);
						pRightRailCurveNew.EditParameterization(unitInterval);
					}
				}

				{
					{
						// Skinning needs at least a first isocurve.
						if (pSweptProfiles.Count == 0 || pSweptProfiles[0] == null)
						{
							IwAssert.Fails();
						}
						//  Now we can do the sweep of the curves in the correct direction here.
						IwBSplineSurface pSweptSurface = null;
						if (ppSkinnedSurfaces != null)
						{
							if (ppSkinnedSurfaces[0] != null || ppSkinnedSurfaces[1] != null)
							{
								IwBSplineSurface.CreateSkinnedSurface(pSweptProfiles, true, IwSrfParamType.UDirection, 0, pLeftRailCurveNew, pRightRailCurveNew,
									false, rMappedSweepToRailParameters, ppSkinnedSurfaces, out pSweptSurface,default);
							} else
							{
								// The isocurves are skinned with an empty rail list; a failure
								// status is reported and ends the call with no surface.
								if (IwBSplineSurface.CreateRailsSweeperSurface(new List<IwBSplineCurve>() ,pSweptProfiles,out pSweptSurface,null)!= IwStatus.Success)
									{
										IwAssert.Fails();
										return;
									}
									if (m_DoOneIteration)
									{
										rpSweptSurface = pSweptSurface;
										return;
									}
							}
						}
					
						// These modes use a single pass. A surface that fails the full validity
						// check at the 3D tolerance is unlinked and reported, and the
						// rpSweptSurface assignment below it still runs.
						if ((m_eSurfaceInterpolation == IwSurfaceInterpolationType.NumberCurves || m_eSurfaceInterpolation == IwSurfaceInterpolationType.Knots))
						{
							IwValidityCheckType rFailureRecord;
							if (!pSweptSurface.PassesValidityCheck(IwValidityCheckType.CheckAll, m_d3DTolerance, out rFailureRecord))
							{
								pSweptSurface.Unlink();
								IwAssert.Message("Swept surface is not accurate enough.");
								IwAssert.Fails();
							}
							rpSweptSurface = pSweptSurface;
							return;
						}
						else
						{
							// Kept as the reference surface that the next pass's midpoint
							// isocurves are checked against.
							pFirstIteration = pSweptSurface;
						}

						// DampenKnots receives the same 2.5 gap ratio that limits midpoint
						// removal.
						if ( m_eSurfaceInterpolation == IwSurfaceInterpolationType.Addaptive || m_eSurfaceInterpolation == IwSurfaceInterpolationType.KnotsAddaptive)
						{
							List<double> rParamDeltas = new List<double>();
							IwGeometryUtilities.DampenKnots(railExceeds, 1, rParameters, rParamDeltas);
						}
						// The current parameters are saved as already checked, and a midpoint is
						// inserted in every gap: [0, 0.5, 1] becomes [0, 0.25, 0.5, 0.75, 1].
						rParameterAdded.Clear();
						rParameterAdded.AddRange(rParameters);
						rParameters.Clear();
						rParameters.Add(rParameterAdded[0]);
						for (int i = 1; i < rParameterAdded.Count; i++)
						{
							rParameters.Add((rParameterAdded[i-1] + rParameterAdded[i]) / 2.0);
							rParameters.Add(rParameterAdded[i]);
						}
					}
				}
			}

	
		}
		/// <summary>
		/// Sweeps one profile to every parameter in crParameters, writing one curve per parameter
		/// in the same order. Without rails, the output is all nulls. Only the first two rails are
		/// passed on, with null standing in for a missing second rail.
		/// </summary>
		public virtual void SweepProfile(IwSweepProfile cpProfile, List<double> crParameters, bool bForwardDirection, List<IwBSplineCurve> rSweptProfiles)
		{
			rSweptProfiles.Clear();
			for (int i = 0; i < crParameters.Count; i++)
			{
				rSweptProfiles.Add(null);
			}
			if (m_vSweepRails.Count == 0)
			{
				return;
			}
			IwSweepRail pLeftRail = m_vSweepRails[0];
			IwSweepRail pRightRail = null;
			if (m_vSweepRails.Count > 1)
			{
				pRightRail = m_vSweepRails[1];
			}
			SweepProfileCurve(cpProfile.m_p3DCurve, pLeftRail, pRightRail, cpProfile.m_vMaxIvl, cpProfile.m_vMinIvl, crParameters, bForwardDirection, rSweptProfiles);
		}
		/// <summary>
		/// Only this field changes; rails built earlier keep the axis they were created with.
		/// </summary>
		public void SetRotationAxis(IwVector3d crRotationAxis)
		{
			m_vRotationAxis = crRotationAxis;
		}
		
		public void SetRailAccuracy(double dRailAccuracy)
		{
			m_dRailAccuracy = dRailAccuracy;
		}
		public void SetUniformScaling(bool bUniformScaling)
		{
			m_bUniformScaling = bUniformScaling;
		}
		
		/// <summary>
		/// Passed to CurveReconstruction when SetUpSweepCurves rebuilds profiles, so it must be set
		/// before set-up to take effect.
		/// </summary>
		public void SetReApproxDerivPerservation(int lNumDeriv)
		{
			m_lReApproxDerivPreservation = lNumDeriv;
		}

		/// <summary>
		/// Read by SetUpSweepCurves, so it must be set before set-up; values of 3 or less switch
		/// reconstruction off.
		/// </summary>
		public void SetProfileReApproxCtrlPoints(int lNumCtrlPts)
		{
			m_lProfileReApproxCtrlPoints = lNumCtrlPts;
		}

	
		///The curve of this left rail
		public IwSweepRail LeftRail
		{
			// Between calls this is the rail that set-up or the last CreateRailSweep pass
			// assigned.
			get { return m_pLeftRail; }
		}
		///The curve of this right rail (which may be null)
		public IwSweepRail RightRail
		{
			get { return m_pRightRail; }
		}
		
	}
}
