using Teltazo.SolidsSharp.Core;

namespace Obtevia.RecognitionUtils
{
    public partial struct ExtentsWithBarycenter
    {
        /// <summary>
        /// Counts a point into the barycenter (the mean of all points added).
        /// </summary>
        public void AddPoint(in IwVector3d point)
        {
            _barycenter = _barycenter + point;
            _nbPoints++;
        }
    }
}
