// 
// THIS FILE CODE IS GERNERATED. DO NOT EDIT MANUALLY!!!
// 

using System.Collections.Generic;

namespace NotIfc.Ifc4 {

public abstract class IfcStructuralLoad
		: IfcBase {

	public readonly Entry<IfcId> Name;

	protected IfcStructuralLoad(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
		: base(database, id, contentHash) {
		Name = name_1;
	}

	public override IEnumerable<IfcId> ReferencedIfcIds() {
		if (Name.Data == DataEntry.Value) {
			var i = Name.Value;
			if (!i.IsNull) {
				yield return Name.Value;
			}
		}
	}
}

} // ns
