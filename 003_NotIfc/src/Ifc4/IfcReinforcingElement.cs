/*
 * Abstract base for reinforcing element occurrences that adds a SteelGrade reference to the
 * inherited element-component attributes. It passes those and the content hash straight to the
 * base constructor, and reports SteelGrade through ReferencedIfcIds.
 */
using ImportIO = global::ImportIO;
using System.Collections;
using System.Collections.Generic;
using Obtevia;
namespace NotIfc.Ifc4;

public abstract class IfcReinforcingElement : IfcElementComponent {
	/// <summary>Reference</summary>
	public readonly Entry<IfcId> SteelGrade;

	protected IfcReinforcingElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
		SteelGrade = steelGrade_9;
	}
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
		// SteelGrade is yielded after the inherited ids only when its state is Value and its id is
		// not null.
		if (SteelGrade.Data == DataEntry.Value && SteelGrade.Value is IfcId steelGrade && !steelGrade.IsNull) yield return SteelGrade.Value;
	}
}
