using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type DOUBLE.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLinearStiffnessMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLinearStiffnessMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearStiffnessMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Hashes the value and registers the new instance; used when copying, so the id taken from the
	/// map is kept.
	/// </summary>
	private IfcLinearStiffnessMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLinearStiffnessMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Reuses a stored instance with the same value, otherwise adds one, so equal stiffness values
	/// share one entry.
	/// </summary>
	public static IfcLinearStiffnessMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// The probe has no database and a null id and is never added; it only carries the value
		// and hash for the lookup.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLinearStiffnessMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLinearStiffnessMeasure)db.GetObject(existing.First());
		// Fresh ids are one below the lowest id in use, so they stay clear of existing ones.
		IfcLinearStiffnessMeasure instance = new IfcLinearStiffnessMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The copy adds itself to the other database through the registering constructor.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLinearStiffnessMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLINEARSTIFFNESSMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Plain == on doubles: 0.0 and -0.0 count as equal, while NaN never matches anything.
		return !ReferenceEquals(item, null) && item is IfcLinearStiffnessMeasure other &&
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
