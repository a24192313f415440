using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type of the IfcLogical shall be a TRUE, FALSE or UNKNOWN data type.  TRUE represents that the condition is satisfied; FALSE represents that the condition is not satisfied; and UNKNOWN represents the case in which it has not been determined by the means available of whether the condition is satisfied or not.</p>
/// </summary>
public sealed class IfcLogical : IfcBase, IIfcInline, IIfcSimpleValue, ILogical {

	public readonly LOGICAL Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLogical;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLogical;
	public LOGICAL GetData => this.Value;

	/// <summary>
	/// NULL is the only rejected value; TRUE, FALSE and UNKNOWN are all accepted.
	/// </summary>
	public static bool ValidData(IfcDatabase database, LOGICAL value) => value != LOGICAL.NULL;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor used by AddCopyTo; the content hash is computed from the logical
	/// value.
	/// </summary>
	private IfcLogical(IfcDatabase db, NotIfc.IfcId ifcId, LOGICAL value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLogical(IfcDatabase db, NotIfc.IfcId ifcId, LOGICAL value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Reuses the stored instance for the same logical value, so a database holds at most one entry
	/// per state.
	/// </summary>
	public static IfcLogical Spawn(IfcDatabase db, LOGICAL value) {
		uint contentHash = ImportIO.ContentHash(value);
		// Probe with null database and null id, built only for the content lookup and never added.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLogical(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLogical)db.GetObject(existing.First());
		// New ids go one below the current minimum id, so they never collide with existing ones.
		IfcLogical instance = new IfcLogical(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The constructor adds the copy to the other database itself.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLogical(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLOGICAL(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Equal only when both are IfcLogical with the same state; null or another type gives
		// false.
		return !ReferenceEquals(item, null) && item is IfcLogical other &&
			this.Value == other.Value;
	}

	/// <summary>
	/// Set of instances which are private add-ons, following this instance which shall then be removed from the database if this instance is removed.
	/// </summary>
	public override IEnumerable<NotIfc.IfcId> AddOnTo() => Enumerable.Empty<NotIfc.IfcId>();

	/// <summary>
	/// Hash code including add-ons.
	/// </summary>
	public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn) =>
		ContentHash;

	/// <summary>
	/// Equality test including add-ons.
	/// </summary>
	public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn) =>
		this.SameContent(item);

	#endregion
}

}
