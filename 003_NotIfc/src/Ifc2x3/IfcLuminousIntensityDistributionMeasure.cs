using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
/// <summary>
/// <p>The actual shall be compatible with the type REAL.</p><p>Set of expressions.</p>
/// </summary>
public sealed class IfcLuminousIntensityDistributionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {

	public readonly double Value;

	public override IfcClassId ClassId() => IfcClassId.IfcLuminousIntensityDistributionMeasure;
	public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure;
	public double GetData => this.Value;

	public static bool ValidData(IfcDatabase database, double value) => true;

	#region IfcDatabaseAccess

	/// <summary>
	/// Registering constructor for the copy path; the hash comes from the value and the instance is
	/// added right away.
	/// </summary>
	private IfcLuminousIntensityDistributionMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
		AddToDatabase();
	}

	private IfcLuminousIntensityDistributionMeasure(IfcDatabase db, NotIfc.IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
		this.Value = value;
	}

	/// <summary>
	/// Looks up an equal stored value first so identical measures share one instance; only when
	/// none exists is a new one added.
	/// </summary>
	public static IfcLuminousIntensityDistributionMeasure Spawn(IfcDatabase db, double value) {
		uint contentHash = ImportIO.ContentHash(value);
		// The probe has a null database and a null id, so it is never stored and only drives the
		// content lookup.
		IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcLuminousIntensityDistributionMeasure(null, NotIfc.IfcId.Null, value, contentHash));
		if (existing != null) return (IfcLuminousIntensityDistributionMeasure)db.GetObject(existing.First());
		// Ids for new values count down from the lowest id in use, keeping them apart from
		// existing ones.
		IfcLuminousIntensityDistributionMeasure instance = new IfcLuminousIntensityDistributionMeasure(db, new NotIfc.IfcId(db.MinIfcId() - 1), value, contentHash);
		instance.AddToDatabase();
		return instance;
	}

	#endregion

	#region IIfcBase

	public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds() => Enumerable.Empty<NotIfc.IfcId>();
	/// <summary>
	/// The copy adds itself to the other database through the registering constructor, under the id
	/// taken from the map.
	/// </summary>
	public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other) => new IfcLuminousIntensityDistributionMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
	public override string ToString() => "IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE(" + ImportIO.ToIfcString(this.Value) + ')';

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameData(IIfcBase item) => this.SameContent(item);

	/// <summary>
	/// Structural equality comparison ignoring IfcId.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Exact double comparison: 0.0 equals -0.0, NaN equals nothing, including itself.
		return !ReferenceEquals(item, null) && item is IfcLuminousIntensityDistributionMeasure other &&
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
