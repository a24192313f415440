/*
 * Abstract base for simple properties that passes name, description and content hash to
 * IfcProperty and adds no references of its own.
 */
using Obtevia;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcSimpleProperty : IfcProperty
	{
		protected IfcSimpleProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	}
}
