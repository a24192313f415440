/*
 * Holds a length quantity, three references plus a length value, as an entity of an IfcDatabase.
 * Spawn computes the content hash once, looks for a stored match through an unregistered probe and
 * registers a new entity only when none is found; the public constructor always registers. The
 * other members parse, print, copy and compare the same four fields in one fixed order.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

// This is the namespace of this generated code
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// A IfcQuantityLength {
	///  lengthValue: Double;
	/// } >> IfcPhysicalSimpleQuantity <<
	/// <para>
	/// This entity defines a length measure value, it shall be used for any length value.
	/// </para>
	/// <para>
	/// The length may be unitless.
	/// </para>
	/// </summary>
	public sealed class IfcQuantityLength : IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// The length measure value for the quantity.
		/// </summary>
		public readonly Entry<double> LengthValue;

		public override IfcClassId ClassId() { return IfcClassId.IfcQuantityLength; }

		/// <summary>
		/// The content hash is computed from the four entries before the private constructor runs,
		/// and registration follows, so the entity is fully set when added.
		/// </summary>
		public IfcQuantityLength(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4 )
			: this(database, id, name_1, description_2, unit_3, lengthValue_4, ComputeContentHash(name_1, description_2, unit_3, lengthValue_4)) {
			AddToDatabase();
		}
		private IfcQuantityLength(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) {
			this.LengthValue = lengthValue_4;
		}

		public static IfcQuantityLength Spawn(IfcDatabase db,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4 ) {
			uint thisContentHash = ComputeContentHash(name_1, description_2, unit_3, lengthValue_4);
			// The probe has a null database and IfcId.Null and is never registered; it only
			// carries entries and hash for the lookup.
			IEnumerable<IfcId> idsWithFoot = db.ExistingIfcId(new IfcQuantityLength(null, IfcId.Null, name_1, description_2, unit_3, lengthValue_4, thisContentHash));
			if (idsWithFoot != null) {
				// A returned sequence is treated as a match, and the entity with the smallest Id
				// in it is returned rather than a new one.
				return (IfcQuantityLength)db.GetObject(new IfcId(idsWithFoot.Select(x => x.Id).Min()));
			}
			// With no match the id becomes MaxIfcId() + 1, e.g. 58 when 57 is highest, and
			// registration must be called here because the private constructor does not do it.
			var i = new IfcQuantityLength(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, lengthValue_4, thisContentHash);
			i.AddToDatabase();
			return i;
		}

		public static (bool, IfcBase) TryQuantityLengthFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {

			string txt;
			bool valid = true;
			// Each field is taken by position, and a missing one reads as "$" instead of throwing.
			txt = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_1)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityLength {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				// On failure the error is logged, the flag turns false and a null entry stands in
				// so the next fields are still parsed.
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_2)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityLength {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> unit_3)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityLength {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<double> lengthValue_4)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityLength {id.ToIfcString()} : Cannot parse Entry<double> from {txt}");
				lengthValue_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			// The entity is registered in database even when the flag is false.
			return (valid, new IfcQuantityLength(database, id, name_1, description_2, unit_3, lengthValue_4));
		}

		public override string ToString() {
			// The output order mirrors the parser's field order; only name and description need
			// the database to render.
			return $"{IfcId.ToIfcString()}= IFCQUANTITYLENGTH("
					+ $"{Name.SelectToIfcString(Database)},"
					+ $"{Description.SelectToIfcString(Database)},"
					+ $"{Unit.ToIfcString()},"
					+ $"{LengthValue.ToIfcString()});";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// References are remapped through map into the ids used in other; the length value holds
		/// no id and goes over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var thisIetf = IfcId.IfcIdCopy(map);
			var name_1=Name.IfcIdCopy(map);
			var description_2=Description.IfcIdCopy(map);
			var unit_3=Unit.IfcIdCopy(map);
			new IfcQuantityLength(other, thisIetf, name_1, description_2, unit_3, LengthValue);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Shallow equality: the same referenced ids and the same length value, regardless of what
		/// those ids point to.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			return item is IfcQuantityLength t
					&& this.Name == t.Name
					&& this.Description == t.Description
					&& this.Unit == t.Unit
					&& this.LengthValue == t.LengthValue
					 ;
		}

		private static uint ComputeContentHash(
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4 ) {
			// The order of Add calls is part of the result, so reordering them gives a different
			// hash for the same data.
			var hash32 = new Crc32();
			hash32.Add(name_1);
			hash32.Add(description_2);
			hash32.Add(unit_3);
			hash32.Add(lengthValue_4);
			return hash32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash32 = new Crc32();
			hash32.AddDeepHash(Database, Name, addOns);
			hash32.AddDeepHash(Database, Description, addOns);
			hash32.AddDeepHash(Database, Unit, addOns);
			hash32.Add(LengthValue);
			// A null addOns map and an IfcId with no entry both leave the add-on list null.
			var addOnsIds = (addOns == null) || !addOns.TryGetValue(IfcId, out var list) ? null : list;
			hash32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsIds, addOns, true));
			return hash32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field for field, comparing references by content across the two
		/// databases and ending with both add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
						Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcQuantityLength t)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, t.Database, t.Unit, itemAddOns)) return false;
			if (LengthValue != t.LengthValue) return false;
			var addOnsIds = (thisAddOns == null) || !thisAddOns.TryGetValue(IfcId, out var list) ? null : list;
			var addOnsIdsT = (itemAddOns == null) || !itemAddOns.TryGetValue(t.IfcId, out var listT) ? null : listT;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsIds, thisAddOns, t.Database, addOnsIdsT, itemAddOns, true);
		}
	}
}
