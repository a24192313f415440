/*
 * Static helpers that restructure the region, shell and face topology of B-reps. GetShellsGraph
 * builds an undirected graph with one vertex per shell and one edge per pair of distinct shells on
 * the two sides of a face. CombineRegions and CombineShells move shells or faceuses from one
 * container into another and dispose the emptied one. MoveConnectivityComponentOfShells transfers
 * the vertices, edges, faces and regions reachable from a set of shells to another brep.
 * MoveConnectivityComponentOfShellsToSeparateBrep and MergeBreps build on that move and call
 * CombineRegions only afterwards. MoveRegions moves whole lists, and CombineShellsWithCommonVertex
 * merges shells of a void region that touch at a vertex.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.Graph;

namespace OblaVio.Booleans.IntersectionGraph
{
    public static class IGRegionUtils
    {
        public static Graph<IwShell, object> GetShellsGraph(IEnumerable<IwFace> faces)
        {
            // Maps each shell to its vertex id so every shell is added exactly once, even when it
            // borders many faces.
            var g = new UndirectedGraph<IwShell, object>();
            var shell2Data = new Dictionary<IwShell, int>();

            // Each unordered shell pair is stored once, so each adjacent pair becomes a single
            // edge with weight 1 and null data.
            var pairs = new HashSet<(IwShell, IwShell)>();
            
            foreach (IwFace face in faces)
            {
                IwShell shell1 = face.UpwardFaceuse.Shell;
                IwShell shell2 = face.UpwardFaceuse.OtherFaceuse.Shell;

                if (!shell2Data.ContainsKey(shell1))
                {
                    int v = g.AddVertex(shell1).Value;
                    shell2Data.Add(shell1, v);
                }

                if (!shell2Data.ContainsKey(shell2))
                {
                    int id = g.AddVertex(shell2).Value;
                    shell2Data.Add(shell2, id);
                }

                // Both faceuses in the same shell give that shell a vertex but no self-loop.
                if (shell1 == shell2)
                {
                    continue;
                }
                
                // Example: face F1 with shells (A,B) and face F2 with (B,A) store only (A,B).
                if (!pairs.Contains((shell1,shell2)) && !pairs.Contains((shell2,shell1)))
                {
                    pairs.Add((shell1, shell2));
                }
            }

            foreach ((IwShell shell1, IwShell shell2) in pairs)
            {
                g.AddEdge(shell2Data[shell1], shell2Data[shell2], 1d, null);
            }

            return g;
        }

        /// <summary>
        /// Moves every shell of otherRegion into region and then disposes otherRegion. If
        /// otherRegion was the infinite region, region takes that role first.
        /// </summary>
        public static void CombineRegions(IwRegion region, IwRegion otherRegion)
        {
            if (region.Brep != otherRegion.Brep)
            {
                throw new ArgumentException("Input regions should belong to one brep");
            }

            IwBrep brep = region.Brep;
            if (otherRegion == brep.InfiniteRegion)
            {
                brep.SetInfiniteRegion(region);
            }

            // The shells are copied to a list before they are removed from otherRegion's list and
            // appended to region's.
            List<IwShell> shells = otherRegion.EnumerateShells().ToList();
            shells.ForEach(s => otherRegion.ShellList.Remove(s));
            shells.ForEach(s => region.ShellList.PostInsert(s));
            
            otherRegion.Dispose();
        }

        /// <summary>
        /// Moves all faceuses of otherShell into shell and disposes otherShell; both must belong to
        /// the same region.
        /// </summary>
        public static void CombineShells(IwShell shell, IwShell otherShell)
        {
            if (shell.Region != otherShell.Region)
            {
                throw new ArgumentException("Input shells should belong to one region");
            }

            var region = shell.Region;
            var faceUses = otherShell.GetFaceuses();
            faceUses.ForEach(fu => otherShell.FaceuseList.Remove(fu));
            faceUses.ForEach(fu => shell.FaceuseList.PostInsert(fu));
            otherShell.Dispose();
        }

        /// <summary>
        /// Requires a non-empty shells list, since shells[0] picks the region that is folded into
        /// the new brep's infinite region. The new brep copies the source tolerance.
        /// </summary>
        public static IwBrep MoveConnectivityComponentOfShellsToSeparateBrep(
            IwBrep brep,
            List<IwShell> shells
        )
        {
            var newBrep = new IwBrep();
            newBrep.SetTolerance(brep.Tolerance, false);
            MoveConnectivityComponentOfShells(brep, shells, newBrep);
            // combining regions must be after all objects (faces, edges, vertices) are moved
            // because combine affects shell's cedges, so there must not be cedge list entries for
            // objects that are moved after the region is combined (the moving function adds objects to list heads)
            CombineRegions(newBrep.InfiniteRegion, shells[0].Region);
            newBrep.ClearCache(); 
            // The infinite region is determined again after the combine and the cache reset.
            newBrep.FindAndSetInfiniteRegion(null);

            return newBrep;
        }

        // Moves connectivity component (collection of shells) from one brep to another. 
        // Does NOT change HasSelfIntersections flag in brep (must be changed manually after & based on concrete situation).
        public static void MoveConnectivityComponentOfShells(
            IwBrep moveFrom, 
            List<IwShell> shells,
            IwBrep moveTo)
         {
            // The sets collect each vertex, edge and face once, even when several faces share
            // them, so each object is moved exactly once.
            HashSet<IwVertex> vertices = new HashSet<IwVertex>();
            HashSet<IwEdge> edges = new HashSet<IwEdge>();
            HashSet<IwFace> faces = new HashSet<IwFace>();
            foreach (IwFace face in shells.SelectMany(s => s.EnumerateFaces()))
            {
                faces.Add(face);
                foreach (IwEdge edge in face.EnumerateEdges())
                {
                    edges.Add(edge);
                }

                foreach (IwVertex vertex in face.EnumerateVertices())
                {
                    vertices.Add(vertex);
                }
            }

            foreach (IwVertex vertex in vertices)
            {
                moveFrom.RemoveFromVertexListHead(vertex);
                moveTo.AddToVertexListHead(vertex);
            }

            foreach (IwEdge edge in edges)
            {
                moveFrom.RemoveFromEdgeListHead(edge);
                moveTo.AddToEdgeListHead(edge);
            }

            foreach (IwFace face in faces)
            {
                moveFrom.RemoveFromFaceListHead(face);
                moveTo.AddToFaceListHead(face);
            }

            // Distinct moves each region once, even when several of the given shells lie in the
            // same region.
            foreach (IwRegion region in shells.Select(s => s.Region).Distinct())
            {
                moveFrom.RegionList.Remove(region);
                moveTo.RegionList.PostInsert(region);
            }
         }

        /// <summary>
        /// Fires a ray along +X from the first vertex of brepToMerge to find the region of brep
        /// that contains it. Every shell of brepToMerge is then moved into brep, and shells[0]'s
        /// region is merged into the region that was found. It needs brepToMerge to have at least
        /// one vertex and one shell. The cache built for the ray fire is cleared in finally, even
        /// on failure.
        /// </summary>
        public static void MergeBreps(IwBrep brep, IwBrep brepToMerge)
        {
            try
            {
                brep.GetCache(true);
                var v = brepToMerge.EnumerateVertices().First().Point;
                var d = IwVector3d.UnitX;
                IwPointClass pointClass = default; 
                brep.RayFire(v, d, 0, out IwRegion region, ref pointClass);
                // Infinite-region shells come first, so when there are any, shells[0] belongs to
                // the infinite region. Only shells[0]'s region is combined below; other regions
                // moved over stay separate regions of brep.
                var shells = brepToMerge.InfiniteRegion.EnumerateShells().ToList();
                foreach (var r in 
                    brepToMerge
                        .EnumerateRegions()
                        .Where(r => r != brepToMerge.InfiniteRegion)
                )
                {
                    shells.AddRange(r.EnumerateShells());
                }
                MoveConnectivityComponentOfShells(brepToMerge, shells, brep);
                // combining regions must be after all objects (faces, edges, vertices) are moved
                // because combine affects shell's cedges, so there must not be cedge list entries for
                // objects that are moved after the region is combined (the moving function adds objects to list heads)
                if (pointClass.PointClass == IwPointClassType.Unknown || region == null)
                {
                    region = brep.InfiniteRegion;
                }

                CombineRegions(region, shells[0].Region);
                // A bounded region that receives the merged shells is no longer marked void.
                if (region != brep.InfiniteRegion)
                {
                    region.IsVoidRegion = false;
                }
            }
            finally
            {
                brep.ClearCache();
            }
        }

        /// <summary>
        /// Acts only on void regions with at least two shells.
        /// </summary>
        public static void CombineShellsWithCommonVertex(this IwRegion region)
        {
            if (!region.IsVoidRegion || region.ShellsCount() < 2)
            {
                return;
            }

            // Pooled set holding each vertex of the region's faces once; it is returned to the
            // pool when the method exits.
            using var verticesScope = ObjectPool.CheckoutHashSet<IwVertex>(16, out var vertices, region.EnumerateFaces().SelectMany(f => f.EnumerateVertices()));
            foreach (IwVertex vertex in vertices)
            {
                using var shellsScope2 =  ObjectPool.CheckoutHashSet<IwShell>(16, out var shells, 
                    vertex.EnumerateShells().Where(s => s.Region == region));
                if (shells.Count < 2)
                {
                    continue;
                }

                // Every other shell at this vertex is folded into the first. For example, S1, S2
                // and S3 meeting at v leave only S1, and S2 and S3 are disposed.
                var copyOfShells = shells.ToList();
                for (int i = 1; i < copyOfShells.Count; i++)
                {
                    CombineShells(copyOfShells[0], copyOfShells[i]);
                }

                // Stops once a single shell remains, since no further merge is possible.
                if (region.ShellsCount() < 2)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Splices the region, vertex, edge, cedge, face and cface lists of from onto to, then
        /// clears only the target's cache.
        /// </summary>
        public static void MoveRegions(IwBrep from, IwBrep to)
        {
            //  moves root node and all following sibling nodes
            from.RegionList.MoveNodes(to.RegionList, null);
            from.m_pVertexListHead.MoveNodes(to.m_pVertexListHead, null);
            from.m_pEdgeListHead.MoveNodes(to.m_pEdgeListHead, null);
            from.m_pCEdgeListHead.MoveNodes(to.m_pCEdgeListHead, null);
            from.m_pFaceListHead.MoveNodes(to.m_pFaceListHead, null);
            from.m_pCFaceListHead.MoveNodes(to.m_pCFaceListHead, null);
            to.ClearCache();
        }
    }
}
