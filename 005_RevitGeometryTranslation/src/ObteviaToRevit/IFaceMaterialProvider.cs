using Autodesk.Revit.DB;

namespace RevitGeometryTranslation.ObteviaToRevit
{
    /// <summary>
    /// Interface for providing materials to faces during BREP translation to Revit.
    /// </summary>
    public interface IFaceMaterialProvider
    {
        /// <summary>
        /// Gets the material ID for a given face.
        /// </summary>
        /// <param name="face">The face to retrieve the material for.</param>
        /// <param name="materialId">Output parameter for the Revit ElementId of the material.</param>
        /// <returns>True if a material exists for the face; otherwise, false.</returns>
        bool GetMaterialForFace(OblaVio.BrepVariants.Face face, out ElementId materialId);
    }
}
