/*
 * Abstract colour base holding an optional Name reference, reported as a referenced id only when
 * its entry has a value and the id is not null.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
	public abstract class IfcColourSpecification : IfcPresentationItem, IIfcColour, IIfcFillStyleSelect
	{
		public readonly Entry<IfcId> Name;
		protected IfcColourSpecification(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
			: base(database, id, contentHash)
		{
			Name = name_1;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull) { yield return Name.Value; }
			yield break;
		}
	}
}
