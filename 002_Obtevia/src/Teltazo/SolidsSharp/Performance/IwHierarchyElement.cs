/*
 * Base for objects placed in an IwGrid: each carries its own grid element, an expansion tolerance
 * set at construction, and an abstract ExpandHierarchy step.
 */
namespace Teltazo.SolidsSharp.Performance {
	public abstract class IwHierarchyElement {
		public bool m_bHasBeenExpanded;
		public IwGridElement m_vGridElement = new IwGridElement();
		public bool m_bExpandable = true;
		public double m_dExpansionTolerance;

		public IwHierarchyElement(double dExpansionTolerance) {
			m_dExpansionTolerance = dExpansionTolerance;
		}

		public abstract void ExpandHierarchy(IwGrid pGrid);  // construct initial hierarchy
	}
}
