/*
 * Reports no referenced ids, so reference walks find nothing to follow here unless a subclass
 * overrides this.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
public partial class IfcExternalInformation : IfcBase, IIfcResourceObjectSelect
{
	public override IEnumerable<IfcId> ReferencedIfcIds() { 
	return Enumerable.Empty<IfcId>();
	}
}
} // namespace Ifc4
