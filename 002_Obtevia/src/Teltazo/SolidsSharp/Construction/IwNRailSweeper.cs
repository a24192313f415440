using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwNRailSweeper : IwSurfaceSweeper
    {

        private int m_lProfileContinuity;
        private int m_lDegreeNeeded = 0;
        private int m_lNumCtrlNeeded = 0;

        public IwNRailSweeper(double d3DTolerance, double dRotationAngleDeg) : base(d3DTolerance, dRotationAngleDeg, 0.0, 0.0)
        {
        }

        // Represents the joints between ares of the rails dependent on the profile parameters

        public void GetProfileBreaks(List<double> rRailBreaks)
        {
            rRailBreaks.Clear();

            for (int ivl = 0; ivl < m_vSweepRails.Count; ivl++)
            {
                var swRail = m_vSweepRails[ivl];
                rRailBreaks.Add(swRail.GetBackwardInterval().Max);
            }
        }

        public IwStatus SetUpNRailSweepCurves(List<IwBSplineCurve> crRails,
                  List<IwSurface> crRailDerivSurfs,
                  int lRailRotationType,
                  IwVector3d  crRailRotationAxis,
                  List<int> crMorphTypes,
                  List<int> crMorphControlPoints,
                  List<int> crMorphFallOffs,
                  List<double> crMorphStrengths,
                  List<int> crRailUsages,
                  List<IwBSplineCurve> crProfiles,
                  List<double> crBackwardBias,
                  List<double> crForwardBias,
                  int lProfileContinuity,
                  bool bClampProfileEndsToRails)
        {
            // At least one rail and one profile are required; empty input fails before any
            // copying.
            if (crRails.Count < 1)
            {
                return IwStatus.Error;
            }

            if (crProfiles.Count < 1)
            {
                return IwStatus.Error;
            }

            var sDerivSurfs = new List<IwSurface>();
            if (crRailDerivSurfs != null)
            {
                sDerivSurfs.AddRange(crRailDerivSurfs);
            }
            var sorterList = new List<double>();
            var sorterTypes = new List<int>();
            var sorterPoints = new List<int>();
            var sorterAttachs = new List<int>();
            var sorterRList = new List<int>();
            // Morph settings are copied so later steps can reorder or edit them without touching
            // the caller's lists.
            sorterList.AddRange(crMorphStrengths);
            sorterTypes.AddRange(crMorphTypes);
            sorterPoints.AddRange(crMorphControlPoints);
            sorterAttachs.AddRange(crMorphFallOffs);
            sorterRList.AddRange(crRailUsages);

            var sRailParameters = new List<double>();
            var sProfileParameters = new List<double>();
            var sRails = new List<IwBSplineCurve>();
            var aSprofiles = new List<IwBSplineCurve>();
            var rBackwardBias = new List<double>();
            var rForwardBias = new List<double>();

            var status = SyncNRailSweepCurves(sDerivSurfs,
                                   crRails,
                                   crProfiles,
                                   crBackwardBias,
                                   crForwardBias,
                                   sRailParameters,
                                   sProfileParameters,
                                   sRails,
                                   aSprofiles,
                                   rBackwardBias,
                                   rForwardBias,
                                   lProfileContinuity,
                                   bClampProfileEndsToRails);

            if (status != IwStatus.Success)
            {
                return IwStatus.Error;
            }

            IwVector3d vMinPnt, vMaxPnt;
            sRails[0].GetEnds(out vMinPnt, out vMaxPnt);
            // Tolerance grows with the first rail's chord length and coordinate size, so clamping
            // works at any model scale; e.g. ends 10 apart with max coordinate 100 give 0.00001 *
            // 111 = 0.00111.
            double eps = 0.00001 * (1.0 + vMinPnt.DistanceBetween(vMaxPnt) + vMaxPnt.MaxDimension);
            IwBSplineCurve.ClampCurveEnds(sRails, eps);

            // The first synced profile's interval is the profile domain, so sync must leave at
            // least one profile.
            status = CreateNRailSweepCurves(sRails,
                                aSprofiles,
                                sDerivSurfs,
                                aSprofiles[0].NaturalInterval,
                                sRailParameters,
                                sProfileParameters,
                                lRailRotationType, crRailRotationAxis,
                                sorterTypes,
                                sorterPoints,
                                sorterAttachs,
                                sorterList,
                                sorterRList,
                                rBackwardBias,
                                rForwardBias,
                                lProfileContinuity);

            if (status != IwStatus.Success)
            {
                return IwStatus.Error;
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// If distribution of profile parameters is set when last elements are less then previous or hate deviation then such problem
        /// profile curve is romoved.
        /// </summary>
        private static IwStatus RemoveProblemParameterProfiles(List<double> sParams, List<IwBSplineCurve> crvs)
        {
            // Parameters and curves are removed in pairs, so both lists must line up one to one.
            if (sParams.Count != crvs.Count)
            {
                return IwStatus.Error;
            }

            var indexOfIterationsToBeRemoved = new List<int>();
            var lastElem = sParams.Count - 1;
            // Stops at index 2, so the first two parameters are never dropped by this pass, even
            // if out of order.
            for (int i = lastElem; i > 1; i--)
            {
                double next = sParams[i];
                double prev = sParams[i - 1];
                // A parameter smaller than its predecessor breaks the increasing order the sweep
                // needs; that profile is dropped with its curve.
                if (next < prev)
                {
                    indexOfIterationsToBeRemoved.Add(i);  //save iteration num to remove
                }
            }
            // do the removing job
            for (var i = 0; i < indexOfIterationsToBeRemoved.Count; i++)
            {
                var id = indexOfIterationsToBeRemoved[i];
                sParams.RemoveAt(id);
                crvs.RemoveAt(id);
            }

            // also remove if two profiles are at the same position, so there is a weight of 0 betwin them
            lastElem = sParams.Count - 1;
            // Walks backwards so that removing at i or i-1 leaves the indices still to be visited
            // unchanged.
            for (int i = lastElem; i > 0; i--)
            {
                double next = sParams[i];
                double prev = sParams[i - 1];
                // if two neighbour profiles are at the same position
                if (Math.Abs(next - prev) <= 1e-08)
                {
                    if (i == lastElem)  // if these are last two, then keep the last one
                    {
                        sParams.RemoveAt(i - 1);
                        crvs.RemoveAt(i - 1);
                    }
                    else
                    {
                        sParams.RemoveAt(i);
                        crvs.RemoveAt(i);
                    }
                }
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// Start points count as the same within a squared distance of 1e-10, that is a distance of
        /// 1e-5.
        /// </summary>
        private static bool IsCurvesSameStartPnts(IwBSplineCurve crv1, IwBSplineCurve crv2)
        {
            bool StartPntsSame = false;
            IwVector3d sPnt1;
            crv1.EvaluatePoint(crv1.NaturalInterval.Min, out sPnt1);
            IwVector3d sPnt2;
            crv2.EvaluatePoint(crv2.NaturalInterval.Min, out sPnt2);

            if (sPnt1.DistanceBetweenSquared(sPnt2) <= 1e-10)
            {
                StartPntsSame = true;
            }
            return StartPntsSame;
        }

        /// <summary>
        /// Copies the inputs, adds a closing copy for closed rails or profiles, drops profiles at
        /// bad parameters, fixes reversed orientation, then fits profiles and rails to a shared
        /// grid.
        /// </summary>
        private IwStatus SyncNRailSweepCurves(List<IwSurface> crRailDerivSurfs,
                                                  List<IwBSplineCurve> crRails,
                                                  List<IwBSplineCurve> crProfiles,
                                                  List<double> crBackwardBias,
                                                  List<double> crForwardBias,
                                                  List<double>  rRailParameters,
                                                  List<double> rProfileParameters,
                                                  List<IwBSplineCurve> rResultRails,
                                                  List<IwBSplineCurve> rResultProfiles,
                                                  List<double> rBackwardBias,
                                                  List<double> rForwardBias,
                                                  int lProfileContinuity,
                                                  bool bClampProfileEndsToRails)
        {
            // All output lists are cleared first, so the caller's earlier contents never mix with
            // new results.
            rRailParameters.Clear();
            rProfileParameters.Clear();

            rResultRails.Clear();
            rResultProfiles.Clear();
            
            rBackwardBias.Clear();
            rForwardBias.Clear();

            bool isRailPeriodic = false;
            bool isProfilePeriodic = false;

            var aRailDerivSurfs = new List<IwSurface>();
            var aRails = new List<IwBSplineCurve>();
            var aProfiles = new List<IwBSplineCurve>();

            rBackwardBias.AddRange(crBackwardBias);
            rForwardBias.AddRange(crForwardBias);
            
            //Making copy of rail derivative surfs
            for (int i = 0; i < crRailDerivSurfs.Count; i++)
            {
                // Null entries are kept as null so derivative surfaces stay index-aligned with the
                // rails.
                if (crRailDerivSurfs[i] != null)
                {
                    IwSurface pSurface;
                    crRailDerivSurfs[i].Copy(out pSurface);
                    aRailDerivSurfs.Add(pSurface);
                }
                else
                {
                    aRailDerivSurfs.Add(null);
                }
            }

            // Making copy of rail curves
            for (int i = 0; i < crRails.Count; i++)
            {
                // Periodic rails are flagged before copying so a closing profile can be added
                // later.
                if (crRails[i].IsPeriodic(crRails[i].NaturalInterval))
                {
                    isRailPeriodic = true;
                }

                IwBSplineCurve pCurve = new IwBSplineCurve(crRails[i]);
                if (m_bMakeRailsArcLength)
                {
                    pCurve.ReparametrizeWithArcLength();
                }
                aRails.Add(pCurve);
            }

            //  Making copy of profile curves
            for (int i = 0; i < crProfiles.Count; i++)
            {
                if (crProfiles[i].IsClosed(crProfiles[i].NaturalInterval))
                {
                    isProfilePeriodic = true;
                }

                var pCurve = new IwBSplineCurve(crProfiles[i]);
                aProfiles.Add(pCurve);
            }

            IwBSplineCurve pPeriodicProfileCrv = null;
            // A periodic rail needs a second copy of the first profile at the rail's end to close
            // the sweep.
            if (isRailPeriodic)
            {
                // Make synchronization on second profiles to make 2 profiles for periodic profile to guarantee rotation type (optimization reasons)
                aProfiles[0].SyncronizePeriodicCurvesTo(aRails);
                // ref to the last profile to make copy after it (if the curve was periodic)
                pPeriodicProfileCrv = new IwBSplineCurve(aProfiles[0]);
            }

            IwBSplineCurve pPeriodicRailCrv = null;
            IwSurface pPeriodicRailDerivSrf = null;
            if (isProfilePeriodic)
            {
                // Make synchronization on second profiles to make 2 profiles for periodic profile to guarantee rotation type (optimization reasons)
                aRails[0].SyncronizePeriodicCurvesTo(aProfiles);
                // ref to the last profile to make copy after it (if the curve was periodic)
                if (!IsCurvesSameStartPnts(aRails[0], aRails[aRails.Count - 1]))
                {
                    pPeriodicRailCrv = new IwBSplineCurve(aRails[0]);
                    if (aRailDerivSurfs.Count > 0) // if not empty
                    {
                        if (aRailDerivSurfs[0] != null) // if not undefined
                        {
                            aRailDerivSurfs[0].Copy(out pPeriodicRailDerivSrf);
                        }
                    }
                }
            }

            // Synchronizing profile curve and all rail curves
            IwBSplineCurve pIvlRefProfile = null;
            IwBSplineCurve pIvlRefRail = null;
            
            // to make 3d grid points syncronization with compareble profile parameters
            for (int i = 0; i < aProfiles.Count; i++)
            {
                if (!aProfiles[i].IsDegenerate())
                {
                    pIvlRefProfile = aProfiles[i]; //select first non degenarate curve as a 
                    break;
                }
            }

            for (int i = 0; i < aRails.Count; i++)
            {
                if (!aRails[i].IsDegenerate())
                {
                    pIvlRefRail = aRails[i];
                    break;
                }
            }

            // Grid sync needs a non-degenerate reference in both directions.
            if (pIvlRefProfile == null || pIvlRefRail == null)
            {  // if all of the curves are degenerate
                return IwStatus.Error;
            }

            pIvlRefProfile.GetCrossCurvesParameters(aRails, rProfileParameters);
            pIvlRefRail.GetCrossCurvesParameters(aProfiles, rRailParameters);

            // Each call removes items from both the parameter list and its curve list, keeping the
            // two aligned.
            IwStatus status = RemoveProblemParameterProfiles(rRailParameters, aProfiles);  // other way iteration points are duplicated
            if (status != IwStatus.Success)
            {
                return IwStatus.Error;
            }

            status = RemoveProblemParameterProfiles(rProfileParameters, aRails);  // other way iteration points are duplicated
            if (status != IwStatus.Success)
            {
                return IwStatus.Error;
            }
            
            // if curves has only 1 parameter and this parameter is closer to to max then profiled is laid the wrong way - reverse it
            if (rProfileParameters.Count == 1)
            {
                IwExtent1d pProfileInterval = aProfiles[0].NaturalInterval;
                // Reversal happens only when profile ends are clamped to rails. The
                // non-short-circuit & evaluates both sides; the result is the same as &&.
                if (rProfileParameters[0] > pProfileInterval.Evaluate(0.5) & bClampProfileEndsToRails)
                {
                    aProfiles[0].ReverseParameterization(pProfileInterval, ref pProfileInterval);
                    if (pPeriodicProfileCrv != null)
                    {
                        IwExtent1d pCrvExt = pPeriodicProfileCrv.NaturalInterval;
                        pPeriodicProfileCrv.ReverseParameterization(pCrvExt, ref pCrvExt);
                    }
                }
            }

            // The closing profile sits at the rail's maximum parameter and takes the first
            // profile's biases, so both ends of the closed sweep match.
            if (pPeriodicProfileCrv != null)
            {
                aProfiles.Add(pPeriodicProfileCrv);
                rRailParameters.Add(aRails[0].NaturalInterval.Max);  // add maximal possible parameter of the end of the interval
                rBackwardBias.Add((rBackwardBias[0])); // to be connected to the upper profile need to hace the same backward bias
                rForwardBias.Add(rForwardBias[0]); // to be connected to the upper profile need to hace the same forward bias
            }

            if (pPeriodicRailCrv != null)
            {
                aRails.Add(pPeriodicRailCrv);
                rProfileParameters.Add(aProfiles[0].NaturalInterval.Max);  // add maximal possible parameter of the end of the interval
                // A derivative surface is appended only when one was copied, so derivative
                // surfaces stay one per rail.
                if (pPeriodicRailDerivSrf != null)  // to make the rotation posiable len of crvs must be equale to lem crvderivsurfs
                {
                    aRailDerivSurfs.Add(pPeriodicRailDerivSrf);
                }
            }

            // if curves has only 1 parameter and this parameter is closer to to max then rail is laid the wrong way - reverse it
            if (rRailParameters.Count == 1)
            {
                IwExtent1d pRailInterval = aRails[0].NaturalInterval;

                if (rRailParameters[0] > pRailInterval.Evaluate(0.5))
                {
                    // reverse the periodic rail copy
                    if (pPeriodicRailCrv != null)
                    {
                        IwExtent1d pCrvExt = pPeriodicRailCrv.NaturalInterval;
                        pPeriodicRailCrv.ReverseParameterization(pCrvExt, ref pCrvExt);
                    }

                    // reverse the rail
                    aRails[0].ReverseParameterization(pRailInterval, ref pRailInterval);
                }
            }

            // With several rails the outer ones are pinned to the profile's exact ends, so the
            // surface spans the whole profile.
            if (aRails.Count > 1)
            {
                rProfileParameters[0] = aProfiles[0].NaturalInterval.Min;
                rProfileParameters[rProfileParameters.Count - 1] = aProfiles[0].NaturalInterval.Max;
            }

            IwExtent1d pDomain = aRails[0].NaturalInterval;
            // Profiles are synced first; the rails are then synced against the resulting first
            // profile's domain.
            IwBSplineCurve.SyncronizeGridByMinimize(aProfiles, aRails, pDomain, rProfileParameters, bClampProfileEndsToRails, m_lProfileReApproxCtrlPoints, lProfileContinuity, rResultProfiles);

            IwExtent1d pRefDomain = rResultProfiles[0].NaturalInterval;
            IwBSplineCurve.SyncronizeGridByMinimize(aRails, rResultProfiles, pRefDomain, rRailParameters, false, 0, 0, rResultRails);


            // Extra perpendicular sync runs only for small setups: fewer than three rail
            // parameters, fewer than three rails, and a positive division count.
            if (rRailParameters.Count < 3 && m_lSyncronizeDivisions > 0 && aRails.Count < 3)  // and there is left a time to make it sync -limited by the m_lSyncronizeDivisions
            {
                // to make paths more intermediated
                var tempResultRails = new List<IwBSplineCurve>();
                tempResultRails.AddRange(rResultRails);
                rResultRails.Clear();
                IwBSplineCurve.SyncronizeByPurpendiculars(tempResultRails, m_lSyncronizeDivisions, rResultRails);
            }

            crRailDerivSurfs.Clear();
            crRailDerivSurfs.AddRange(aRailDerivSurfs);

            return IwStatus.Success;
        }

        /// <summary>
        /// Builds the sweep rails and profiles, snaps rail parameters to the rail ends, and works
        /// out the degree and control point count the profile pieces must have.
        /// </summary>
        private IwStatus CreateNRailSweepCurves(List<IwBSplineCurve> sRails,
                                        List<IwBSplineCurve> sProfiles,
                                        List<IwSurface> sDerivSurfs,
                                        IwExtent1d ProfileIvl,
                                        List<double> sRailParameters,
                                        List<double> sProfileParameters,
                                        int lRailRotationType, IwVector3d RailRotationAxis,
                                        List<int> sMorphTypes,
                                        List<int> sMorphControlPoints,
                                        List<int> sMorphFallOffs,
                                        List<double> sMorphStrengths,
                                        List<int> sRailUsages,
                                        List<double> sBackwardBias,
                                        List<double> sForwardBias,
                                        int lProfileContinuity)
        {
            IwBSplineCurve pRail = null;
            IwBSplineCurve pProf = null;

            for (int i = 0; i < sProfiles.Count; i++)
            {
                if (!sProfiles[i].IsDegenerate())
                {
                    pProf = sProfiles[i];
                    break;
                }
            }

            for (int i = 0; i < sRails.Count; i++)
            {
                if (!sRails[i].IsDegenerate())
                {
                    pRail = sRails[i];
                    break;
                }
            }

            if (pRail == null || pProf == null)
            {// all are degenerate
                return IwStatus.Error;
            }

            CreateRails(sRails, sDerivSurfs, pProf.NaturalInterval,
                                    sProfileParameters,
                                    lRailRotationType, RailRotationAxis,
                                    sMorphTypes, sMorphControlPoints,
                                    sMorphFallOffs, sMorphStrengths, sRailUsages);

            IwExtent1d rRailExt = sRails[0].NaturalInterval;
            // Snap rail params lying near the start and end to the rail ends
            double railLenEps = rRailExt.Length;
            // Snaps within 1/30 of the rail's parameter length; e.g. on a rail of length 30, a
            // parameter within 1.0 of the start becomes the start.
            if (Math.Abs(sRailParameters[0] - rRailExt.Min) < railLenEps / 30.0)
            {
                sRailParameters[0] = rRailExt.Min;  
            }                                                                                             
         
            if (Math.Abs(sRailParameters[sRailParameters.Count - 1] - rRailExt.Max) < railLenEps / 30.0)
            {
                ArrayListUtils.RemoveLast<double>(sRailParameters);
                sRailParameters.Add(rRailExt.Max);  // exactly the last rail pos
            }
            
            CreateProfiles(sProfiles, pRail.NaturalInterval, sRailParameters, sBackwardBias, sForwardBias);

            m_lProfileContinuity = lProfileContinuity;

            // calculate resulted surface order
            int lMaxMorph = GetMaxMorph();  
            
            // More morphing or higher profile continuity raises the pair together: degree 3 with
            // 2, 4 then 6 control points, degree 5 with 6, degree 7 with 8.
            int lDsm = 2; //DSM last arg 

            int dOverride = 3; //D last arg 
            if (lMaxMorph > 0 || m_lProfileContinuity > 0)
            {
                lDsm = 4;
            }
            
            // Later checks overwrite earlier ones, so the highest matching threshold decides.
            if (lMaxMorph > 3 || m_lProfileContinuity > 1)
            {
                lDsm = 6;
                dOverride = 5;
            }
            
            if (lMaxMorph > 5 || m_lProfileContinuity > 2)
            {
                lDsm = 8;
                dOverride = 7;
            }

            // If the first or last parameter is not at the rail end, add the rail end
            if (!IwMath.AreSame(sRailParameters[0], rRailExt.Min))
            {
                // A single profile always sweeps the full rail; with several, the ends are added
                // only when sweeping to rail ends is enabled.
                if (sProfiles.Count == 1)
                {
                    sRailParameters.Insert(0, rRailExt.Min);
                }
                else if (m_bSweepToEndsOfRails)
                {
                    sRailParameters.Insert(0, rRailExt.Min);
                }
            }

            if (!IwMath.AreSame(sRailParameters[sRailParameters.Count - 1], rRailExt.Max))
            {
                if (sProfiles.Count == 1)
                {
                    sRailParameters.Add(rRailExt.Max);
                }
                else if (m_bSweepToEndsOfRails)
                {
                    sRailParameters.Add(rRailExt.Max);
                }
            }

            m_vParameters.Clear();
            m_vParameters.AddRange(sRailParameters);
            m_lDegreeNeeded = dOverride;
            m_lNumCtrlNeeded = lDsm;
            // The right rail is set only when there is more than one sweep rail; otherwise it
            // keeps its earlier value.
            m_pLeftRail = m_vSweepRails[0];

            if (m_vSweepRails.Count > 1)
            {
                m_pRightRail = m_vSweepRails[m_vSweepRails.Count - 1];
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// Output has one slot per parameter and stays all null when there are no rails or no
        /// profile.
        /// </summary>
        public override void
        SweepProfile(IwSweepProfile cpProfile, List<double> crParameters, bool bForwardDirection, List<IwBSplineCurve> rSweptProfiles)
        {
            rSweptProfiles.Clear();

            for (int i = 0; i < crParameters.Count; i++)
            {
                rSweptProfiles.Add(null);
            }

            if (m_vSweepRails.Count == 0)  // if rail vec is empty
            {
                return;
            }

            if (cpProfile == null) // profile undefined so ret null
            {
                return;
            }

            // Split the profile out from breaks
            var aProfileBreaks = new List<double>(32);
            // Profile breaks come from each sweep rail's backward interval end, one per rail.
            GetProfileBreaks(aProfileBreaks);

            // Get continuities
            var aProfileBreakContinuities = new List<IwContinuityType>();
            cpProfile.m_p3DCurve.ContinuitiesAtParameters(aProfileBreaks, aProfileBreakContinuities);

            // breaks are at zero but if the last break of profile is the same as the end of the prof (does not)
            // then the will exist 1 extra break to be ignored in continues
            var aProfPieces = new List<IwCurve>(32);
            cpProfile.m_p3DCurve.CreateByBreakingCurve(aProfileBreaks, aProfPieces);


            var aBsplineProfPieces = new List<IwBSplineCurve>();
            ArrayListUtils.Append<IwBSplineCurve, IwBSplineCurve, IwCurve>(aBsplineProfPieces, aProfPieces);
            // Pieces are raised to a common degree and control count so neighbouring strips can be
            // joined.
            FixDegreeKnotsOfCurves(m_lDegreeNeeded, m_lNumCtrlNeeded, aBsplineProfPieces);

            aProfPieces.Clear();
            ArrayListUtils.Append<IwCurve, IwCurve, IwBSplineCurve>(aProfPieces, aBsplineProfPieces);

            var orientedStrip = new List<IwBSplineCurve>(32);

            var sweptProfile = new List<IwBSplineCurve>(32);

            bool IsProfStartInertValProf = false;
            var profDomain = aProfPieces[0].NaturalInterval;
            // A first break not at the profile start means the first piece lies outside the rails
            // and is swept along the first rail alone.
            if (!IwMath.AreSame(aProfileBreaks[0], profDomain.Min))
            {
                IsProfStartInertValProf = true;
            }


            bool IsProfEndInertValProf = false;
            var profEndDomain = aProfPieces[aProfPieces.Count - 1].NaturalInterval;
            // Likewise, a last piece past the final break is swept along the last rail alone.
            if (!IwMath.AreSame(aProfileBreaks[aProfileBreaks.Count - 1], profEndDomain.Max))
            {
                IsProfEndInertValProf = true;
            }
            
            int iStripSize = 0;
            for (int i = 0; i < aProfPieces.Count; i++)
            {
                var pInPiece = (IwBSplineCurve)aProfPieces[i];
                var eContType = i < aProfileBreakContinuities.Count ? aProfileBreakContinuities[i] : IwContinuityType.Failed;  //gives continuity value
                IwContinuityType eNextContType = IwContinuityType.Failed; //given default continuity value
                // The last piece has no following break, so its next continuity stays Failed.
                if (i + 1 < aProfileBreakContinuities.Count) // and if the code is in the region
                {
                    eNextContType = aProfileBreakContinuities[i + 1];
                }

                // start to validate with outer start rail sweep
                if (i == 0 & IsProfStartInertValProf)
                {
                    SweepProfileCurve(pInPiece, m_vSweepRails[0], null, cpProfile.m_vMaxIvl, cpProfile.m_vMinIvl, crParameters, bForwardDirection, orientedStrip);
                }
                else if (i == aProfPieces.Count - 1 & IsProfEndInertValProf)
                {
                    SweepProfileCurve(pInPiece, m_vSweepRails[m_vSweepRails.Count - 1], null, cpProfile.m_vMaxIvl, cpProfile.m_vMinIvl, crParameters, bForwardDirection, orientedStrip);
                }
                else
                {   //if one of two rails cover sweeping profile curve
                    
                    int iRail = IsProfStartInertValProf ? i - 1 : i;
                    // check whether last index of the rail vector is correct with index SweepRail
                    if ((iRail + 1) >= m_vSweepRails.Count)
                    {
                        IwAssert.Fails();  // last index of PieceProf is greater then last index of Ref and normal rail curve
                    }

                    SweepProfileCurve(pInPiece, m_vSweepRails[iRail], m_vSweepRails[iRail + 1], cpProfile.m_vMaxIvl, cpProfile.m_vMinIvl, crParameters, bForwardDirection, orientedStrip);
                }

                // Every strip must have as many curves as the first, or the strips cannot be
                // joined.
                if (iStripSize == 0)
                {
                    iStripSize = orientedStrip.Count;
                }
                else
                {
                    if (iStripSize != orientedStrip.Count)
                    {
                        IwAssert.Fails();
                    }
                }
                 

                sweptProfile.AddRange(orientedStrip);
            }

            JoinAndCleanStrips(sweptProfile, iStripSize, aProfileBreakContinuities, rSweptProfiles);
        }
    }
}
