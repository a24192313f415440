using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Decides which faces previewed from an intersection graph become faces of the constructed
    /// brep, and which of two coincident faces is kept when they are merged.
    /// </summary>
    public interface IFaceFilter
    {
        /// <summary>
        /// True when the previewed face is to be constructed.
        /// </summary>
        bool Accept(PreviewFace face);

        /// <summary>
        /// Of two coincident faces with the given relative orientation, the face that is kept; the
        /// other one is merged into it. By default the first face is kept.
        /// </summary>
        IwFace? SelectCoincidentFaceToMerge(IwFace face, IwFace otherFace, IwOrientationType orientation) => face;
    }
}
