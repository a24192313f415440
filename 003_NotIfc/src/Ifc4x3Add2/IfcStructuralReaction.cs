namespace NotIfc.Ifc4x3Add2;

/// <summary>
/// Adds no attributes; it only passes every argument, including the precomputed content hash, on to
/// its base class.
/// </summary>
public abstract class IfcStructuralReaction : IfcStructuralActivity {
	/// <summary>
	/// Generate a new <c>IfcStructuralReaction</c> object.
	/// Warning: Do not use this constructor, use one of the subclasses instead.
	/// </summary>
	protected IfcStructuralReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash) {
	}

	/// <summary>
	/// Returns the IfcIds of all the object references.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
		// Yields only the base class references, because this type adds no fields of its own.
		foreach (var c in base.ReferencedIfcIds()) {
			yield return c;
		}
	}
}
