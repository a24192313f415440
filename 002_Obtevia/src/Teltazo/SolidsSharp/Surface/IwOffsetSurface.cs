using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Utils;
namespace Teltazo.SolidsSharp.Surface
{

    public partial class IwOffsetSurface:IwSurface
    {
        private double m_dOffsetDistance;
        private bool m_bAllowExtension;
        /// <summary>
        /// The base surface that is offset. It may itself be an IwOffsetSurface. It is owned only
        /// when m_bOwnsSurface is true.
        /// </summary>
        private IwSurface m_crSurface;
        private IwPeriodicUVDomain? _optExtendedAnalyticUVDomain;
        /// <summary>
        /// An optional extended copy of the base surface. When present, it takes precedence for the
        /// domain, knots and continuity queries.
        /// </summary>
        private IwSurface m_pExtendedSurface;
        private bool m_bIsPeriodicOnU;
        private bool m_bIsPeriodicOnV;
        private bool m_bOwnsSurface = true;

        public IwOffsetSurface(double dOffsetDistance, IwSurface crSurface, bool bOwnsSurface = false)
        {
            m_dOffsetDistance = dOffsetDistance;
            m_bAllowExtension = false;
            m_bOwnsSurface = bOwnsSurface;
            m_crSurface = crSurface;
            
            m_pExtendedSurface = null;
            m_bIsPeriodicOnU = false;
            m_bIsPeriodicOnV = false;

            // For a nested offset, periodicity is copied from the inner offset rather than
            // recomputed from its domain.
            IwOffsetSurface pOffsetSurface = crSurface as IwOffsetSurface;
            if (pOffsetSurface != null)
            {
                m_bIsPeriodicOnU = pOffsetSurface.m_bIsPeriodicOnU;
                m_bIsPeriodicOnV = pOffsetSurface.m_bIsPeriodicOnV;
            }
            else
            {
                // Periodicity is tested once at construction over the natural domain. Later
                // changes to the base surface do not update these flags.
                IwExtent2d l_oDomain = crSurface.NaturalUVDomain;
                if (crSurface.IsPeriodic(l_oDomain, IwSrfParamType.UDirection))
                    m_bIsPeriodicOnU = true;
                if (crSurface.IsPeriodic(l_oDomain, IwSrfParamType.VDirection))
                    m_bIsPeriodicOnV = true;
            }
            
        }

        //------- Coercion to native types ----------
        public override IwBSplineSurface GetSplineRepresentation()
        {
            // No spline form is provided; callers get null and must approximate, for example with
            // CreateExplicitOffset.
            return null;
        }

        public override IwSurface CreateMirrorSurface(in IwAxis2Placement crMirrorPlane)
        {
            IwOffsetSurface pRet;
            // allocate space for a mirror of our surface
            IwSurface pMirrorOffsetSurface = m_crSurface.CreateMirrorSurface(crMirrorPlane);
            pRet = new IwOffsetSurface(m_dOffsetDistance, pMirrorOffsetSurface, true);
            IwAssert.NotNull(pRet);
            // The mirrored base surface is created here, so the new offset owns it and is recorded
            // as its owner.
            pMirrorOffsetSurface.OwningSurface = pRet;
            pRet.m_bAllowExtension = m_bAllowExtension;

            if (m_pExtendedSurface != null)
            {
                
                // allocate space for an extended mirror of our surface.
                IwSurface pMirrorExtendedSurface = m_pExtendedSurface.CreateMirrorSurface(crMirrorPlane);
                IwAssert.NotNull(pMirrorExtendedSurface);
                pRet.m_pExtendedSurface = pMirrorExtendedSurface;
               
                pMirrorExtendedSurface.OwningSurface = pRet;
            }

            // we could just mirror with -m_danOffset, but we probably also want to 
            // mirror the actual geometry.
            pRet.m_dOffsetDistance = -m_dOffsetDistance;

            return pRet;
        }

       



        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            IwOffsetSurface pRetSurf;
            if (m_bOwnsSurface)
            {
                // An owned base surface is deep-cloned, so the clone and the original never share
                // it.
                IwSurface pBaseSurf = CloneUtils.CloneT(m_crSurface, null);
                //taking into account the clonned rev crv base created
                pRetSurf = new IwOffsetSurface(m_dOffsetDistance, pBaseSurf, true);
                // Mark the clonned surface for repetition.
                pRetSurf.m_bOwnsSurface = true;
                // Indicate the clonned base crv that it belongs to the new cloned revsurf.
                pBaseSurf.OwningSurface = pRetSurf;
            }
            else
            {
                // A non-owned base surface is shared by reference. The flag is reset after
                // construction so the clone does not claim ownership.
                pRetSurf = new IwOffsetSurface(m_dOffsetDistance, m_crSurface, true);
                pRetSurf.m_bOwnsSurface = false;
            }
            
