/*
 * Abstract base for structural items that forwards construction unchanged to IfcProduct and adds a
 * lookup of the relationships that name this item as their relating element.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcStructuralItem : IfcProduct, IIfcStructuralActivityAssignmentSelect
	{
		protected IfcStructuralItem(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,contentHash) {}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Rescans every IfcRelConnectsStructuralActivity in the database each time it is
		/// enumerated, keeping those whose RelatingElement is set and equals this id; an unset
		/// RelatingElement never matches.
		/// </summary>
		public IEnumerable<IfcRelConnectsStructuralActivity> AssignedStructuralActivity { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity).Select(x=>(IfcRelConnectsStructuralActivity)x).Where(x=>(x.RelatingElement.Data==DataEntry.Value)&&(x.RelatingElement.Value==IfcId)); } }
	}
}
