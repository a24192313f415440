/*
 * Abstract base for connection geometry entities; it passes the database, id and content hash to
 * IfcBase and reports no referenced ids unless a subclass overrides it.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcConnectionGeometry : IfcBase
	{
		protected IfcConnectionGeometry(IfcDatabase database, IfcId id, uint contentHash)
			: base(database, id, contentHash)
		{

		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
	}
}
