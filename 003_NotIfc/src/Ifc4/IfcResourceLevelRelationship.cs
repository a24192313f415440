/*
 * Abstract base that stores a name and a description entry, and reports either one as a referenced
 * id when it holds one.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4 {

public abstract class IfcResourceLevelRelationship : IfcBase {
	public readonly Entry<IfcId> Name;
	public readonly Entry<IfcId> Description;

	protected IfcResourceLevelRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name,
		Entry<IfcId> description, uint contentHash) : base(database, id, contentHash) {
		Name = name;
		Description = description;
	}

	public override IEnumerable<IfcId> ReferencedIfcIds() {
		// An entry is yielded only if its DataEntry state is Value and its id is not null, so
		// zero, one or two ids come back.
		if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
			yield return Name.Value;
		if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
			yield return Description.Value;
	}
}

} // namespace
