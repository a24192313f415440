/*
 * Converts a brep variant into a Revit solid by unwrapping its content and handing exact breps and
 * polygonal breps to their own translators, passing the optional face material provider through.
 */
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    public static class BrepToRevit
    {
        public static global::Autodesk.Revit.DB.Solid TranslateToRevit(
            this global::OblaVio.BrepVariants.Brep brep,
            IFaceMaterialProvider faceMaterialProvider = null)
        {
            switch (brep.Get())
            {
                case Teltazo.SolidsSharp.Brep.IwBrep ibrep:
                    return IwBrepToRevit.TranslateToRevit(ibrep, faceMaterialProvider);
                case Teltazo.SolidsSharp.Polygon.IwPolyBrep pbrep:
                    return IwPolyBrepToRevit.TranslateToRevit(pbrep, faceMaterialProvider);
            }

            // Any other content yields null.
            return null;
        }
    }
}
