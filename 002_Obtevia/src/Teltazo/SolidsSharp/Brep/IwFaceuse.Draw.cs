using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFaceuse
    {
        /// <summary>
        /// Draws the faceuse's loopuses; with mode 2 or more also the face's surface cross hatch.
        /// </summary>
        public void Draw(int mode)
        {
            foreach (var pLoopuse in EnumerateLoopuses())
                pLoopuse.Draw();
            if (mode >= 2)
                Face?.Draw(CurveDisplayType.SurfaceCrossHatch);
        }
    }
}
