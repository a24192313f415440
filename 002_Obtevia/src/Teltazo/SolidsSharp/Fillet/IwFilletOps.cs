/*
 * Manages sets of edge fillets. Each CFilletSet holds cross-section, solver and radius-law
 * settings along with the CFilletTarget edges they apply to. Sets can be saved to and restored
 * from a "Key=value" text file. WriteToFile writes every value in a fixed order, and ReadFromFile
 * reads them back by position using ReadNextValue, so the two must change together.
 * FindAndExtractLoopEdges moves a matching target from the existing sets into a new set for one
 * tangent edge string. ProcessFilletSets2 maps each active set to a surface generator and a
 * solver, loads them into an IwFilletExecutive, then builds corners and runs the filleting. Target
 * edge ids are indices into the list that IwBrep.GetEdges fills, so that order must be the same
 * when ids are stored and when they are used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// One place a fillet is applied, persisted through serialization and the text file;
    /// ProcessFilletSets2 accepts only Edge targets and throws for any other object type.
    /// </summary>
    [Serializable()]
    public class CFilletTarget
    {
        /// <summary>
        /// Attribute that FindAndExtractLoopEdges also attaches to the edge; WriteToFile does not
        /// save it, so a target read from file has none.
        /// </summary>
        private IwFilletAttribute m_pTagAttr;
        public FilletObjectType m_lObjectType;
        /// <summary>
        /// Index into the brep's GetEdges list; ProcessFilletSets2 skips a target whose index is
        /// negative or not below the edge count.
        /// </summary>
        public int m_lEdgeID;
        /// <summary>
        /// This field and m_eEdgeOrientationInString are neither written nor read by the file
        /// routines, so after ReadFromFile they keep their constructor defaults.
        /// </summary>
        public int m_lEdgeSelected;
        public IwOrientationType m_eEdgeOrientationInString;
        public int m_lVertexID;
        /// <summary>
        /// Used only for variable-radius sets, where it is projected onto the edge curve to choose
        /// the law direction.
        /// </summary>
        public IwVector3d m_vSelectionPoint;
        /// <summary>
        /// StartLaw and EndLaw form the extent of the radius law curve; the defaults give the full
        /// 0 to 1 range.
        /// </summary>
        public double m_dStartLaw;
        public double m_dEndLaw;
        /// <summary>
        /// These display lists are NonSerialized, so they come back null after deserialization; the
        /// properties below create them on first access.
        /// </summary>
        [NonSerialized()] public List<IwCircle> m_displayCurves;
        [NonSerialized()] public List<bool> m_hasGizmo;
        [NonSerialized()] public List<IwVector3d> m_colors;
        [NonSerialized()] public List<int> m_variableRadiusIndex;

        public List<IwCircle> DisplayCurves
        {
            get
            {
                if (m_displayCurves == null)
                    m_displayCurves = new List<IwCircle>();
                return m_displayCurves;
            }
        }

        public List<bool> HasGizmo
        {
            get
            {
                if (m_hasGizmo == null)
                    m_hasGizmo = new List<bool>();
                return m_hasGizmo;
            }
        }

        public List<IwVector3d> Colors
        {
            get
            {
                if (m_colors == null)
                    m_colors = new List<IwVector3d>();
                return m_colors;
            }
        }

        public List<int> VariableRadiusIndex
        {
            get
            {
                if (m_variableRadiusIndex == null)
                    m_variableRadiusIndex = new List<int>();
                return m_variableRadiusIndex;
            }
        }

        /// <summary>
        /// A new target is a Vertex, and ProcessFilletSets2 throws for that type, so m_lObjectType
        /// must be set to Edge before processing.
        /// </summary>
        public CFilletTarget()
        {
            m_lObjectType = FilletObjectType.Vertex;
            m_vSelectionPoint = new IwVector3d(0, 0, 0);
            m_lEdgeID = 0;
            m_lEdgeSelected = 0;
            m_lVertexID = 0;
            m_dStartLaw = 0.0;
            m_dEndLaw = 1.0;
            m_eEdgeOrientationInString = IwOrientationType.SameOrientation;
        }

        /// <summary>
        /// Copies the persisted fields and clones the tag attribute with CloneUtils.CloneT; the
        /// display lists are not copied and start out empty through the lazy properties.
        /// </summary>
        public CFilletTarget(CFilletTarget orig)
        {
            m_lObjectType = orig.m_lObjectType;
            m_vSelectionPoint = orig.m_vSelectionPoint;
            m_lEdgeID = orig.m_lEdgeID;
            m_lEdgeSelected = orig.m_lEdgeSelected;
            m_eEdgeOrientationInString = orig.m_eEdgeOrientationInString;
            m_lVertexID = orig.m_lVertexID;
            m_dStartLaw = orig.m_dStartLaw;
            m_dEndLaw = orig.m_dEndLaw;
            m_pTagAttr = null;
            if (orig.m_pTagAttr != null)
            {
                m_pTagAttr = CloneUtils.CloneT(orig.m_pTagAttr);
            }
        }

        public IwFilletAttribute GetTagAttribute()
        {
            return m_pTagAttr;
        }

        public void SetTagAttribute(IwFilletAttribute pAttr)
        {
            m_pTagAttr = pAttr;
        }
    }

    /// <summary>
    /// A group of targets that share one cross section, solver and radius law; constant radius and
    /// constant distance read only m_vRadii[0], while variable radius pairs m_vRadii with
    /// m_vParameters.
    /// </summary>
    [Serializable()]
    public class CFilletSet
    {
        /// <summary>
        /// ProcessFilletSets2 skips inactive sets entirely.
        /// </summary>
        public bool m_bActive;
        public bool m_bEvaluateFilletsNow;
        public FilletCrossSectionType m_lCrossSectionType;
        /// <summary>
        /// Read only by the G1, G2 and G3 blend-curve cross sections.
        /// </summary>
        public double m_dBlendScale;
        public FilletShapeType m_lSolverType;
        public FilletLawBlending m_lLawBlendingType;
        public List<double> m_vRadii;
        public List<double> m_vParameters;
        public List<CFilletTarget> m_vTargets;
        public bool m_bModified;

        /// <summary>
        /// Deep copy: the radius and parameter lists and every target are duplicated, so later
        /// edits to the copy leave crOrig unchanged; m_bModified is reset to false.
        /// </summary>
        public CFilletSet(CFilletSet crOrig)
        {
            m_bActive = crOrig.m_bActive;
            m_bEvaluateFilletsNow = crOrig.m_bEvaluateFilletsNow;
            m_lCrossSectionType = crOrig.m_lCrossSectionType;
            m_dBlendScale = crOrig.m_dBlendScale;
            m_lSolverType = crOrig.m_lSolverType;
            m_lLawBlendingType = crOrig.m_lLawBlendingType;
            m_vRadii = new List<double>(crOrig.m_vRadii);
            m_vParameters = new List<double>(crOrig.m_vParameters);
            m_vTargets = new List<CFilletTarget>();
            foreach (var target in crOrig.m_vTargets)
            {
                m_vTargets.Add(new CFilletTarget(target));
            }

            m_bModified = false;
        }

        /// <summary>
        /// An active set with edge targets needs at least one radius before processing;
        /// ProcessFilletSets2 throws on an empty m_vRadii.
        /// </summary>
        public CFilletSet()
        {
            m_bActive = false;
            m_bEvaluateFilletsNow = false;
            m_lCrossSectionType = FilletCrossSectionType.CircularArc;
            m_dBlendScale = 1.5;
            m_lSolverType = FilletShapeType.ConstantRadius;
            m_lLawBlendingType = FilletLawBlending.InterpolateRadii;
            m_vRadii = new List<double>();
            m_vParameters = new List<double>();
            m_vTargets = new List<CFilletTarget>();
            m_bModified = false;
        }

        /// <summary>
        /// Summarises the set as solver code, first radius (plus last radius for variable radius)
        /// and target count. For example, variable radius with radii 2, 3, 5 and four targets gives
        /// "VR=2,5, #E=4". With no radii the result is an empty string. The doubles here use the
        /// current culture, not the invariant one.
        /// </summary>
        public string ToListBoxString()
        {
            var pStringBuilder = new StringBuilder();
            
            if (m_lSolverType == FilletShapeType.VariableRadius)
            {
                if (m_vRadii.Count > 0)
                    pStringBuilder.AppendFormat("VR={0},{1}, #E={2}", m_vRadii[0], m_vRadii[m_vRadii.Count-1],
                        m_vTargets.Count);
            }
            else if (m_lSolverType == FilletShapeType.ConstantDistance)
            {
                if (m_vRadii.Count > 0)
                    pStringBuilder.AppendFormat("CD={0}, #E={1}", m_vRadii[0], m_vTargets.Count);
            }
            else
            {
                if (m_vRadii.Count > 0)
                    pStringBuilder.AppendFormat("CR={0}, #E={1}", m_vRadii[0], m_vTargets.Count);
            }

            return pStringBuilder.ToString();
        }

        /// <summary>
        /// Moves the first target found on the edge string through pEdgeOfLoop into a new set built
        /// with the settings of the set it came from. It returns true when a target is moved, and
        /// false when rFilletSet is empty or nothing matches. On success, every edge of the string
        /// is appended to rProcessedEdge.
        /// </summary>
        public static bool FindAndExtractLoopEdges(IwBrep pTargetBrep, IwEdge pEdgeOfLoop,
            List<CFilletSet> rFilletSet, List<IwEdge> rProcessedEdge,
            out CFilletSet rpNewFilletSet)
        {
            rpNewFilletSet = null;
            if (rFilletSet.Count == 0)
            {
                return false;
            }

            // find all edges in solid, needed to match EdgeIds
            var pBrepEdges = new List<IwEdge>();
            // Target edge ids are positions in this list, so each loop edge is mapped to an id
            // with IndexOf below.
            pTargetBrep.GetEdges(pBrepEdges);

            var pEdgeLoop = new List<IwEdge>();
            var pOrientation = new List<IwOrientationType>();
            // pEdgeLoop is filled by FindTangentEdgeString, starting from pEdgeOfLoop with 3.0 as
            // its first argument.
            pEdgeOfLoop.FindTangentEdgeString(3.0,
                pEdgeLoop, pOrientation);

            var lNumTargetsFound = 0;
            var bIsFilletFound = false;
            
            // move from back to fron to simplify removing items
            for (var filletSet = rFilletSet.Count; filletSet > 0 && bIsFilletFound == false; filletSet--)
            {
                if (rFilletSet.Count == 0)
                {
                    return true;
                }

                var lFilletIndex = filletSet - 1;
                var pCurFilletSet = rFilletSet[lFilletIndex];
                // iterate over all edges in edge loop of pEdgeOfLoop
                for (int i = 0; i < pEdgeLoop.Count; i++)
                {
                    var pEdge = pEdgeLoop[i];
                    // IndexOf gives -1 when the loop edge is not in the brep edge list.
                    var lBrepEdgeId = pBrepEdges.IndexOf(pEdge);

                    // iterate over all targets in the filletset
                    for (int j = 0; j < pCurFilletSet.m_vTargets.Count; j++)
                    {
                        var pTarget = pCurFilletSet.m_vTargets[j];
                        // if the target is located somewhere on the edge loop,
                        // then copy the whole fillet set
                        if (pTarget.m_lEdgeID == lBrepEdgeId)
                        {
                            // The new set inherits all settings of the source set, including radii
                            // and parameters, but starts with an empty target list.
                            if (rpNewFilletSet == null)
                            {
                                // create a new file target and remove all targets
                                rpNewFilletSet = new CFilletSet(pCurFilletSet);
                                rpNewFilletSet.m_vTargets.Clear();
                            }

                            //lastly we add the found target to the new fillet set
                            rpNewFilletSet.m_vTargets.Add(pTarget);
                            // An attribute with id 0 is attached to the edge and stored on the
                            // target, linking the two; lNumTargetsFound is 0 here because the
                            // search ends after the first match.
                            var pAttribute = new IwFilletAttribute(0, FilletTags.FilletEdgesId);
                            pEdge.AddAttribute(pAttribute);
                            rpNewFilletSet.m_vTargets[lNumTargetsFound].SetTagAttribute(pAttribute);
                            lNumTargetsFound++;
                            // and remove it from the current fillet target set
                            pCurFilletSet.m_vTargets.RemoveAt(j);
                            if (pCurFilletSet.m_vTargets.Count == 0)
                            {
                                rFilletSet.RemoveAt(lFilletIndex);
                            }

                            bIsFilletFound = true;
                            break;
                        }
                    }

                    if (bIsFilletFound)
                    {
                        break;
                    }
                }
            }

            // Loop edges are marked as processed only when a target was actually moved.
            if (bIsFilletFound)
            {
                rProcessedEdge.AddRange(pEdgeLoop);
            }

            return bIsFilletFound;
        }

        /// <summary>
        /// Writes a header line with the total set count, start, count, both merge flags, accuracy
        /// and the bevel flag. A block per set follows, with its flags, enum values, radius and
        /// parameter counts, the R and P values, and then one two-line entry per target. Booleans
        /// are written as 1 or 0. ReadFromFile expects exactly this order of "=" values.
        /// </summary>
        public static void WriteToFile(string pFileName, List<CFilletSet> rFilletSet,
            int lStartFilletSet, int lNumFilletSet, bool bDoGlobalMerge, bool bDoPartialMerge,
            int iAccuracy, bool bBevelCorners)
        {
            // The false argument makes the writer overwrite an existing file instead of appending.
            var pStreamWriter = new StreamWriter(pFileName, false);

            var lDoGlobalMerge = bDoGlobalMerge ? 1 : 0;
            var lBevelCorners = bBevelCorners ? 1 : 0;
            var lDoPartialMerge = bDoPartialMerge ? 1 : 0;

            pStreamWriter.WriteLine("Total FD={0}, Start FD={1}, Num FD={2}, GlobalMerge={3}, PartialMerge={4}, Accuracy={5}, BevelCorners={6}", rFilletSet.Count, lStartFilletSet, lNumFilletSet, lDoGlobalMerge, lDoPartialMerge, iAccuracy, lBevelCorners);
            for (int i = 0; i < rFilletSet.Count; i++)
            {
                var pCurrentFilletSet = rFilletSet[i];

                // Flags are written as 1 or 0.
                pStreamWriter.WriteLine("\n\nFD#={0} Num Targets={1}, Active={2}, EvaluateFilletsNow={3}", i, pCurrentFilletSet.m_vTargets.Count, pCurrentFilletSet.m_bActive ? 1 : 0, pCurrentFilletSet.m_bEvaluateFilletsNow ? 1 : 0);
                // Enums are written as integers, matching the reader.
                pStreamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "        CrossSectionType={0}, BlendScale={1}, SolverType={2}, LawBlendingType={3}", (int)pCurrentFilletSet.m_lCrossSectionType,
                        pCurrentFilletSet.m_dBlendScale, (int)pCurrentFilletSet.m_lSolverType, (int)pCurrentFilletSet.m_lLawBlendingType));
                // These counts tell the reader how many R= lines and P= lines follow.
                pStreamWriter.WriteLine("        Num Radii={0}  Num Parameters={1}", pCurrentFilletSet.m_vRadii.Count, pCurrentFilletSet.m_vParameters.Count);

                for (int j = 0; j < pCurrentFilletSet.m_vRadii.Count; j++)
                {
                    pStreamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "        R={0}", pCurrentFilletSet.m_vRadii[j]));
                }

                for (int j = 0; j < pCurrentFilletSet.m_vParameters.Count; j++)
                {
                    pStreamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "        P={0}", pCurrentFilletSet.m_vParameters[j]));
                }

                for (int j = 0; j < pCurrentFilletSet.m_vTargets.Count; j++)
                {
                    var pTarget = pCurrentFilletSet.m_vTargets[j];
                    // The leading "j)" has no "=", so the reader skips over it. m_lEdgeSelected,
                    // the orientation and the tag attribute are not saved.
                    pStreamWriter.WriteLine("       {0}) ObjectType={1}, EdgeIndex={2}, VertexIndex={3}", j, (int)pTarget.m_lObjectType,
                            pTarget.m_lEdgeID, pTarget.m_lVertexID);
                    // Produces, for example, "SelectionPoint=1,2.5,0, StartLaw=0, EndLaw=1". The y
                    // and z values have no "=" in front of them, which is why ReadFromFile reads
                    // them with bReadImmediate true.
                    pStreamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "            SelectionPoint={0},{1},{2}, StartLaw={3}, EndLaw={4}", pTarget.m_vSelectionPoint.x, pTarget.m_vSelectionPoint.y,
                            pTarget.m_vSelectionPoint.z, pTarget.m_dStartLaw, pTarget.m_dEndLaw));
                }
            }

            pStreamWriter.Close();
        }

        /// <summary>
        /// With bReadImmediate false, skips characters up to and including the next '=', then
        /// collects characters until a space, comma or newline, which is consumed. '\r' is dropped.
        /// For example, on " Start FD=0, Num FD=2" it returns "0" and leaves the reader after the
        /// comma. With true it collects from the current position at once.
        /// </summary>
        static string ReadNextValue(StreamReader pStrReader, bool bReadImmediate)
        {
            IwAssert.NotNull(pStrReader);
            // The result is built from this whole buffer, so it is 128 characters with '\0' after
            // the value. A value must fit in 128 characters: writing past the buffer throws, and
            // the catch sends that, like any read error, to IwAssert.Fails.
            var p = new char[128];
            var nIndex = 0;
            var bDone = false;
            try
            {
                // At end of stream the loop stops and returns whatever was collected, possibly
                // nothing.
                while (!bDone && pStrReader.Peek() >= 0)
                {
                    var ch = (char) pStrReader.Read();
                    if (!bReadImmediate)
                    {
                        if (ch == '=')
                        {
                            bReadImmediate = true;
                        }
                    }
                    else
                    {
                        switch (ch)
                        {
                            case ' ':
                            case ',':
                            case '\n':
                                bDone = true;
                                break;
                            case '\r':
                                continue;
                            default:
                                p[nIndex++] = ch;
                                break;
                        }
                    }
                }
            }
            catch //General Error handler
            {
                IwAssert.Fails();
            }

            //return string
            return new string(p);
        }

        /// <summary>
        /// Reverses WriteToFile, reading values strictly in the order they were written and
        /// replacing the contents of rFilletSet. Doubles are parsed with the invariant culture,
        /// matching how they were formatted.
        /// </summary>
        public static void ReadFromFile(string pFileName, List<CFilletSet> rFilletSet,
            out int lStartFilletSet, out int lNumFilletSet, out bool bDoGlobalMerge, out bool bDoPartialMerge, out int iAccuracy, out bool bBevelCorners)
        {
            var file = new FileInfo(pFileName);
            var pStreamReader = file.OpenText();

            var numFilletSets = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            lStartFilletSet = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            lNumFilletSet = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            var lDoMerge = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            // A flag counts as true only when the stored value is exactly 1.
            bDoGlobalMerge = lDoMerge == 1;
            lDoMerge = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            bDoPartialMerge = lDoMerge == 1;
            iAccuracy = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            var lBevelCorners = Convert.ToInt32(ReadNextValue(pStreamReader, false));
            bBevelCorners = lBevelCorners == 1;
            // Any sets already in the list are discarded before reading.
            rFilletSet.Clear();

            for (var i = 0; i < numFilletSets; i++)
            {
                var pCurrentFilletSet = new CFilletSet();
                rFilletSet.Add(pCurrentFilletSet);
                // Reads and discards the FD# index that precedes each set.
                ReadNextValue(pStreamReader, false);
                var numTargets = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                // Active is read before EvaluateFilletsNow, as they were written.
                var point = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                pCurrentFilletSet.m_bActive = point == 1;
                point = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                pCurrentFilletSet.m_bEvaluateFilletsNow = point == 1;
                // Enum fields are cast back from the integers WriteToFile stored.
                pCurrentFilletSet.m_lCrossSectionType = (FilletCrossSectionType)Convert.ToInt32(ReadNextValue(pStreamReader, false));
                pCurrentFilletSet.m_dBlendScale = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                pCurrentFilletSet.m_lSolverType = (FilletShapeType)Convert.ToInt32(ReadNextValue(pStreamReader, false));
                pCurrentFilletSet.m_lLawBlendingType = (FilletLawBlending)Convert.ToInt32(ReadNextValue(pStreamReader, false));

                // The radius count comes before the parameter count, and every R value is read
                // before any P value.
                var numRadii = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                var numParams = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                for (var j = 0; j < numRadii; j++)
                {
                    var dValue = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                    pCurrentFilletSet.m_vRadii.Add(dValue);
                }

                for (var j = 0; j < numParams; j++)
                {
                    var dValue = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                    pCurrentFilletSet.m_vParameters.Add(dValue);
                }

                for (var j = 0; j < numTargets; j++)
                {
                    var pTarget = new CFilletTarget();
                    // Each target starts from CFilletTarget defaults, so fields the file does not
                    // hold keep their default values.
                    pTarget.m_lObjectType = (FilletObjectType)Convert.ToInt32(ReadNextValue(pStreamReader, false));
                    pTarget.m_lEdgeID = Convert.ToInt32(ReadNextValue(pStreamReader, false));
                    pTarget.m_lVertexID = Convert.ToInt32(ReadNextValue(pStreamReader, false));

                    // x follows "SelectionPoint=" and ends at a comma; y and z follow that comma
                    // directly with no '=', hence bReadImmediate true.
                    pTarget.m_vSelectionPoint.x = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                    pTarget.m_vSelectionPoint.y = Convert.ToDouble(ReadNextValue(pStreamReader, true), CultureInfo.InvariantCulture);
                    pTarget.m_vSelectionPoint.z = Convert.ToDouble(ReadNextValue(pStreamReader, true), CultureInfo.InvariantCulture);

                    pTarget.m_dStartLaw = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                    pTarget.m_dEndLaw = Convert.ToDouble(ReadNextValue(pStreamReader, false), CultureInfo.InvariantCulture);
                    pCurrentFilletSet.m_vTargets.Add(pTarget);
                }
            }

            pStreamReader.Close();
        }

        /// <summary>
        /// Loads every valid edge target of every active set with an index in [lStartFilletSet,
        /// lStartFilletSet + lNumFilletSet) into one IwFilletExecutive on pBrep. It then creates
        /// corners, applies the optional set-back distance and runs the filleting. Indices past the
        /// end of rFilletSet are skipped. A non-edge target, an unknown cross section or an empty
        /// radius list throws through IwAssert.Throw. Out-of-range edge ids and edges with no
        /// fillet edge use are skipped.
        /// </summary>
        public static void ProcessFilletSets2(IwBrep pBrep, bool bDoGlobalMerge, bool bDoPartialMerge,
            List<CFilletSet> rFilletSet, int lStartFilletSet, int lNumFilletSet, int iAccuracy,
            bool bBevelCorners, double? dOptCornerSetBackDist, bool bWriteDebug, IwFilletErrorInfo pOptFilletErrorInfo)
        {
            // An empty set list or a null brep leaves pBrep untouched.
            if (rFilletSet.Count == 0 || pBrep == null)
            {
                return;
            }

            var dTolerance = pBrep.Tolerance;

            // The solver tolerance is a fraction of the brep tolerance: a tenth with global merge,
            // otherwise a half. For example, 0.01 gives 0.001 or 0.005.
            if (bDoGlobalMerge)
            {
                dTolerance = dTolerance / 10.0;
            }
            else
            {
                dTolerance = dTolerance / 2;
            }

            //Set G1 relative Tolerance
            var dRadiansG1Continuity = 30.0 * Math.PI / 180.0;
            var dRadianSplitTolerance = 2.0 * Math.PI / 180.0;

            // iAccuracy selects the G1 and split angles in degrees: 1 gives 20 and 1.5, 2 gives 40
            // and 4, 3 gives 10 and 1, 4 gives 50 and 6; any other value keeps 30 and 2.
            if (iAccuracy == 1)
            {
                dRadiansG1Continuity = 20 * Math.PI / 180.0;
                dRadianSplitTolerance = 1.5 * Math.PI / 180.0;
            }

            if (iAccuracy == 2)
            {
                dRadiansG1Continuity = 40 * Math.PI / 180.0;
                dRadianSplitTolerance = 4.0 * Math.PI / 180.0;
            }

            if (iAccuracy == 3)
            {
                dRadiansG1Continuity = 10 * Math.PI / 180.0;
                dRadianSplitTolerance = 1.0 * Math.PI / 180.0;
            }

            if (iAccuracy == 4)
            {
                dRadiansG1Continuity = 50 * Math.PI / 180.0;
                dRadianSplitTolerance = 6.0 * Math.PI / 180.0;
            }

            var pFaceList = new List<IwFace>(256);
            pBrep.GetFaces(pFaceList);

            // Memory management - list of fillet (and vertex blend) curves
            var pFilletCurves = new List<IwLawCurve>();

            // The inner loop increments setNum along with filletSet, so afterwards setNum equals
            // the end of the range and the outer increment ends this loop. All sets in the range
            // therefore share this one executive and are filleted together.
            for (var setNum = lStartFilletSet; setNum < lStartFilletSet + lNumFilletSet; setNum++)
            {
                var pSurfaceBlendSIObserver = new IwMakeSurfaceBlendSIH(1.0);

                var pFilletExec = new IwFilletExecutive(pBrep, false, /*bCurvatureEstimationMode=*/false);
                pFilletExec.SetSelfIntersectionHandler(pSurfaceBlendSIObserver);
                pFilletExec.SetDoGlobalMerge(bDoGlobalMerge);
                pFilletExec.SetDoPiecewiseMerge(bDoPartialMerge);

                var pBrepEdges = new List<IwEdge>();
                IwTopology.NewMark();
                // Target edge ids index into this list.
                pBrep.GetEdges(pBrepEdges);

                var pUniformCrossSectSurfGens = new List<IwFilletSurfaceGenerator>();

                for (var filletSet = setNum; filletSet < lStartFilletSet + lNumFilletSet; filletSet++)
                {
                    setNum++; // because we use a for loop we need to increment the counter on a different way
                    // Set indices beyond rFilletSet are skipped rather than rejected.
                    if (filletSet >= rFilletSet.Count)
                    continue;

                    var pCurrentFilletSet = rFilletSet[filletSet];
                    if (pCurrentFilletSet.m_bActive == false) // if this fillet set is not active, continue!
                    continue;

                    // iterate over all targets
                    for (var j = 0; j < pCurrentFilletSet.m_vTargets.Count; j++)
                    {
                        var pTarget = pCurrentFilletSet.m_vTargets[j];

                        if (pTarget.m_lObjectType != FilletObjectType.Edge) // other cases are not supported
                        {
                            IwAssert.Throw(IwThrowExceptions.InvalidData);
                        }

                        //
                        // Check if Edge belongs to the Body and check if it is selectable
                        //
                        if (pTarget.m_lEdgeID < 0 || pTarget.m_lEdgeID >= pBrepEdges.Count)
                        {
                            continue;
                        }

                        // Looks up the fillet edge use for the target edge, passing the split
                        // angle; a null result means no solver is built and the target is skipped.
                        var pUseEdgeUse = IwFilletExecutive.GetFilletEdgeuse(pBrepEdges[pTarget.m_lEdgeID], dRadianSplitTolerance);

                        if (pUseEdgeUse == null) // not a valid target
                        {
                            continue;
                        }

                        var bSameConvexityPartialMergeIfPossible = false;

                        IwFilletSurfaceGenerator pSurfaceGenerator = null;
                        // ApproxArc differs from CircularArc only by passing true as the
                        // generator's first argument; both use 100 times the solver tolerance.
                        if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.ApproxArc)
                        {
                            bSameConvexityPartialMergeIfPossible = true;
                        }

                        if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.ApproxArc
                            || pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.CircularArc)
                        {
                            pSurfaceGenerator = new IwCircularCrossSectionFSG(bSameConvexityPartialMergeIfPossible,
                                dTolerance * 100.0, false, false);
                        }
                        else if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.Chamfer)
                        {
                            pSurfaceGenerator = new IwLinearCrossSectionFSG();
                        }
                        else if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.G1Continuity)
                        {
                            // G1, G2 and G3 share the blend-curve generator, built with the set's
                            // blend scale and continuity order 1, 2 or 3.
                            pSurfaceGenerator = new IwBlendCurveCrossSectionFSG(pCurrentFilletSet.m_dBlendScale, 1);
                        }
                        else if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.G2Continuity)
                        {
                            pSurfaceGenerator = new IwBlendCurveCrossSectionFSG(pCurrentFilletSet.m_dBlendScale, 2);
                        }
                        else if (pCurrentFilletSet.m_lCrossSectionType == FilletCrossSectionType.G3Continuity)
                        {
                            pSurfaceGenerator = new IwBlendCurveCrossSectionFSG(pCurrentFilletSet.m_dBlendScale, 3);
                        }
                        else
                        {
                            IwAssert.Throw(IwThrowExceptions.InvalidData);
                        }

                        // The generator is recorded here before the radius check and before it is
                        // known whether a solver will be built.
                        pUniformCrossSectSurfGens.Add(pSurfaceGenerator);

                        if (pCurrentFilletSet.m_vRadii.Count == 0)
                        {
                            IwAssert.Throw(IwThrowExceptions.InvalidData); // Radius array must not be empty!
                        }

                        // Any solver type other than the three handled below leaves this null, so
                        // the target is not loaded.
                        IwFilletSolver pFilletSolver = null; // define base solver

                        if (pCurrentFilletSet.m_lSolverType == FilletShapeType.ConstantRadius)
                        {
                            // Constant radius and constant distance both use only the first entry
                            // of m_vRadii.
                            var dRadius = pCurrentFilletSet.m_vRadii[0];
                            pFilletSolver = new IwConstantRadiusFS(dTolerance, dRadiansG1Continuity,
                                dRadianSplitTolerance, dRadius,
                                pUseEdgeUse);
                        }
                        else if (pCurrentFilletSet.m_lSolverType == FilletShapeType.ConstantDistance)
                        {
                            var dDistance = pCurrentFilletSet.m_vRadii[0];
                            pFilletSolver = new IwConstantDistanceFS(dTolerance, dRadiansG1Continuity,
                                dRadianSplitTolerance, dDistance, pUseEdgeUse);
                        }
                        else if (pCurrentFilletSet.m_lSolverType == FilletShapeType.VariableRadius)
                        {
                            var pWireEdge = pUseEdgeUse.Edge;
                            var pIwEdgeCrv = pWireEdge.Curve;
                            var pEdgeInterval = pWireEdge.Interval;

                            bool bStat;
                            double dSelectionUPara;
                            double dDropDistance;
                            // Projects the selection point onto the edge curve within the edge
                            // interval at ten times the edge tolerance; bStat reports success and
                            // dSelectionUPara holds the parameter found.
                            pIwEdgeCrv.DropPoint(pEdgeInterval, pTarget.m_vSelectionPoint, null,
                                pWireEdge.Tolerance * 10.0, null, out bStat, out dSelectionUPara, out dDropDistance);

                            // Set to true when the curve part from the interval start to the
                            // projected point is longer than the rest, meaning the point lies
                            // nearer the interval end. For example, halves of 7 and 3 make it
                            // true. If the projection fails it stays false.
                            var bUseReverseParameterization = false;

                            if (bStat)
                            {
                                var firstHalfExtent =
                                    new IwExtent1d(pEdgeInterval.Min, dSelectionUPara, /*bFlipped=*/false);
                                var secondHalfExtent =
                                    new IwExtent1d(dSelectionUPara, pEdgeInterval.Max, /*bFlipped=*/false);
                                var dParamFirstHalfLength =
                                    pIwEdgeCrv.ApproximateLength(firstHalfExtent, /*iOption=*/10);
                                var dParamSecondHalfLength =
                                    pIwEdgeCrv.ApproximateLength(secondHalfExtent, /*iOption=*/10);

                                if (dParamFirstHalfLength > dParamSecondHalfLength)
                                {
                                    bUseReverseParameterization = true;
                                }
                            }

                            // A single parameter is widened to a two-point law over 0 to 1, and
                            // the first radius is appended. One radius r becomes radii [r, r] with
                            // parameters [0, 1]. This rewrites the stored set itself.
                            if (pCurrentFilletSet.m_vParameters.Count == 1)
                            {
                                pCurrentFilletSet.m_vParameters[0] = 0.0;
                                pCurrentFilletSet.m_vParameters.Add(1.0);
                                pCurrentFilletSet.m_vRadii.Add(pCurrentFilletSet.m_vRadii[0]);
                            }

                            IwLawCurve pLawCurve = null;
                            var bOptInvalidLawsForConstantG1 = false;
                            // The law runs over the target's own StartLaw to EndLaw extent.
                            var pLawExtent = new IwExtent1d(pTarget.m_dStartLaw, pTarget.m_dEndLaw);

                            // Exactly two parameters with linear blending give a straight law from
                            // the first radius to the second.
                            if (pCurrentFilletSet.m_vParameters.Count == 2 &&
                                pCurrentFilletSet.m_lLawBlendingType == FilletLawBlending.Linear)
                            {
                                pLawCurve = new IwLinearLawCurve(pCurrentFilletSet.m_vRadii[0],
                                    pCurrentFilletSet.m_vRadii[1], pLawExtent);
                            }
                            else
                            {
                                // On a closed edge, linear blending is replaced in the set itself
                                // by CubicBlendRadii, so later targets of this set and later
                                // writes see the new type.
                                if (pCurrentFilletSet.m_lLawBlendingType == FilletLawBlending.Linear &&
                                    pWireEdge.IsClosed())
                                {
                                    pCurrentFilletSet.m_lLawBlendingType = FilletLawBlending.CubicBlendRadii;
                                }

                                // The blending type is passed as its integer value; when the out
                                // flag comes back true, no solver is built for this target.
                                pLawCurve = new IwBSplineLawCurve(pCurrentFilletSet.m_vParameters,
                                    pCurrentFilletSet.m_vRadii,
                                    (int)pCurrentFilletSet.m_lLawBlendingType, pLawExtent, out bOptInvalidLawsForConstantG1);
                            }

                            // A missing law curve is handled like an invalid law, so the target
                            // gets no solver.
                            if (pLawCurve == null)
                            {
                                bOptInvalidLawsForConstantG1 = true;
                            }

                            if (bOptInvalidLawsForConstantG1 == false)
                            {
                                // Each accepted law curve is kept in pFilletCurves for the rest of
                                // the call.
                                pFilletCurves.Add(pLawCurve);
                                pFilletSolver = new IwVariableRadiusFS(dTolerance, dRadiansG1Continuity,
                                    dRadianSplitTolerance, 1.0,
                                    pUseEdgeUse, pLawCurve,
                                    bUseReverseParameterization);
                            }
                        }

                        // Only a target with a solver is loaded, and the surface generator is
                        // attached to the solver before loading.
                        if (pFilletSolver != null)
                        {
                            // if we found the right fillet solver set the surface generator.
                            pFilletSolver.SetFilletSurfaceGenerator(pSurfaceGenerator);
                            pFilletExec.LoadFilletSolver(pFilletSolver);
                        }
                    }
                }

                // Corners are created only after every target's solver is loaded, and before
                // set-back distances and filleting.
                pFilletExec.CreateFilletCorners(bBevelCorners, pOptFilletErrorInfo);

                // When a set-back distance is given, it is applied to every corner returned after
                // CreateFilletCorners, before DoFilleting runs.
                if (dOptCornerSetBackDist != null)
                {
                    // Set Set Back distance at all Fillet corners if requested.
                    var pFilletCorners = pFilletExec.GetFilletCorners();
                    for (var iCornerC = 0; iCornerC < pFilletCorners.Count; iCornerC++)
                    {
                        pFilletCorners[iCornerC].SetSetBackDist(dOptCornerSetBackDist.Value);
                    }
                }

                // pOptFilletErrorInfo is passed to both CreateFilletCorners and DoFilleting.
                pFilletExec.DoFilleting(pOptFilletErrorInfo);
            }
        }

        /// <summary>
        /// Same as ProcessFilletSets2 but with no corner set-back distance.
        /// </summary>
        public static void ProcessFilletSets(IwBrep pBrep, bool bDoGlobalMerge, bool bDoPartialMerge,
            List<CFilletSet> rFilletSet, int lStartFilletSet, int lNumFilletSet,
            int iAccuracy, bool bBevelCorners, bool bWriteDebug, IwFilletErrorInfo pOptFilletErrorInfo)
        {
            ProcessFilletSets2(pBrep, bDoGlobalMerge, bDoPartialMerge, rFilletSet, lStartFilletSet, lNumFilletSet,
                iAccuracy, bBevelCorners, null, bWriteDebug, pOptFilletErrorInfo);
        }
    }
}
