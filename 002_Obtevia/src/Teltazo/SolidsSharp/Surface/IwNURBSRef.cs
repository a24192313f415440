/*
 * Scans every control point of a NURBS surface's net in Euclidean form and measures its squared
 * distance to a test point. Two insertion-sorted lists are built at the same time, each with the
 * (u, v) control index of its entries. One holds up to lNumToFind nearest points in ascending
 * order and the other up to lNumToFind farthest in descending order. The found counts report how
 * many entries of each list are valid.
 */
namespace Teltazo.SolidsSharp.Surface;

using Core;
using System;
using Obtevia.Utils;

public partial class IwNURBSRef
{
    public static void find_net_extrema(IwNurbsSurface pSur,
                          IwVector3d rTestPoint,
                          int lNumToFind,
                          Span<double> adMinDistSq,
                          Span2d<int> alMinUVIndex,
                          Span<double> adMaxDistSq,
                          Span2d<int> alMaxUVIndex,
                          out int rlNumMinFound,
                          out int rlNumMaxFound)
    {
        rlNumMinFound = 0;
        rlNumMaxFound = 0;
        var err = new IwVector3d();
        var ept = new IwVector3d();
        var uStart = 0;
        var uEnd = pSur.NumUCtrlPts - 1;
        var vStart = 0;
        var vEnd = pSur.NumVCtrlPts - 1;

        for (var u = uStart; u <= uEnd; u++)
        {
            for (var v = vStart; v <= vEnd; v++)
            {
                ept = pSur.GetEuclideanControlPoint(u, v);
                // The squared distance is enough for ranking and avoids a square root.
                err.Set(rTestPoint.x - ept.x, rTestPoint.y - ept.y, rTestPoint.z - ept.z);
                var dist = err.LengthSquared();

                var bInserted = false;
                // The strict comparison places a new distance after any equal ones already listed.
                for (var i = 0; i < rlNumMinFound; i++)
                {
                    if (dist < adMinDistSq[i])
                    {
                        bInserted = true;
                        // The shift writes index rlNumMinFound, which equals lNumToFind once the
                        // list is full, so each span needs lNumToFind + 1 entries, and the last
                        // one is scratch.
                        for (var j = rlNumMinFound; j > i; j--)
                        {
                            adMinDistSq[j] = adMinDistSq[j - 1];
                            alMinUVIndex[j, 0] = alMinUVIndex[j - 1, 0];
                            alMinUVIndex[j, 1] = alMinUVIndex[j - 1, 1];
                        }

                        adMinDistSq[i] = dist;
                        alMinUVIndex[i, 0] = u;
                        alMinUVIndex[i, 1] = v;
                        rlNumMinFound = Math.Min(rlNumMinFound + 1, lNumToFind);
                        break;
                    }
                }

                // A point that is farther than every listed entry is appended only while the list
                // has room. For lNumToFind = 2 and distances 4, 1, 9 in that order, the minimum
                // list goes [4], then [1, 4], and 9 is dropped.
                if (!bInserted && rlNumMinFound < lNumToFind)
                {
                    adMinDistSq[rlNumMinFound] = dist;
                    alMinUVIndex[rlNumMinFound, 0] = u;
                    alMinUVIndex[rlNumMinFound, 1] = v;
                    rlNumMinFound = Math.Min(rlNumMinFound + 1, lNumToFind);
                }

                bInserted = false;
                for (var i = 0; i < rlNumMaxFound; i++)
                {
                    if (dist > adMaxDistSq[i])
                    {
                        bInserted = true;
                        for (var j = rlNumMaxFound; j > i; j--)
                        {
                            adMaxDistSq[j] = adMaxDistSq[j - 1];
                            alMaxUVIndex[j, 0] = alMaxUVIndex[j - 1, 0];
                            alMaxUVIndex[j, 1] = alMaxUVIndex[j - 1, 1];
                        }

                        adMaxDistSq[i] = dist;
                        alMaxUVIndex[i, 0] = u;
                        alMaxUVIndex[i, 1] = v;
                        rlNumMaxFound = Math.Min(rlNumMaxFound + 1, lNumToFind);
                        break;
                    }
                }

                // For the same input the maximum list goes [4], then [4, 1], then [9, 4].
                if (!bInserted && rlNumMaxFound < lNumToFind)
                {
                    adMaxDistSq[rlNumMaxFound] = dist;
                    alMaxUVIndex[rlNumMaxFound, 0] = u;
                    alMaxUVIndex[rlNumMaxFound, 1] = v;
                    rlNumMaxFound = Math.Min(rlNumMaxFound + 1, lNumToFind);
                }
            }
        }
    }
}
