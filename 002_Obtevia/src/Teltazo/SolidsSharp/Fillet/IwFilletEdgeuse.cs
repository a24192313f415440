/*
 * Provides an edgeuse owned by the first shell of a fillet brep's infinite region; it registers
 * itself with its fillet geometry when assigned and unregisters when disposed.
 */
namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// Implements an IwEdgeuse that can be used with an IwFilletBrep
    /// </summary>
    public class IwFilletEdgeuse : Brep.IwEdgeuse
    {
        IwFilletGeom m_pFilletGeom;

        public IwFilletEdgeuse(IwFilletBrep pPseudoBrep)
        {

            var region = pPseudoBrep.InfiniteRegion;

            var ShellList = region.GetShells();

            // A brep whose infinite region has no shell yet gets shell and vertex topology built
            // here, and the list is read again so that index 0 exists.
            if (ShellList.Count == 0)
            {
                pPseudoBrep.MakeShellVertexTopology(region, out var shell, out var vertex);
                ShellList = region.GetShells();
            }

            m_pSorLU = ShellList[0];

            // Records that the owner stored above is a shell.
            m_tEdgeuseType = Core.IwTopologyType.IwShell;
        }

        public override void Dispose()
        {
            // The IsDisposed guard means repeated calls unregister from the fillet geometry only
            // once.
            if (!IsDisposed)
            {
                if (m_pFilletGeom != null)
                {
                    m_pFilletGeom.RemoveReferencedFilletEdgeuse(this);
                }
                IsDisposed = true;
            }
        }

        public IwFilletGeom FilletGeom
        {
            set {
                // Assigning null stores null without registering with any geometry.
                if (value != null)
                {
                    value.AddReferencedFilletEdgeuse(this);
                }
                m_pFilletGeom = value; }
            get { return m_pFilletGeom; }
        }

        public IwFilletVertexuse FilletVertexuse
        {
            set { m_pVU = value; }
        }

        public Teltazo.SolidsSharp.Curve.IwCurve CurveUV
        {
            set { SetUVTrimCurvePointer(value); }
        }
    }
}
