/*
 * Abstract base for bounded surfaces with no attributes of its own. Its walk returns no ids and
 * leaves out those of IfcSurface.
 */
namespace NotIfc.Ifc4
{
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

	public abstract class IfcBoundedSurface : IfcSurface
	{
		protected IfcBoundedSurface(IfcDatabase database, IfcId id, uint contentHash)
			: base(database, id, contentHash)
		{
		}

		/// WALK
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// WALK

	}
}
