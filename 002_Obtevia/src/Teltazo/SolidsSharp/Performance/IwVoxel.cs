using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Performance {
	/// <summary>
	/// A bucket of elements. The lists stay null until first used, so readers must check for null.
	/// </summary>
	public class IwVoxel {
		public List<IwHierarchyElement> m_pHierarchyElements;
		public List<IwGridElement> m_pElements; // a voxel is a list of hierarchy elements in it

		public void Init(IwGrid pGrid) {
			m_pElements = null;
			m_pHierarchyElements = null;
		}
	}
}
