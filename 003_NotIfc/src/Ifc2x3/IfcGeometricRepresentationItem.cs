/*
 * Abstract base for geometric representation items: it only passes database, id and content hash
 * upward and reports no referenced ids, without consulting its base.
 */
namespace NotIfc.Ifc2x3
{
	using Obtevia;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class IfcGeometricRepresentationItem : IfcRepresentationItem //ABS ENTITY SUBTYPE OF (IfcRepresentationItem);
	{
		protected IfcGeometricRepresentationItem(IfcDatabase database, IfcId id, uint contentHash)
			: base(database, id, contentHash)
		{ }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
	}
}
