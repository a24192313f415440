/*
 * Lists the ids an extended-properties object refers to: Name and Description when set and not
 * null, plus each non-null id in Properties. A null collection is skipped, and nothing is taken
 * from the base.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
public partial class IfcExtendedProperties : IfcPropertyAbstraction
{
	public override IEnumerable<IfcId> ReferencedIfcIds() { 
	if (Name.Data == DataEntry.Value)
	{
		var id = Name.Value;
		if (!id.IsNull) yield return Name.Value;
	}
	if (Description.Data == DataEntry.Value)
	{
		var id = Description.Value;
		if (!id.IsNull) yield return Description.Value;
	}
	if (Properties.Data == DataEntry.Value && Properties.Value != null) 
	{ 
	foreach (var id in Properties.Value.Where(id => !id.IsNull)) yield return id; 
	}
	}
}
} // namespace Ifc4
