using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual type shall be compatible with the type DOUBLE.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLuminousFluxMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLuminousFluxMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousFluxMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor used on copy; hashes the value and adds the instance under the
	/// mapped id.
	/// </summary>
	private IfcLuminousFluxMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLuminousFluxMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Reuses an equal stored value when found, otherwise creates and registers one.
	/// </summary>
	public static IfcLuminousFluxMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// Probe object with no database, used only to search by content and never registered.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLuminousFluxMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLuminousFluxMeasure)db.GetObject(existing.First());
		// Assigns the next id below the current minimum.
		IfcLuminousFluxMeasure instance = new IfcLuminousFluxMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The copy registers itself in the other database through the constructor.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLuminousFluxMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLUMINOUSFLUXMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Exact == on doubles, so NaN never matches and each NaN spawn adds a new entry.
		return !ReferenceEquals(item, null) && item is IfcLuminousFluxMeasure other &&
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
