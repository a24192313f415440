/*
 * Base for colour specifications: it holds the optional Name reference shared by the subclasses.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcColourSpecification : IfcBase, IIfcColour, IIfcFillStyleSelect, IIfcSymbolStyleSelect
	{
		public readonly Entry<IfcId> Name;
		protected IfcColourSpecification( IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash )
			: base( database, id, contentHash )
		{
			Name = name_1;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Name counts as a reference only when its entry holds a value and that id is not
			// Null.
			if ( Name.Data == DataEntry.Value && !Name.Value.IsNull )
				yield return Name.Value;
		}
	} // class
} // namespace
