using Teltazo.SolidsSharp.Brep;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Updates the local-operation infos of the faces of a proto difference and tells which faces
    /// agree with a difference of a given type.
    /// </summary>
    public interface IFaceInfoUpdater
    {
        void UpdateFaceInfo(IwBrep protoDiff);

        bool FaceAgreesWithDiff(IwFace face, DiffType diffType, LocalOpFaceInfo faceInfo);

        bool IsDiffTypeAllowed(DiffType diffType);
    }
}
