using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
namespace NotIfc.Ifc4 {
// ENTITY
public abstract class IfcStructuralItem : IfcProduct, IIfcStructuralActivityAssignmentSelect {
    /// <summary>
    /// Adds no attributes of its own. The content hash is passed through unchanged from the derived
    /// class.
    /// </summary>
    protected IfcStructuralItem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash) {
	}
//// returns all ifc id used in this entity, including OwnerHistory and ObjectPlacement
public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
	}
#region Attributes
#endregion Attributes
	/// Set of structural activities assigned to this structural item. <para>It is the inverse relationship of IfcRelConnectsStructuralActivity.RelatingElement.</para>
	public IEnumerable<IfcRelConnectsStructuralActivity> AssignedStructuralActivity
		=> Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity)
									.Select(x=>(IfcRelConnectsStructuralActivity)x)
									.Where(x=>x.RelatingElement.Data==DataEntry.Value && x.RelatingElement.Value==IfcId);
}

}
