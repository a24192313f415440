using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.Transformations;

namespace RevitGeometryTranslation.RevitToObtevia
{
    public static class BasicTranslation
    {
        /// <summary>
        /// Translates a Revit XYZ to a Obtevia IwVector3d
        /// </summary>
        /// <param name="revitPoint"></param>
        /// <returns></returns>
        public static IwVector3d ToIwVector3d(this Autodesk.Revit.DB.XYZ revitPoint)
        {
            // Copies coordinates unchanged with no unit or axis conversion, so the result stays in
            // Revit's internal units.
            return new IwVector3d(revitPoint.X, revitPoint.Y, revitPoint.Z);
        }

        /// <summary>
        /// Translates a Revit UV to a Obtevia IwVector2d
        /// </summary>
        /// <param name="revitUV"></param>
        /// <returns></returns>
        public static IwVector2d ToIwVector2d(this Autodesk.Revit.DB.UV revitUV)
        {
            // Copies parameters unchanged; the result lies in the Revit face's own parameter
            // space.
            return new IwVector2d(revitUV.U, revitUV.V);
        }

        /// <summary>
        /// Translates a Revit Transform to a TransformSRT, the inverse of CoreToRevit.ToRevit: the origin becomes the
        /// translation, BasisX and BasisY the axes. A transform that scales or mirrors gives unit axes and the scale,
        /// negative for a mirror.
        /// </summary>
        public static TransformSRT ToTransform(this Autodesk.Revit.DB.Transform revitTransform)
        {
            IwVector3d x = revitTransform.BasisX.ToIwVector3d();
            IwVector3d y = revitTransform.BasisY.ToIwVector3d();
            double scale = x.Length();
            if (x.CrossProduct(y).Dot(revitTransform.BasisZ.ToIwVector3d()) < 0)
            {
                scale = -scale;
            }
            return new TransformSRT(revitTransform.Origin.ToIwVector3d(), x / scale, y / scale, scale);
        }
    }
}
