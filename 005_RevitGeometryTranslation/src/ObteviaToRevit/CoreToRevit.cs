/*
 * Extension helpers that turn solids-library vectors, vector lists, axis placements and transforms
 * into their Revit counterparts component by component, plus a knot expansion for NURBS data.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using OblaVio.Transformations;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    static class CoreToRevit
    {
        public static XYZ ToRevit(this IwVector3d v)
        {
            return new XYZ(v.x, v.y, v.z);
        }

        public static List<XYZ> ToRevit(this List<IwVector3d> list)
        {
            var res = new List<XYZ>(list.Count);
            foreach (var p in list)
            {
                res.Add(p.ToRevit());
            }

            return res;
        }

        public static Frame ToRevit(this IwAxis2Placement position)
        {
            return new Frame(position.Origin.ToRevit(), position.XAxis.ToRevit(),
                position.YAxis.ToRevit(), position.ZAxis.ToRevit());
        }

        public static Transform ToRevit(this TransformSRT transf)
        {
            // Origin and bases are copied over as they are, with no normalization.
            return new Transform(Transform.Identity)
            {
                Origin = transf.Translation.ToRevit(),
                BasisX = transf.XAxis.ToRevit(),
                BasisY = transf.YAxis.ToRevit(),
                BasisZ = transf.ZAxis.ToRevit()
            };
        }

        /// <summary>
        /// Expands distinct knots with multiplicities into a flat knot vector, the inverse of
        /// SharedUtils.GetKnots; e.g. multiplicities [3,1,3] with knots [0,0.5,1] give
        /// [0,0,0,0.5,1,1,1].
        /// </summary>
        public static List<double> ToRevitKnots(List<int> knotMult, List<double> knots)
        {
            if (knotMult == null)
            {
                // Without multiplicities the knots are taken to be flat already, and the same list
                // instance is returned.
                return knots;
            }

            var revitKnots = new List<double>();
            for (int iKnot = 0; iKnot < knotMult.Count; iKnot++)
            {
                for (int i = 0; i < knotMult[iKnot]; i++)
                {
                    revitKnots.Add(knots[iKnot]);
                }
            }

            return revitKnots;
        }
    }
}
