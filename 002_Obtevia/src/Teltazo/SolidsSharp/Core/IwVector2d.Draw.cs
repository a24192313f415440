namespace Teltazo.SolidsSharp.Core {
    public partial struct IwVector2d {
        /// <summary>
        /// Draws the point, in the XY plane, to the graphics renderer.
        /// </summary>
        public readonly void Draw() {
            Gfx.DrawPoint(new IwVector3d(x, y, 0.0));
        }
    }
}
