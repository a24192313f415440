using Teltazo.SolidsSharp.Core;
using Obtevia;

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
    }
}
