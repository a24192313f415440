using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance {
	public partial class IwGrid {
		/// <summary>
		/// The voxel holding the point, the 3D twin of IwGrid2D's mapping: points outside the
		/// grid are clamped onto its border voxels (rbOutsideGrid tells), and the max faces map
		/// to the last voxel.
		/// </summary>
		public void GetVoxelAddress(IwVector3d crPoint, Span<int> rlAddress, out bool rbOutsideGrid) {
			IwVector3d point = crPoint - m_sBBox.Min;
			IwVector3d diagonal = m_sBBox.DiagonalVector;
			rbOutsideGrid = false;
			for (int i = 0; i < 3; i++) {
				double dNormalized = diagonal[i] > 0.0 ? point[i] / diagonal[i] : 0.0;
				if (dNormalized < 0.0 || dNormalized > 1.0)
					rbOutsideGrid = true;
				dNormalized = Math.Min(1.0, Math.Max(0.0, dNormalized));
				if (dNormalized > 0.9999999999)
					dNormalized -= 0.0000000001;
				rlAddress[i] = Math.Min(m_lSize[i] - 1, (int)Math.Floor(dNormalized * m_lSize[i]));
			}
		}

		/// <summary>
		/// The box of a voxel from its address and the voxel size (not clamped to the grid).
		/// </summary>
		public IwExtent3d GetVoxelBBox(ReadOnlySpan<int> lAddress) {
			IwVector3d min = new IwVector3d(
				m_sBBox.Min.x + lAddress[0] * m_sVoxelSize.x,
				m_sBBox.Min.y + lAddress[1] * m_sVoxelSize.y,
				m_sBBox.Min.z + lAddress[2] * m_sVoxelSize.z);
			return new IwExtent3d(in min, min + m_sVoxelSize);
		}
	}
}