            pRetSurf.m_bAllowExtension = m_bAllowExtension;
            pRetSurf._optExtendedAnalyticUVDomain = _optExtendedAnalyticUVDomain;
            if (m_pExtendedSurface != null)
            {
                IwSurface pExtendedSurf;
                // The extended surface is copied, but unlike in the mirror path, no owning surface
                // is set on the copy.
                m_pExtendedSurface.Copy(out pExtendedSurf);
                pRetSurf.m_pExtendedSurface = pExtendedSurf;
            }

            return pRetSurf;
        }

        /// <summary>
        /// this is guaranteed to give offset of constant distance.  this makes it sort of special.
        /// 
        /// other offsets really shouldnt be used for creating nurbs representations of offset surfaces..
        /// they do weird/wrong things to a closed base surfaces at uv==0.  (seam offset)
        /// </summary>
        /// <param name="dApproximationTol"></param>
        /// <param name="pOffsetNurb"></param>
        public void CreateExplicitOffset(double dApproximationTol, out IwBSplineSurface pOffsetNurb)
        {
            pOffsetNurb = null;
            List<IwSurface> oosOffsetSurfaces = new();
            IwSurfaceOffsetter pOffsetter = new IwSurfaceOffsetter(this);
            // The polygon-based offsetter is tried first; only its first result is used.
            pOffsetter.CreateOffsetWithPolygon(dApproximationTol, 3, oosOffsetSurfaces);
            
            if (oosOffsetSurfaces.Count > 0)
            {
                pOffsetNurb = oosOffsetSurfaces[0].GetSplineRepresentation();
                return;
            }
            
            
            // fallback
            // in offset there is extended surface
            IwSurface surfThis = BaseSurface;
            // The fallback approximates from the extended base surface when one exists, so the
            // result covers the extension.
            if (GetExtendedBaseSurface() != null)
            {
                surfThis = GetExtendedBaseSurface();
            }
            IwBSplineSurface pNurb = surfThis.GetSplineRepresentation()!;
            IwAssert.NotNull(pNurb);

            IwBSplineSurface? pBSplineSurface = pNurb;
            var l_oOptExtent = pBSplineSurface!.CalculateBoundingBox(pNurb!.NaturalUVDomain);


            // With no bounding box there is nothing to size the tolerance from, and pOffsetNurb
            // stays null.
            if (l_oOptExtent == null)
                return;
            // The tolerance is at least one thousandth of the box diagonal. For example, a
            // diagonal of 500 gives 0.5 even if 0.01 was requested.
            double dApproxTol = Math.Max(l_oOptExtent!.Value.DiagonalVector.Length() / 1000.0, dApproximationTol);
            pNurb!.ApproximateOffsetSurface(OffsetDistance, dApproxTol, out pOffsetNurb);
        }


