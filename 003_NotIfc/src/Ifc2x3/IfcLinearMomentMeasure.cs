using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type DOUBLE.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLinearMomentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLinearMomentMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearMomentMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Constructor that hashes the value itself and registers the new instance at once; only the
	/// copy path uses it, so the given id is kept as the key.
	/// </summary>
	private IfcLinearMomentMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLinearMomentMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Returns the existing instance when the database already holds an equal value, so each value
	/// is stored once per database.
	/// </summary>
	public static IfcLinearMomentMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// The probe is built with a null database and a null id so it is never registered; it
		// serves only as the key for the content lookup.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLinearMomentMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLinearMomentMeasure)db.GetObject(existing.First());
		// New ids count down from the current minimum, so spawned values never clash with ids
		// already present.
		IfcLinearMomentMeasure instance = new IfcLinearMomentMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// Copies into another database under the id the map yields; the constructor registers the
	/// copy, so nothing is returned.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLinearMomentMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLINEARMOMENTMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Exact double comparison, so NaN never equals itself and Spawn adds a fresh instance for
		// each NaN.
		return !ReferenceEquals(item, null) && item is IfcLinearMomentMeasure other &&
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
