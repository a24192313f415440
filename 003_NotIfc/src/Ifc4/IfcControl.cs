using System;
using System.Collections.Generic;
using System.Linq;
using PVOid = System.UInt32;
namespace NotIfc.Ifc4 {
/// <summary>
/// Base for control records; adds an Identification entry that refers to a string in the store.
/// </summary>
public abstract class IfcControl
	: IfcObject {
#region Attributes
	public readonly Entry<IfcId> Identification;
#endregion

#region Implementations

#endregion

#region GEOMETRY

#endregion

#region Constructors
	/// <summary>Abstract super class constructor for controls, which impose limitations on the processes that use the controlled items.</summary>
	/// <remarks>attributes: <ul><li><i>Identification: </i><b>IfcIdentifier </b>
	///				<p>Alphanumeric code which identifies this control within the project's identification system.</p></li></ul>
	///</remarks>
	protected IfcControl(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, PVOid contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
		// Identification is kept as given; the subclass handles hashing and registration.
		Identification = identification_6;
	}

#endregion

#region Abstract accessors
	/// <returns>all entities referenced by this particular entity.</returns>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		// Base references come first, then Identification only when it is set and not the null id.
		foreach(var id in base.ReferencedIfcIds()) yield return id;
		if(Identification.Data == DataEntry.Value) {
			var data = Identification.Value;
			if(!data.IsNull) yield return Identification.Value;
		}
	}

#endregion

#region Inverse accessors

	/// <summary>
	/// Scans every control assignment in the database and keeps those whose relating control is
	/// this record.
	/// </summary>
	public IEnumerable<IfcRelAssignsToControl> Controls {
		get {
			return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToControl).Select(x => (IfcRelAssignsToControl)x).Where(x => x.RelatingControl.Data == DataEntry.Value && x.RelatingControl.Value == this.IfcId);
		}
	}
#endregion

} // IfcControl




} // Ifc4