        /// <summary>
        /// Offsets are combined into a single offset of the copied base surface, never nested. For
        /// example, 2 on top of an existing offset of 3 gives one offset of 5.
        /// </summary>
        public override void CreateOffsetSurface(double dSignedOffsetDistance, double dApproximationTolerance, List<IwSurface> rOffsetSurfaces)
        {
            rOffsetSurfaces.Clear();

            // There is two component one-times
            // 1. base_surface
            // 2. offset component
            // When we say offset, we add offset_1 onoff surf_0
            // We need to copy base suface, we really dont need a whole offset Copy clone.
            IwSurface pBaseSurface;
            m_crSurface.Copy(out pBaseSurface);

            double dNewActualOffset = dSignedOffsetDistance + m_dOffsetDistance;
            // Offsets that cancel out within 1e-10 return the plain copied base surface instead of
            // a zero offset.
            if (Math.Abs(dNewActualOffset) < 1e-10)
            {
                rOffsetSurfaces.Add(pBaseSurface);
                
                return;
            }
            
            var pNewSurfacePtAllocator = new IwOffsetSurface(dNewActualOffset, pBaseSurface, true);
            IwAssert.NotNull(pNewSurfacePtAllocator);
            rOffsetSurfaces.Add((IwSurface)pNewSurfacePtAllocator);
            
        }


        public override void CalculateContinuities(IwSrfParamType eSurfParam, out IwContinuityType reMinContinuityInSurfaceKnot, List<IwContinuityType> rContinuitiesAtKnots)
        {
            // The output list is cleared before delegating, so it only holds the base's or
            // extended surface's values.
            rContinuitiesAtKnots.Clear();

            // delegate to base surface if it exists, otherwise to our curve.
            if (m_pExtendedSurface != null)
            {
                m_pExtendedSurface.CalculateContinuities(eSurfParam, out reMinContinuityInSurfaceKnot, rContinuitiesAtKnots);
                return;
            }
            m_crSurface.CalculateContinuities(eSurfParam, out reMinContinuityInSurfaceKnot, rContinuitiesAtKnots);
        }

        public double OffsetDistance
        {
            get
            {
                return m_dOffsetDistance;
            }
        }
        /// <summary>
        /// Returns the base surface for the offset surface.
        /// Note that this returned surface may be a offset surface as well, belonging to a surface-surface
        /// offset. 
        /// </summary>
        public IwSurface BaseSurface
        {
            get
            {
                return m_crSurface;
            }
        }

        /// <summary>
        /// Returns an extended version of the BaseSurface, if it was extended.
        /// This can be queried since the base surface is needed often for calculations and
        /// this is the extended surface might be needed.
        /// 
        /// A extended surface is internal workaround while repairing a surface.
        /// 
        ///</summary>
        public IwSurface GetExtendedBaseSurface()
        {
            // Returns null when the surface has not been extended, despite the null-forgiving
            // operator.
            return m_pExtendedSurface!;
        }

        public override int GetDegree(IwSrfParamType eSurfParam)
        {
            // A fixed degree of 3 is reported for both directions, whatever the base surface is.
            return 3;
        }

