using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceSampleGrid
    {
        /// <summary>
        /// A debug drawer: the sample points of the grid joined along both index directions, the
        /// lines of one direction in blue and the other in red.
        /// </summary>
        public void DrawDataGrid()
        {
            List<IwVector3d> polyline = new List<IwVector3d>();
            Gfx.Blue();
            for (int i = 0; i < m_iNumVLines; i++)
            {
                polyline.Clear();
                for (int j = 0; j < m_iNumULines; j++)
                    polyline.Add(GetPointSample(i, j).m_vP);
                Gfx.DrawPolyLine(polyline);
            }
            Gfx.Red();
            for (int j = 0; j < m_iNumULines; j++)
            {
                polyline.Clear();
                for (int i = 0; i < m_iNumVLines; i++)
                    polyline.Add(GetPointSample(i, j).m_vP);
                Gfx.DrawPolyLine(polyline);
            }
        }
    }
}
