namespace Teltazo.SolidsSharp.Core {
    public partial struct IwVector3f {
        /// <summary>
        /// Draws the point to the graphics renderer.
        /// </summary>
        public readonly void Draw() {
            Gfx.DrawPoint(GetVector3d());
        }
    }
}
