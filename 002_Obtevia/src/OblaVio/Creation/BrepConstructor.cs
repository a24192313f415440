/*
 * Assembles brep topology piece by piece. The caller creates the brep, then adds vertices, edges,
 * faces, regions, shells, face uses, loops, loop uses and edge uses, each linked into its owner's
 * list. Faces and loops are made with two mate uses of opposite orientation, and the face-use and
 * loop-use methods pick one of that pair rather than allocating. Edge uses join their loop use's
 * CCW/CW ring at once but are only recorded per edge. They are attached to the edge's own list
 * when FinalizeBrep pairs them and places any extra pairs by radial sector. Clear drops all state
 * so a new brep can be started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Attributes;

namespace OblaVio.Creation
{
    /// <summary>
    /// FinalizeBrep hands each edge and its collected uses to an implementation of this; the
    /// constructor itself is the default.
    /// </summary>
    public interface IEdgeUseInserter
    {
        void InsertEdgeUses(IwEdge edge, List<IwEdgeuse> edgeUses);
    }

    public partial class BrepConstructor : IEdgeUseInserter
    {
        /// <summary>
        /// Set by CreateBrep and dereferenced by every Add/Create method that touches the brep, so
        /// CreateBrep must run first and again after Clear.
        /// </summary>
        private IwBrep _currentBrep;
        /// <summary>
        /// Created on the first CreateEdgeUse; holds every use made for an edge in creation order
        /// until FinalizeBrep consumes it.
        /// </summary>
        private Dictionary<IwEdge, List<IwEdgeuse>> _edgeToUsesMap;

        public IwBrep Brep => _currentBrep;

        public IwBrep CreateBrep(double tolerance)
        {
            _currentBrep = new IwBrep();
            _currentBrep.SetTolerance(tolerance, false);
            return _currentBrep;
        }

        public IwVertex AddVertex(
            IwVector3d point,
            List<IwAttribute> attributes,
            double tolerance)
        {
            var vertex = new IwVertex();
            vertex.Point = point;

            vertex.AddAttributes(attributes);

            vertex.Tolerance = tolerance;
            // Added at the head, so going by the call the newest vertex comes first in the brep's
            // list.
            _currentBrep.AddToVertexListHead(vertex);

            return vertex;
        }

        public IwEdge AddEdge(
            IwCurve curve,
            IwExtent1d interval,
            List<IwAttribute> attributes,
            double tolerance)
        {
            var edge = new IwEdge();

            edge.m_pCurve = curve;
            edge.m_vInterval = interval;
            edge.m_dTol = tolerance;

            edge.AddAttributes(attributes);

            // The curve and edge now reference each other.
            curve.OwningEdge = edge;

            _currentBrep.AddToEdgeListHead(edge);

            return edge;
        }

        /// <summary>
        /// Creates a new <see cref="IwFace"/> with the given <see cref="IwSurface"/> and attributes, and adds it to the current <see cref="IwBrep"/>.
        /// </summary>
        public IwFace AddFace(IwSurface surface, IwExtent2d domain, List<IwAttribute> attributes, double tolerance)
        {
            var face = new IwFace();
            _currentBrep.AddToFaceListHead(face);

            face.m_dTol = tolerance;

            // Both face uses point at the face, but only the same-orientation one is stored on it.
            // The opposite use is reachable only through m_pFUMate, which CreateFaceUse relies on.
            var faceUse = new IwFaceuse();
            faceUse.m_pF = face;
            faceUse.m_eOrientation = IwOrientationType.SameOrientation;
            face.m_pFU = faceUse;

            var mateOfFaceUse = new IwFaceuse();
            mateOfFaceUse.m_pF = face;
            mateOfFaceUse.m_eOrientation = IwOrientationType.OppositeOrientation;

            faceUse.m_pFUMate = mateOfFaceUse;
            mateOfFaceUse.m_pFUMate = faceUse;

            // The surface and face now reference each other.
            surface.OwningFace = face;

            face.m_pSurface = surface;
            face.m_vUVDomain = domain;

            face.AddAttributes(attributes);

            return face;
        }

        /// <summary>
        /// Creates a loopUse and its mate and connects them to the loop.
        /// </summary>
        /// <returns>Returns the loop. Its loopUse is the one with the same orientation.</returns>
        public IwLoop CreateLoop()
        {
            // The loop is not yet attached to any face; CreateLoopUse later picks one of its two
            // uses by the face use's orientation.
            var loop = new IwLoop();

            var lUSameDir = new IwLoopuse();
            var lUOppDir = new IwLoopuse();

            lUSameDir.m_pLUMate = lUOppDir;
            lUOppDir.m_pLUMate = lUSameDir;
            lUSameDir.m_pL = loop;
            lUOppDir.m_pL = loop;
            loop.m_pLU = lUSameDir;

            return loop;
        }

        /// <summary>
        /// Creates a region and adds it to the end of the brep's <see cref="IwBrep.m_plstRegion"/> list.
        /// </summary>
        /// <param name="isInfinite">if true the region is set to the infinite region and is not added to the list.</param>
        /// <param name="isVoid">Indicates whether the region is a void or solid region</param>
        /// <returns>Returns the created region.</returns>
        public IwRegion CreateRegion(bool isInfinite, bool isVoid)
        {
            // For the infinite region the brep's existing region is reused, and isVoid still
            // overwrites its void flag.
            var region = isInfinite
                ? _currentBrep.InfiniteRegion
                : new IwRegion();

            region.IsVoidRegion = isVoid;

            if (!isInfinite)
            {
                _currentBrep.RegionList.PostInsert(region);
            }

            return region;
        }

        /// <summary>
        /// Creates a shell and adds it to the given region's <see cref="IwRegion.m_plstShell"/> list.
        /// </summary>
        /// <param name="region">The owner region.</param>
        /// <returns>Returns the created shell.</returns>
        public IwShell CreateShell(IwRegion region)
        {
            var shell = new IwShell();
            // The shell is typed to hold face uses, which CreateFaceUse inserts.
            shell.SetShellType(IwTopologyType.IwFaceuse);

            region.ShellList.PostInsert(shell);

            return shell;
        }

        public IwFaceuse CreateFaceUse(IwShell shell, IwFace face, IwOrientationType surfaceSide)
        {
            // No face use is allocated here: SameOrientation returns the face's own use, and any
            // other value returns its mate.
            var faceuse = surfaceSide == IwOrientationType.SameOrientation
                ? face.m_pFU
                : face.m_pFU.m_pFUMate;

            shell.PostInsert(faceuse);

            return faceuse;
        }


        /// <summary>
        /// Creates a loopUse from the given loop, assigns it to the faceuse and adds it to the faceuse's loopUse list. 
        /// </summary>
        /// <returns>Returns a reference to the created loop use.</returns>
        public IwLoopuse CreateLoopUse(IwFaceuse faceuse, IwLoop loop)
        {
            IwLoopuse loopuse;

            // Loop has same orientation as the plane
            if (faceuse.m_eOrientation == IwOrientationType.SameOrientation)
            {
                // The loop use orientation follows the face use, so a same-oriented face use gets
                // loop.m_pLU and the opposite one gets its mate.
                loopuse = loop.m_pLU;
            }
            else
            {
                loopuse = loop.m_pLU.m_pLUMate;
            }

            // Add loop to faceuse
            faceuse.LoopuseList.PostInsert(loopuse);

            // Set orientation of the loop
            if (loopuse.NextListNode == loopuse)
            {
                loopuse.m_eLoopOrientation = IwOrientationType.SameOrientation;
            }
            else
            {
                loopuse.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
            }

            return loopuse;
        }


        /// <summary>
        /// Creates and connects an edgeUse to the owner loopUse and the owner vertex.
        /// </summary>
        public IwEdgeuse CreateEdgeUse(IwLoopuse loopuse, IwEdge edge, IwVertex vertex,
            IwOrientationType orientation, bool backwardInsertion = false)
        {
            var edgeUse = new IwEdgeuse();
            edgeUse.m_tEdgeuseType = IwTopologyType.IwLoopuse;
            edgeUse.m_eOrientation = orientation;

            // Each edge use gets its own new vertex use, registered on the vertex and pointing
            // back at the edge use.
            var vertexuse = new IwVertexuse();
            vertexuse.m_pSorLUorEU = edgeUse;
            vertexuse.m_tVertexuseType = IwTopologyType.IwEdgeuse;

            vertex.VertexuseList.PostInsert(vertexuse);

            edgeUse.m_pVU = vertexuse;

            // The loop ring is linked now, while attaching to the edge waits for FinalizeBrep,
            // which needs all uses of an edge to pair them.
            InsertEdgeUse(loopuse, edgeUse, backwardInsertion);

            if (_edgeToUsesMap == null)
            {
                _edgeToUsesMap = new Dictionary<IwEdge, List<IwEdgeuse>>();
            }


            // Repeated calls for the same edge append to one list, keeping creation order for the
            // pairing loop.
            if (_edgeToUsesMap.TryGetValue(edge, out var edgeUses))
            {
                edgeUses.Add(edgeUse);
            }
            else
            {
                _edgeToUsesMap.Add(edge, new List<IwEdgeuse>() { edgeUse });
            }

            return edgeUse;
        }

        public void InsertEdgeUse(IwLoopuse loopuse, IwEdgeuse edgeUse, bool backwardInsertion = false)
        {
            edgeUse.m_pSorLU = loopuse;

            // An empty loop use takes the edge use as its head, which forms a ring of one by
            // linking to itself both ways.
            if (loopuse.m_pEUorVU == null)
            {
                edgeUse.m_pCCW = edgeUse;
                edgeUse.m_pCW = edgeUse;
                loopuse.m_pEUorVU = edgeUse;

                return;
            }

            var euHead = (IwEdgeuse)loopuse.m_pEUorVU;

            // Backward insertion places the use just before the head (head.m_pCCW), and forward
            // insertion just after it (head.m_pCW); the head never changes. Starting from head H,
            // inserting A then B backward gives the CW order H, A, B, while forward gives H, B, A.
            if (backwardInsertion)
            {
                // Insert the edgeUse before the head
                var ccw = euHead.m_pCCW;

                ccw.m_pCW = edgeUse;
                edgeUse.m_pCCW = ccw;

                edgeUse.m_pCW = euHead;
                euHead.m_pCCW = edgeUse;
            }
            else
            {
                // Insert the edgeUse after the head
                var cw = euHead.m_pCW;

                cw.m_pCCW = edgeUse;
                edgeUse.m_pCW = cw;

                edgeUse.m_pCCW = euHead;
                euHead.m_pCW = edgeUse;
            }
        }

        public void FinalizeBrep(IEdgeUseInserter edgeUseInserter = null)
        {
            // No edge uses were created, so there is nothing to attach.
            if(_edgeToUsesMap == null)
            {
                return;
            }

            edgeUseInserter = edgeUseInserter ?? this;

            foreach (var (edge, edgeUses) in _edgeToUsesMap)
            {
                edgeUseInserter.InsertEdgeUses(edge, edgeUses);
            }
        }

        public void Clear()
        {
            // After this, CreateBrep must be called before any other builder method.
            _currentBrep = null;
            _edgeToUsesMap = null;
        }

        public void InsertEdgeUses(IwEdge edge, List<IwEdgeuse> edgeUses)
        {
            // Pairs each edge use with a later one whose loop use is its own loop use's mate and
            // whose orientation differs, keyed by the same-oriented member. Uses that find no
            // partner are never inserted into the edge's list.
            var opposites = new Dictionary<IwEdgeuse, IwEdgeuse>();

            // Get opposite edgeUses
            for (var i = 0; i < edgeUses.Count - 1; i++)
            {
                var iEU = edgeUses[i];

                // A use already stored as a key is skipped because its pair is recorded.
                if (opposites.ContainsKey(iEU))
                {
                    continue;
                }

                var iLU = (IwLoopuse)iEU.m_pSorLU;

                for (var j = i + 1; j < edgeUses.Count; j++)
                {
                    var jEU = edgeUses[j];
                    var jLU = (IwLoopuse)jEU.m_pSorLU;

                    if (iLU.m_pLUMate == jLU &&
                        iEU.m_eOrientation != jEU.m_eOrientation)
                    {
                        // If edge use i is opposite and j is same, the entry becomes j to i, so
                        // keys are always the same-oriented use.
                        var iIsSame = iEU.m_eOrientation == IwOrientationType.SameOrientation;
                        opposites[iIsSame ? iEU : jEU] = iIsSame ? jEU : iEU;
                        break;
                    }
                }
            }

            var nonManifold = new List<(IwEdgeuse sameDir, IwEdgeuse oppDir)>();

            foreach (var (sameDirEU, oppDirEU) in opposites)
            {
                // Pairs go in directly while the edge has fewer than four uses; starting empty,
                // the count goes 0 to 2 to 4, so a third pair is placed by radial sector.
                if (edge.EdgeuseList.Count < 4)
                {
                    edge.EdgeuseList.PostInsert(sameDirEU);
                    edge.EdgeuseList.PostInsert(oppDirEU);
                }
                else
                {
                    nonManifold.Add((sameDirEU, oppDirEU));
                }
            }

            foreach (var (sameDirEU, oppDirEU) in nonManifold)
            {
                // The search runs on the edge as already filled, using the same-oriented member of
                // the pair.
                var radial = FindRadialSector(edge, sameDirEU);

                if (radial == null)
                {
                    throw new Exception("Cannot find radial edgeuse");
                }

                // At the primary use the pair is appended. A same-oriented radial gets sameDir,
                // oppDir placed before it, and an opposite radial gets them after it, so the pair
                // stays adjacent with sameDir first.
                if (edge.PrimaryEdgeuse == radial)
                {
                    edge.EdgeuseList.PostInsert(sameDirEU);
                    edge.EdgeuseList.PostInsert(oppDirEU);
                }
                else if (radial.Orientation == IwOrientationType.SameOrientation)
                {
                    edge.EdgeuseList.InsertBefore(oppDirEU, radial);
                    edge.EdgeuseList.InsertBefore(sameDirEU, oppDirEU);
                }
                else if (radial.Orientation == IwOrientationType.OppositeOrientation)
                {
                    edge.EdgeuseList.InsertAfter(sameDirEU, radial);
                    edge.EdgeuseList.InsertAfter(oppDirEU, sameDirEU);
                }
                else
                {
                    throw new Exception("Cannot find correct radial sector for edge use");
                }
            }
        }

        /// <summary>
        /// Evaluates the curve point and tangent at parameter, projects the point to surface UV and
        /// evaluates the normal there. It orients both vectors and returns their unit cross
        /// product. On a failed projection it returns false with a zero vector and binormalPoint
        /// still on the curve; on success binormalPoint is replaced by the surface point.
        /// </summary>
        public static bool EvaluateBinormal(double parameter, IwCurve p3DCurve, IwOrientationType directionOnCurve, IwSurface p3DSurface, IwOrientationType surfaceSide, out IwVector3d binormalPoint, out IwVector3d binormalVector, out IwVector2d binormalPointUV)
        {
            // The using declaration disposes the returned object when the method exits, on either
            // return path.
            using var relinker = p3DSurface.UnlinkTemporarily();

            p3DCurve.Evaluate1st(parameter, true, out binormalPoint, out var t);

            if (!p3DSurface.DropPoint(binormalPoint, out binormalPointUV))
            {
                binormalVector = IwVector3d.Zero;
                return false;
            }

            p3DSurface.EvaluateNormal(binormalPointUV, true, true, out binormalPoint, out var n);

            if (surfaceSide == IwOrientationType.OppositeOrientation)
            {
                n = -n;
            }

            if (directionOnCurve == IwOrientationType.OppositeOrientation)
            {
                t = -t;
            }

            // The result is n × t, so flipping both n and t for opposite side and direction gives
            // (-n) × (-t) = n × t, the same binormal.
            binormalVector = n.CrossProduct(t);
            binormalVector.Unitize();

            return true;
        }

        /// <summary>
        /// FindRadialSector stops on IsInside or IsCoincidentWithSectorStart, returning the
        /// sector's start, and on IsCoincidentWithRadial, returning its radial; every other value
        /// keeps the search going.
        /// </summary>
        public enum ERadialSectorClassification
        {
            Unknown,
            IsInside,
            IsOutside,
            IsCoincidentWithRadial,
            IsCoincidentWithSectorStart
        }

        /// <summary>
        /// Tries up to ten curve parameters, and at each one classifies the edge use against every
        /// sector that runs from a same-oriented edge use to its Radial. It returns null if no
        /// parameter yields a decisive result.
        /// </summary>
        private IwEdgeuse FindRadialSector(IwEdge edge, IwEdgeuse edgeuseToClassify)
        {
            // try different parameters
            for (var i = 0; i < 10; i++)
            {
                // The first try is 0.5, then i/11 for i = 1 to 9, about 0.091 up to 0.818; 10/11
                // is never tried.
                var parameter = i == 0 ? 0.5 : (double)i / (10 + 1);

                foreach (var edgeuse in edge.EnumerateEdgeuses())
                {
                    // Only evaluate same direction edges
                    if (edgeuse.Orientation != IwOrientationType.SameOrientation)
                    {
                        continue;
                    }

                    var classification =
                        RadialSectorClassify(parameter, edgeuse, edgeuse.Radial, edgeuseToClassify);

                    switch (classification)
                    {
                        case ERadialSectorClassification.IsInside:
                        case ERadialSectorClassification.IsCoincidentWithSectorStart:
                            return edgeuse;
                        case ERadialSectorClassification.IsCoincidentWithRadial:
                            return edgeuse.Radial;
                    }
                }
            }

            return null;
        }
    }
}