        public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots, List<int> pKnotMultiplicities)
        {
            // delegate to extended base surface if it exists, otherwise to our base surface.
            if (m_pExtendedSurface != null)
            {
                m_pExtendedSurface.GetKnots(eSurfParam, rKnots, pKnotMultiplicities);
                return;
            }
            m_crSurface.GetKnots(eSurfParam, rKnots, pKnotMultiplicities);
        }

        /// <summary>
        /// This method is really only useful to create a new offset surface (as a copy) and change
        /// the distance without having to do another complete offset.
        /// </summary>
        /// <param name="dOffsetDistance"></param>
        public void SetOffsetDistance(double dOffsetDistance)
        {
            m_dOffsetDistance = dOffsetDistance;
        }
        /// <summary>
        /// Specifies whether this surface may be cleverly extended when it's UV-value is queried for
        /// outside the parametric domain of this surface.
        /// (note that such an extension may also happen in other operations than Evaluate.)
        /// 
        /// The extension of the surface is implemented by extending the underlying surface using
        /// a mathematically valid approach. 
        /// 
        /// This extended surface may locally vary with the offset-function since an offset surface
        /// is not uniquely constructed.
        /// </summary>
        /// <param name="bAllowExtension"></param>
        public void SetAllowExtension(bool bAllowExtension)
        {
            m_bAllowExtension = bAllowExtension;
        }
        /// <summary>
        /// Replaces the reference without changing ownership, periodicity flags or the extended
        /// surface.
        /// </summary>
        public void SetBaseSurface(IwSurface pSurface)
        {
            m_crSurface = pSurface;
        }
        /// <summary>
        /// True for planes, cones, spheres, tori, and surfaces of revolution whose generating curve
        /// is an ellipse.
        /// </summary>
        static bool IsPrimitiveAnalyticSurface(IwSurface surface)
        {
            IwSurfOfRevolution? revSurf;

            if (surface is IwPlane || surface is IwCone || surface is IwSphere || surface is IwTorus 
                || ((revSurf = surface as IwSurfOfRevolution) != null && revSurf.GetGenCurve() is IwEllipse))
            {
                return true;
            }
            return false;
        }
        public override void Evaluate(IwVector2d crUV,
                                        int lHighestUDeriv, int lHighestVDeriv,
                                        bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf,
                                        Span2d<IwVector3d> aDerivatives)
        {
            // Evaluate and EvaluateSimple differ only in the reuse flag passed to EvaluateGeneral.
            bool reuse = false;
            EvaluateGeneral(reuse, crUV, lHighestUDeriv, lHighestVDeriv,
                                        bUFromLeft, bVFromLeft, bOnlyUpperHalf,
                                        aDerivatives);
        }
        public override void EvaluateSimple(IwVector2d crUV,
                                        int lHighestUDeriv, int lHighestVDeriv,
                                        bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf,
                                        Span2d<IwVector3d> aDerivatives)
        {
            bool reuse = true;
            EvaluateGeneral(reuse, crUV, lHighestUDeriv, lHighestVDeriv,
                                        bUFromLeft, bVFromLeft, bOnlyUpperHalf,
                                        aDerivatives);
        }

        //------ Param space polyline extraction ------
        public override IwExtent2d NaturalUVDomain
        {
            get
            {
                // Domain precedence is: the extended surface, then the extended analytic domain,
                // then the base surface.
                if (m_pExtendedSurface != null)
                {
                    return m_pExtendedSurface.NaturalUVDomain;
                }
                if (_optExtendedAnalyticUVDomain.HasValue)
                    return _optExtendedAnalyticUVDomain.Value.ConvertToExtent2d();
                    
                return m_crSurface.NaturalUVDomain;
            }
        }
        
        public override IwExtent2d PeriodicUVDomainUnbounded
        {            
            get
            {
                IwExtent2d domain = m_crSurface.PeriodicUVDomainUnbounded;
                if (m_pExtendedSurface != null)
                {
                    domain = m_pExtendedSurface.PeriodicUVDomainUnbounded;
                }
                return domain;
            }
        }

        //------- Topology, non manifold operations ------
        

        /// <summary>
        /// Reverses the UV space of this surface.  The surface will still be situated
        /// at the exact same coordinates, but any recalculated shading normals will
        /// be reversed.
        /// 
        /// Optionally also reverses the base surface even. This would be very logical
        /// if the underlying surface is a surface of revolution or any other surface type
        /// with a special algorithmic decider for direction of shading normal.
        /// </summary>
        public override void Reverse(IwSrfParamType eSurfParam)
        {
            // Reversing the base surface reverses this surface, since evaluation is derived from
            // the base. The extended surface is kept in step.
            m_crSurface.Reverse(eSurfParam);
            if (m_pExtendedSurface != null)
            {
                m_pExtendedSurface.Reverse(eSurfParam);
            }
            m_dOffsetDistance = -m_dOffsetDistance;
        }


        // allocates 2 new surfaces which reside on separate sides of the split parameter
        // constructs proper curves for the surface boundaries
        public override void SplitAt(double dParam, IwSrfParamType eSurfParam,out IwSurface rpLeftSurface, out IwSurface rpRightSurface)
        {
            // note we do not split the extended version.
            IwSurface left, right;
            // Both halves become owned offsets with the same distance and extension setting.
            m_crSurface.SplitAt(dParam, eSurfParam, out left, out right);
            var pLeft = new IwOffsetSurface(m_dOffsetDistance, left, true);
            pLeft.m_bAllowExtension = m_bAllowExtension;
            left.OwningSurface = pLeft;

            var pRight = new IwOffsetSurface(m_dOffsetDistance, right, true);
            pRight.m_bAllowExtension = m_bAllowExtension;
            right.OwningSurface = pRight;

            if (m_pExtendedSurface != null)
            {
                // This block runs only when an extended surface exists. It re-splits the base
                // surface, not the extended one, as the note above says. The halves stored as
                // extended surfaces are therefore separate splits of the base, and also become
                // owned by the new surfaces.
                m_crSurface.SplitAt(dParam, eSurfParam, out left, out right);
                pLeft.m_pExtendedSurface = left;
                pRight.m_pExtendedSurface = right;
                left.OwningSurface = pLeft;
                right.OwningSurface = pRight;

            }

            rpLeftSurface = pLeft;
            rpRightSurface = pRight;
        }

        public override void SwapUV()
        {
            // The extended surface is swapped even when the base is not owned, which triggers the
            // assert below.
            if (m_pExtendedSurface != null)
            {
                m_pExtendedSurface.SwapUV();
            }
            if (m_bOwnsSurface)
            {
                m_crSurface.SwapUV();
            }
            else
            {
                IwAssert.Fails();
            }
            // Swapping U and V flips the normal of the base surface, so the distance is negated to
            // keep the same geometric side.
            m_dOffsetDistance = -m_dOffsetDistance;
        }

        //-------- Post creation transformations ------------
        /// <summary>
        /// Transforms the surface using crRotateNMove, scaling it by cpScaleVector if it is not NULL
        /// 
        /// Implementation notes: cpScale is a subtle but quite involved beast.  Axes' length is taken to be the reference, so that
        /// for example a surface with a 0.5 length basis of a given axis with will be translated to be 1 long in this axis.  
        /// all shapes will be mashed to fit the new bounding box.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using(EditScoper _ = new EditScoper(this))
            { 
                // The distance is scaled only for a uniform scale. For example, a scale of 2 turns
                // an offset of 3 into 6. A non-uniform scale leaves the distance as it was.
                if (cpOptScale is var optScale && optScale != null)
                {
                    IwVector3d scale = optScale.Value;
                    // offset surf can only be scaled uniformly.
                    if (IwMath.AreSame(scale.x, scale.y) && IwMath.AreSame(scale.x, scale.z))
                    {
                        // right, we scale our offset distance.
                        m_dOffsetDistance = scale.x * m_dOffsetDistance;
                    }
                    else
                    {
                        // can not be scaled.
                        IwAssert.Fails();
                    }
                }
                if (m_pExtendedSurface != null)
                {
                    m_pExtendedSurface.Transform(crRotateNMove, cpOptScale);
                }
                if (m_bOwnsSurface)
                {
                    // A non-owned base surface is never transformed here, because it may be shared
                    // with other objects.
                    m_crSurface.Transform(crRotateNMove, cpOptScale);
                }
                else
                {
                    IwAssert.Fails();
                }
            }
        }
        
        public override void TrimWithDomain(IwExtent2d crTrimInterval)
        {
            using (var _ = new EditScoper(this))
            {
                //the endpoints have to be on inside edge of base surface to be valid.
                IwExtent2d dom = m_crSurface.NaturalUVDomain;
                IwVector3d l_oPoint = default;
                bool bCreateExtended = false;
                // A trim corner outside the base domain, within 1e-10, marks the trim as needing
                // extension. The point evaluated here is not used afterwards.
                if (dom.ContainsPoint2d(crTrimInterval.Min, 1e-10) == false)
                {
                    EvaluatePoint(crTrimInterval.Min, out l_oPoint);
                    bCreateExtended = true;
                }
                if (dom.ContainsPoint2d(crTrimInterval.Max, 1e-10) == false)
                {
                    EvaluatePoint(crTrimInterval.Max, out l_oPoint);
                    bCreateExtended = true;
                }

                if (m_pExtendedSurface != null)
                {
                    m_pExtendedSurface.TrimWithDomain(crTrimInterval);
                }
                if (m_bOwnsSurface)
                {
                    // The base surface is trimmed only when both corners lie inside its domain.
                    // Otherwise it is left whole.
                    if (bCreateExtended == false)
                    {
                        m_crSurface.TrimWithDomain(crTrimInterval);
                    }
                }
                else
                {
                    IwAssert.Fails();
                }
            }

        }


        /**
        * Extends surface given a point, ignores point if inside original surface
        */
        public static void my_extend_surface(IwBSplineSurface pSurface, IwVector2d crBaseSurfSize, IwVector2d crUV,
                                                         bool bIsPeriodicOnU, bool bIsPeriodicOnV, out IwBSplineSurface rpExtended)
        {
            rpExtended = null;
            // Without underlying NURBS data nothing can be extended, and rpExtended stays null.
            if (pSurface.NurbPointer == null)
            {
                IwAssert.Fails();
                return;
            }

            //----------IW Check For Periodic-----------

            IwExtent2d l_oNaturalDomain = pSurface.NaturalUVDomain;
            

            if (bIsPeriodicOnU)
            {
                // Only one period is added or subtracted, so a parameter more than one period
                // outside stays outside.
                if (crUV.x < l_oNaturalDomain.Min.x)
                {
                    crUV.x = crUV.x + crBaseSurfSize.x;
                }
                else if (crUV.x > l_oNaturalDomain.Max.x)
                {
                    crUV.x = crUV.x - crBaseSurfSize.x;
                }
            }
            if (bIsPeriodicOnV)
            {
                if (crUV.y < l_oNaturalDomain.Min.y)
                {
                    crUV.y = crUV.y + crBaseSurfSize.y;
                }
                else if (crUV.y > l_oNaturalDomain.Max.y)
                {
                    crUV.y = crUV.y - crBaseSurfSize.y;
                }
            }

            // if point already inside surface then return
            if (l_oNaturalDomain.ContainsPoint2d(crUV, 1e-10))
            {
                return;
            }
            if (pSurface == null) IwAssert.Fails();

            IwVector2d uvClipped = crUV;

            if (!bIsPeriodicOnU)
            {
                if (uvClipped.x < l_oNaturalDomain.Min.x)
                {
                    double l_dNewUmin = l_oNaturalDomain.Min.x - crBaseSurfSize.x;
                    int i = 0;
                    // The target moves outward in base-size steps until it covers crUV. For
                    // example, a domain of 0..1 with size 1 and u = -2.5 gives -3. The assert
                    // fires after 100 steps, but the loop keeps going.
                    while (uvClipped.x < l_dNewUmin)
                    {
                        l_dNewUmin -= crBaseSurfSize.x;
                        i++;
                        if (i > 100)
                        {
                            IwAssert.Fails();
                        }
                    }
                    uvClipped.x = l_dNewUmin;
                }
                else if (uvClipped.x > l_oNaturalDomain.Max.x)
                {
                    double l_dNewUmax = l_oNaturalDomain.Max.x + crBaseSurfSize.x;
                    int i = 0;
                    while (uvClipped.x > l_dNewUmax)
                    {
                        l_dNewUmax += crBaseSurfSize.x;
                        i++;
                        if (i > 100)
                        {
                            IwAssert.Fails();
                        }
                    }
                    uvClipped.x = l_dNewUmax;
                }
            }
            if (!bIsPeriodicOnV)
            {
                if (uvClipped.y < l_oNaturalDomain.Min.y)
                {
                    double l_dNewVmin = l_oNaturalDomain.Min.y - crBaseSurfSize.y;
                    int i = 0;
                    while (uvClipped.y < l_dNewVmin)
                    {
                        l_dNewVmin -= crBaseSurfSize.y;
                        i++;
                        if (i > 100)
                        {
                            IwAssert.Fails();
                        }
                    }
                    uvClipped.y = l_dNewVmin;
                }
                else if (uvClipped.y > l_oNaturalDomain.Max.y)
                {
                    double l_dNewVmax = l_oNaturalDomain.Max.y + crBaseSurfSize.y;
                    int i = 0;
                    while (uvClipped.y > l_dNewVmax)
                    {
                        l_dNewVmax += crBaseSurfSize.y;
                        i++;
                        if (i > 100)
                        {
                            IwAssert.Fails();
                        }
                    }
                    uvClipped.y = l_dNewVmax;
                }
            }
            {
                var bezierSurface = pSurface.NurbPointer;
                double dNewU = uvClipped.x;
                double dNewV = uvClipped.y;
                //------------
                IwNurbsSurface? extendeSurface;
                IwExtent2d dom = pSurface.NaturalUVDomain;

                // Each direction is tested at the domain midpoint of the other, so U and V are
                // extended independently.
                IwVector2d midSegSamplePt1 = dom.Mid;
                var temp = new IwVector2d(dNewU, midSegSamplePt1.y);
                if (!dom.ContainsPoint2d(temp, 1e-10))
                {
                    bezierSurface.CreateExtendedSurface(IwSrfParamType.UDirection, dNewU, IwContinuityType.GeometricContinuity1, true, out extendeSurface);
                    if (extendeSurface != null)
                    {
                        // The V extension is applied to the already U-extended surface, so a
                        // corner target grows both directions.
                        bezierSurface = extendeSurface;
                    }
                }
                temp = new IwVector2d(midSegSamplePt1.x, dNewV);
                if (!dom.ContainsPoint2d(temp, 1e-10))
                {
                    bezierSurface.CreateExtendedSurface(IwSrfParamType.VDirection, dNewV, IwContinuityType.GeometricContinuity1, true, out extendeSurface);
                    if (extendeSurface != null)
                    {
                        bezierSurface = extendeSurface;
                    }
                }


                rpExtended = new IwBSplineSurface(bezierSurface);



                IwExtent2d extent = rpExtended.NaturalUVDomain;
                IwVector2d dsq = extent.DiagonalVector;
                double dSize = dsq.Length();
                // An extended domain diagonal over 20 times the base size only triggers a warning;
                // the result is still returned.
                if (dSize > 20 * crBaseSurfSize.Length())
                {
                    IwAssert.Warning("Extending Surface Too Much");
                }
            }
        }


        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(m_dOffsetDistance);
            // The reference type is not stored, so ownership is not saved: a reloaded offset keeps
            // its initial m_bOwnsSurface of true, also when the saved one shared its base surface.
            writer.WriteReference(m_crSurface, m_bOwnsSurface ? ERefType.DeletionRef : ERefType.TypedRef);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            m_dOffsetDistance = reader.ReadDouble();
            // The base surface is resolved later through _setSurface. Periodicity is computed in
            // OnInitReferences once the surface is available.
            reader.ReadReference(this, _setSurface);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eOffsetSurface;
        }

        public override bool OnInitReferences()
        {
            if (!base.OnInitReferences()) 
            {
                return false;
            }

            // An unresolved or non-surface reference leaves the base null, and initialization
            // reports failure.
            if (m_crSurface == null) return false;

            if (m_crSurface is IwOffsetSurface offsetSurface)
            {
                m_bIsPeriodicOnU = offsetSurface.m_bIsPeriodicOnU;
                m_bIsPeriodicOnV = offsetSurface.m_bIsPeriodicOnV;
            }
            else
            {
                IwExtent2d l_oDomain = m_crSurface.NaturalUVDomain;
                m_bIsPeriodicOnU = m_crSurface.IsPeriodic(l_oDomain, IwSrfParamType.UDirection);
                m_bIsPeriodicOnV = m_crSurface.IsPeriodic(l_oDomain, IwSrfParamType.VDirection);
            }

            return true;
        }

        private static Action<IwObject, IwObject> _setSurface = (offsetSurface, obj) 
            => ((IwOffsetSurface)offsetSurface).m_crSurface = obj as IwSurface;
        private IwOffsetSurface() { }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwOffsetSurface().Init(reader, opts);
        }
    }
}
