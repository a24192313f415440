/*
 * Base for every rooted entity: it holds the global id, the owner history reference, and the name
 * and description references, and it reports which of those references are actually set.
 */
namespace NotIfc.Ifc4x3Add2;
using Obtevia;
using NotIfc;
using System.Collections.Generic;
using Messages = global::Obtevia.Messages;

public abstract class IfcRoot: IfcBase, IRoot
{
	public readonly QGuid GlobalId;
	public readonly Entry<IfcId> OwnerHistory;
	public readonly Entry<IfcId> Name;
	public readonly Entry<IfcId> Description;

	

	/// <summary>
	/// Exposes GlobalId under the name the IRoot interface uses.
	/// </summary>
	public QGuid Guid => GlobalId;

	protected IfcRoot( IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash )
		: base(database, id, contentHash)
	{
		this.GlobalId = globalId_1;this.OwnerHistory = ownerHistory_2;this.Name = name_3;this.Description = description_4;
	}

	/// <summary>
	/// Yields up to three ids, in the order OwnerHistory, Name, Description, skipping entries
	/// without a value and ids that are null.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		IfcId id;
		if (this.OwnerHistory.Data == DataEntry.Value) { id = this.OwnerHistory.Value; if (!id.IsNull) yield return this.OwnerHistory.Value; }
		if (this.Name.Data == DataEntry.Value) { id = this.Name.Value; if (!id.IsNull) yield return this.Name.Value; }
		if (this.Description.Data == DataEntry.Value) { id = this.Description.Value; if (!id.IsNull) yield return this.Description.Value; }
	}

}
