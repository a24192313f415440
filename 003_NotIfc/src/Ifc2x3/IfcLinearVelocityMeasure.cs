using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type DOUBLE.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLinearVelocityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLinearVelocityMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearVelocityMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor used by AddCopyTo; the hash is derived from the value here.
	/// </summary>
	private IfcLinearVelocityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLinearVelocityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Returns the shared instance for this value if the database has one, else stores a new one.
	/// </summary>
	public static IfcLinearVelocityMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// Probe object, never registered, used only to look up an equal value by its content hash.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLinearVelocityMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLinearVelocityMeasure)db.GetObject(existing.First());
		// Ids for new values are taken below the current minimum, one step lower with each call.
		IfcLinearVelocityMeasure instance = new IfcLinearVelocityMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The copied instance is added to the other database inside the constructor.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLinearVelocityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLINEARVELOCITYMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Exact double equality decides reuse, so values differing only in the last bit are stored
		// separately.
		return !ReferenceEquals(item, null) && item is IfcLinearVelocityMeasure other &&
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
