/*
 * Builds a two-dimensional grid of polygon vertices over a point grid and turns it into quad faces
 * of a poly brep. Points come either from an existing IwPointGrid or from sampling a surface
 * evenly across its natural UV domain, which also records whether the surface closes in each
 * direction. Border rows can be copied out of one grid and written into another so that
 * neighbouring grids share vertices. CreatePolyVertices then fills every slot still empty, sharing
 * one vertex along degenerate sides and across closed seams. CreateFacesFromVertexGrid links each
 * cell's four corners into a quad, and FlipOrientation mirrors the grid to reverse that corner
 * order.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Polygon
{
    public class IwPolyVertexGrid
    {
        protected IwPointGrid PointGrid { get; set; }
        public IwPolyVertex[,] Vertices { get; set; }
        public IwPolyBrep PolyBrep { get; set; }

        /// <summary>
        /// Only sizes Vertices to match the point grid; every slot stays null until sides are
        /// inserted or CreatePolyVertices runs.
        /// </summary>
        public IwPolyVertexGrid(IwPolyBrep polyBrep, IwPointGrid pointGrid)
        {
            int xDim = pointGrid.Points.GetLength(0);
            int yDim = pointGrid.Points.GetLength(1);
            Vertices = new IwPolyVertex[xDim, yDim];
            PointGrid = pointGrid;
            PolyBrep = polyBrep;
        }

        /// <summary>
        /// Samples (numRows+1) by (numCols+1) points so both ends of the domain are included; for
        /// example, numRows 4 gives u = 0, 0.25, 0.5, 0.75, 1. With numRows or numCols of zero the
        /// division yields NaN parameters.
        /// </summary>
        public IwPolyVertexGrid(IwPolyBrep polyBrep, IwSurface surface, int numRows, int numCols, double offSetAngle = 0.0)
        {
            var pointGrid = new IwPointGrid(numRows + 1, numCols + 1);
            PolyBrep = polyBrep;
            var extent = surface.NaturalUVDomain;
            for (int i = 0; i <= numRows; i++)
            {
                for (int j = 0; j <= numCols; j++)
                {
                    var u = i * 1.0 / numRows;
                    var v = j * 1.0 / numCols;
                    // u and v are fractions in [0,1]; extent.Evaluate maps them into the surface's
                    // own parameter range before evaluation.
                    var uv = extent.Evaluate(u, v);
                    // The second parameter is shifted by offSetAngle after mapping, so positions
                    // and normals come from the shifted location while the UVs stored below keep
                    // the unshifted fractions.
                    uv.y += offSetAngle;
                    surface.EvaluatePoint(uv, out var position);

                    pointGrid.Points[i, j] = position;

                    surface.EvaluateNormal(uv, true, true, out var normal);

                    pointGrid.Normals[i, j] = normal;

                    pointGrid.UVs[i, j] = new IwVector2d(u, v);
                }
            }

            // These closure flags decide later, in CreatePolyVertices, whether the first and last
            // rows or columns share one vertex per position.
            if (surface.IsClosed(extent, IwSrfParamType.UDirection))
            {
                pointGrid.LeftRightClosedSeam = true;
            }
            else
            {
                pointGrid.LeftRightClosedSeam = false;
            }
            if (surface.IsClosed(extent, IwSrfParamType.VDirection))
            {
                pointGrid.TopBottomClosedSeam = true;
            }
            else
            {
                pointGrid.TopBottomClosedSeam = false;
            }
            PointGrid = pointGrid;
            // Vertices has the same shape as the point grid, which CreatePolyVertices relies on
            // when it indexes both with the same i and j.
            Vertices = new IwPolyVertex[numRows + 1, numCols + 1];

        }



        /// <summary>
        /// Both counts read the Vertices array, not the point grid: the first index i gives
        /// GridNumberColumns and the second index j gives GridNumberRows.
        /// </summary>
        public int GridNumberColumns => Vertices.GetLength(0);

        public int GridNumberRows
        {
            get { return Vertices.GetLength(1); }
        }

        /// <summary>
        /// Returns one border of the grid: TopSide is the last j, BottomSide is j = 0, LeftSide is
        /// i = 0 and RightSide is the last i. With rotate the order is reversed, so with three
        /// columns the top result is [V[2,top], V[1,top], V[0,top]] and can match a neighbour that
        /// runs along that border the other way. An enum value that is not listed leaves the result
        /// null.
        /// </summary>
        public IwPolyVertex[] GetSidePolyVertices(IwSelectGridSideType eSelectGridSideType, bool rotate)
        {
            IwPolyVertex[] rVertices = null;
            var xDim = GridNumberColumns;
            var yDim = GridNumberRows;
            if (!rotate)
            {
                switch (eSelectGridSideType)
                {
                    case IwSelectGridSideType.TopSide:
                        rVertices = new IwPolyVertex[xDim];
                        for (var i = 0; i < xDim; i++)
                        {
                            rVertices[i] = Vertices[i, yDim - 1];
                        }
                        break;
                    case IwSelectGridSideType.BottomSide:
                        rVertices = new IwPolyVertex[xDim];
                        for (var i = 0; i < xDim; i++)
                        {
                            rVertices[i] = Vertices[i, 0];
                        }
                        break;
                    case IwSelectGridSideType.LeftSide:
                        rVertices = new IwPolyVertex[yDim];
                        for (var j = 0; j < yDim; j++)
                        {
                            rVertices[j] = Vertices[0, j];
                        }
                        break;
                    case IwSelectGridSideType.RightSide:
                        rVertices = new IwPolyVertex[yDim];
                        for (var j = 0; j < yDim; j++)
                        {
                            rVertices[j] = Vertices[xDim - 1, j];
                        }
                        break;
                }
            }
            if (rotate)
            {
                switch (eSelectGridSideType)
                {
                    case IwSelectGridSideType.TopSide:
                        rVertices = new IwPolyVertex[xDim];
                        for (var i = 0; i < xDim; i++)
                        {
                            rVertices[xDim - 1 - i] = Vertices[i, yDim - 1];
                        }
                        break;
                    case IwSelectGridSideType.BottomSide:
                        rVertices = new IwPolyVertex[xDim];
                        for (var i = 0; i < xDim; i++)
                        {
                            rVertices[xDim - 1 - i] = Vertices[i, 0];
                        }
                        break;
                    case IwSelectGridSideType.LeftSide:
                        rVertices = new IwPolyVertex[yDim];
                        for (var j = 0; j < yDim; j++)
                        {
                            rVertices[yDim - 1 - j] = Vertices[0, j];
                        }
                        break;
                    case IwSelectGridSideType.RightSide:
                        rVertices = new IwPolyVertex[yDim];
                        for (var j = 0; j < yDim; j++)
                        {
                            rVertices[yDim - 1 - j] = Vertices[xDim - 1, j];
                        }
                        break;
                }
            }

            return rVertices;
        }

        /// <summary>
        /// Writes a border back using the same side mapping as GetSidePolyVertices, without
        /// reversing it. rVertices must hold at least as many entries as that side or indexing
        /// throws. The returned array is Vertices itself, not a copy.
        /// </summary>
        public IwPolyVertex[,] InsertSidePolyVertices(IwPolyVertex[] rVertices, IwSelectGridSideType eSelectGridSideType)
        {
            var xDim = GridNumberColumns;
            var yDim = GridNumberRows;
            switch (eSelectGridSideType)
            {
                case IwSelectGridSideType.TopSide:
                    for (var i = 0; i < xDim; i++)
                    {
                        Vertices[i, yDim - 1] = rVertices[i];
                    }
                    break;
                case IwSelectGridSideType.BottomSide:
                    for (var i = 0; i < xDim; i++)
                    {
                        Vertices[i, 0] = rVertices[i];
                    }
                    break;
                case IwSelectGridSideType.LeftSide:
                    for (var j = 0; j < yDim; j++)
                    {
                        Vertices[0, j] = rVertices[j];
                    }
                    break;
                case IwSelectGridSideType.RightSide:
                    for (var j = 0; j < yDim; j++)
                    {
                        Vertices[xDim - 1, j] = rVertices[j];
                    }
                    break;
            }
            return Vertices;
        }


        ///<summary>
        /// <para>If it has closed isoCurves, its the only IwPolyVertexGrid that will need to create closed, shared vertexes.
        /// Using the IwPointGrid data to build points. 
        /// For standalone Points make new vertexes. </para>
        ///<para>If points match at border? reuse those vertexes for this new Face. </para>
        ///</summary>
        public void CreatePolyVertices()
        {
            // The same tolerance is passed to every MakeStandalonePolyVertex call below.
            var localTolerance = 1e-10;

            int rows = PointGrid.Points.GetLength(0);
            int cols = PointGrid.Points.GetLength(1);

            IwPolyVertex vert = null;

            // Order matters here: each degenerate side gets one vertex shared by all its slots,
            // but only slots that are still null are filled, so vertices inserted earlier from a
            // neighbouring grid are kept.
            if (PointGrid.TopIsDegenerate)
            {
                PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[rows - 1, cols - 1], localTolerance, out vert);
                for (int i = 0; i < rows; i++)
                {
                    if (Vertices[i, cols - 1] == null) Vertices[i, cols - 1] = vert;
                }
            }
            if (PointGrid.BottomIsDegenerate)
            {
                PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[0, 0], localTolerance, out vert);
                for (int i = 0; i < rows; i++)
                {
                    if (Vertices[i, 0] == null) Vertices[i, 0] = vert;
                }
            }
            if (PointGrid.LeftIsDegenerate)
            {
                PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[0, cols - 1], localTolerance, out vert);
                for (int j = 0; j < cols; j++)
                {
                    if (Vertices[0, j] == null) Vertices[0, j] = vert;
                }
            }
            if (PointGrid.RightIsDegenerate)
            {
                PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[rows - 1, 0], localTolerance, out vert);
                for (int j = 0; j < cols; j++)
                {
                    if (Vertices[rows - 1, j] == null) Vertices[rows - 1, j] = vert;
                }
            }

            // When both seams close, all four corners map to one point, so a single vertex is used
            // for them. Unlike the other steps, this one assigns the corners unconditionally and
            // replaces whatever was there.
            if (PointGrid.TopBottomClosedSeam && PointGrid.LeftRightClosedSeam)
            {
                PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[0, 0], localTolerance, out vert);
                Vertices[0, 0] = vert;
                Vertices[rows - 1, 0] = vert;
                Vertices[rows - 1, cols - 1] = vert;
                Vertices[0, cols - 1] = vert;
            }

            // Pairs slot [0, i] with [rows-1, i] for each second index so the seam's two borders
            // share one vertex; here the loop variable runs over cols. The null test skips corners
            // already set above.
            if (PointGrid.LeftRightClosedSeam)
            {
                for (int i = 0; i < cols; i++)
                {
                    // We are entering here also after the previous block has been entered.
                    if (Vertices[0, i] == null)
                    {
                        PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[0, i], localTolerance, out vert);
                        Vertices[0, i] = vert;
                        Vertices[rows - 1, i] = vert;
                    }
                }
            }
            // The same pairing in the other direction: [i, 0] and [i, cols-1] share a vertex.
            if (PointGrid.TopBottomClosedSeam)
            {
                for (int i = 0; i < rows; i++)
                {
                    if (Vertices[i, 0] == null)
                    {
                        PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[i, 0], localTolerance, out vert);
                        Vertices[i, 0] = vert;
                        Vertices[i, cols - 1] = vert;
                    }
                }
            }

            // Any slot still null is an interior point or lies on an open border, and it gets its
            // own vertex.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (Vertices[i, j] == null)
                    {
                        PolyBrep.MakeStandalonePolyVertex(PointGrid.Points[i, j], localTolerance, out vert);
                        Vertices[i, j] = vert;
                    }
                }
            }
        }

        /// <summary>
        /// A null array skips that side. Sides are written in the order top, bottom, left, right,
        /// so a corner covered by two supplied arrays ends up with the left or right value. Calling
        /// this before CreatePolyVertices keeps the inserted vertices, because that method fills
        /// only null slots, apart from the corners when both seams close.
        /// </summary>
        public IwPolyVertex[,] InsertSharedVertices(IwPolyVertex[] topVerts, IwPolyVertex[] bottomVerts, IwPolyVertex[] leftVerts, IwPolyVertex[] rightVerts)
        {
            if (topVerts != null)
            {
                InsertSidePolyVertices(topVerts, IwSelectGridSideType.TopSide);
            }
            if (bottomVerts != null)
            {
                InsertSidePolyVertices(bottomVerts, IwSelectGridSideType.BottomSide);
            }
            if (leftVerts != null)
            {
                InsertSidePolyVertices(leftVerts, IwSelectGridSideType.LeftSide);
            }
            if (rightVerts != null)
            {
                InsertSidePolyVertices(rightVerts, IwSelectGridSideType.RightSide);
            }
            return Vertices;
        }


        /// <summary>
        /// Each cell (i, j) becomes a quad through (i,j), (i+1,j), (i+1,j+1) and (i,j+1), so a 3 by
        /// 3 vertex grid yields up to 4 faces. Cells for which CreateQuadPolyFromVertices returns
        /// null are dropped, and the edge outputs are not used.
        /// </summary>
        public List<IwPolyFace> CreateFacesFromVertexGrid(IwPolyShell polyShell)
        {
            var rFaces = new List<IwPolyFace>();
            var nRows = Vertices.GetLength(1);
            var nCols = Vertices.GetLength(0);
            for (var j = 0; j < nRows - 1; j++)
            {
                for (var i = 0; i < nCols - 1; i++)
                {
                    var polyFace = PolyBrep.CreateQuadPolyFromVertices(polyShell, Vertices[i, j], Vertices[i + 1, j],
                        Vertices[i + 1, j + 1], Vertices[i, j + 1], out var minEdge, out var edgeOppMinEdge,
                        out var edgeInsideMinEdge, out var oppEdgeInsideMinEdge);
                    if (polyFace != null) rFaces.Add(polyFace);
                }
            }
            return rFaces;
        }

        /// <summary>
        /// Mirrors the first index so that V'[i, j] = V[nCols-1-i, j]; with three entries along
        /// that index, 0 and 2 swap and 1 stays. The copy is needed because mirroring in place
        /// would read slots that were already overwritten. Reversing i reverses the corner order of
        /// quads built afterwards.
        /// </summary>
        public void FlipOrientation()
        {
            var nRows = Vertices.GetLength(1);
            var nCols = Vertices.GetLength(0);
            var vertices = new IwPolyVertex[nCols, nRows];
            for (int j = 0; j < nRows; j++)
            {
                for (int i = 0; i < nCols; i++)
                {
                    vertices[i, j] = Vertices[i, j];
                }
            }

            for (int j = 0; j < nRows; j++)
            {
                for (int i = 0; i < nCols; i++)
                {
                    Vertices[i, j] = vertices[nCols - 1 - i, j];
                }
            }
        }
    }
}
