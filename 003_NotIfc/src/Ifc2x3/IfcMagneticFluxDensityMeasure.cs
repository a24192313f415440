using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type DOUBLE.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcMagneticFluxDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcMagneticFluxDensityMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMagneticFluxDensityMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor used when copying; the content hash is computed here from the value.
	/// </summary>
	private IfcMagneticFluxDensityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcMagneticFluxDensityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Reuses an equal stored value, otherwise stores a new one, so each value appears once per
	/// database.
	/// </summary>
	public static IfcMagneticFluxDensityMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// Probe object, never registered, only carrying value and hash for the content search.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcMagneticFluxDensityMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcMagneticFluxDensityMeasure)db.GetObject(existing.First());
		// New ids go below the lowest id in use, so they do not clash with existing ones.
		IfcMagneticFluxDensityMeasure instance = new IfcMagneticFluxDensityMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The copy is added to the other database inside the constructor, under the mapped id.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcMagneticFluxDensityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCMAGNETICFLUXDENSITYMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Exact double equality decides reuse; NaN never matches, while 0.0 and -0.0 do.
		return !ReferenceEquals(item, null) && item is IfcMagneticFluxDensityMeasure other &&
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
