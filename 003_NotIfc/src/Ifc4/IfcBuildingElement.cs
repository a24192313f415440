/*
 * Abstract layer between the element base and concrete building elements. Its constructor passes
 * all fields and the content hash straight to the base. It adds no data, so ReferencedIfcIds
 * simply returns the base result.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using ValueTupleOfBoolAndIfcType = System.ValueTuple<bool, NotIfc.Ifc4.IfcBuildingElement>;

namespace NotIfc.Ifc4
{
	public abstract class IfcBuildingElement : IfcElement
	{
		#region implement IIfcBase
		protected IfcBuildingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		#endregion

	}
}
