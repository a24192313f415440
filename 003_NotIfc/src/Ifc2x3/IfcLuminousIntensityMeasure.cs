using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type REAL.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLuminousIntensityMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLuminousIntensityMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousIntensityMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor used by AddCopyTo; hashes the value and adds the instance.
	/// </summary>
	private IfcLuminousIntensityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLuminousIntensityMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Returns the stored instance for an equal value when present, otherwise adds a new one.
	/// </summary>
	public static IfcLuminousIntensityMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// Lookup probe with null database and null id, never added to any database.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLuminousIntensityMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLuminousIntensityMeasure)db.GetObject(existing.First());
		// New ids are one below the current minimum, so each new value gets a lower id.
		IfcLuminousIntensityMeasure instance = new IfcLuminousIntensityMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The constructor registers the copy in the other database.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLuminousIntensityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLUMINOUSINTENSITYMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Plain == on doubles decides sharing; NaN is never equal, so each NaN spawn stores a new
		// entry.
		return !ReferenceEquals(item, null) && item is IfcLuminousIntensityMeasure other &&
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
