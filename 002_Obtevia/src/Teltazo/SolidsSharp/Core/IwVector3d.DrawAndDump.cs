namespace Teltazo.SolidsSharp.Core {
    public partial struct IwVector3d {
        /// <summary>
        /// Draws the point to the graphics renderer.
        /// </summary>
        public readonly void Draw() {
            Gfx.DrawPoint(this);
        }

        /// <summary>
        /// Draws the vector as a line from <paramref name="origin"/> to origin + this.
        /// </summary>
        public readonly void Draw(in IwVector3d origin) {
            Gfx.DrawLine(origin, origin + this);
        }

        public readonly void Dump() {
            IwAssert.Message(ToString());
        }
    }
}
