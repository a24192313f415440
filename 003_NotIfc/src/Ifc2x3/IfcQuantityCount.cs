/*
 * Holds a count quantity (name, description and unit references plus a count value) in an
 * IfcDatabase. The public constructor and Spawn register new instances, while the private
 * constructor only sets fields, which lets Spawn probe for identical content before it allocates
 * an id. Import, ToString, AddCopyTo and the comparison methods all handle the four fields in the
 * same order.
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
	/// A IfcQuantityCount {
	///  countValue: Double;
	/// } >> IfcPhysicalSimpleQuantity <<
	/// <para>
	/// This entity defines a count measure value, it shall be used for counting elements of a project entity or
	/// for measuring the steps at one direction.
	/// </para>
	/// <para>
	/// The count value may be unitless.
	/// </para>
	/// </summary>
	public sealed class IfcQuantityCount : IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// The count measure value for the quantity.
		/// </summary>
		public readonly Entry<double> CountValue;

		public override IfcClassId ClassId() { return IfcClassId.IfcQuantityCount; }

		/// <summary>
		/// Registers the new instance in database right away, so each call adds an entity even when
		/// an identical one is already stored; Spawn is the path that reuses one.
		/// </summary>
		public IfcQuantityCount(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> countValue_4 )
			: this(database, id, name_1, description_2, unit_3, countValue_4, ComputeContentHash(name_1, description_2, unit_3, countValue_4)) {
			AddToDatabase();
		}
		/// <summary>
		/// Sets fields and hands the precomputed hash to the base without registering, which is
		/// what lets Spawn build a probe with a null database.
		/// </summary>
		private IfcQuantityCount(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> countValue_4, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) {
			this.CountValue = countValue_4;
		}

		public static IfcQuantityCount Spawn(IfcDatabase db,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> countValue_4 ) {
			uint thisContentHash = ComputeContentHash(name_1, description_2, unit_3, countValue_4);
			IEnumerable<IfcId> idsWithFoot = db.ExistingIfcId(new IfcQuantityCount(null, IfcId.Null, name_1, description_2, unit_3, countValue_4, thisContentHash));
			if (idsWithFoot != null) {
				// Among several matches the lowest Id wins, e.g. #12 and #7 give #7, so repeated
				// calls return one stable object.
				return (IfcQuantityCount)db.GetObject(new IfcId(idsWithFoot.Select(x => x.Id).Min()));
			}
			// New ids are one above the current maximum, e.g. 41 after 40; this constructor skips
			// registration, hence the explicit AddToDatabase.
			var i = new IfcQuantityCount(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, countValue_4, thisContentHash);
			i.AddToDatabase();
			return i;
		}

		public static (bool, IfcBase) TryQuantityCountFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {

			string txt;
			bool valid = true;
			// A list shorter than four yields "$" for each missing trailing field rather than an
			// index error.
			txt = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_1)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityCount {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				// A failed field is logged and replaced by a null entry so parsing continues; the
				// entity is still built and registered, and only the returned flag shows the
				// failure.
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_2)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityCount {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> unit_3)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityCount {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<double> countValue_4)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityCount {id.ToIfcString()} : Cannot parse Entry<double> from {txt}");
				countValue_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			return (valid, new IfcQuantityCount(database, id, name_1, description_2, unit_3, countValue_4));
		}

		public override string ToString() {
			// Fields are written in the order the parser reads them; name and description are
			// rendered through the database, unit and count on their own.
			return $"{IfcId.ToIfcString()}= IFCQUANTITYCOUNT("
					+ $"{Name.SelectToIfcString(Database)},"
					+ $"{Description.SelectToIfcString(Database)},"
					+ $"{Unit.ToIfcString()},"
					+ $"{CountValue.ToIfcString()});";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Its own id and the three references are translated through map, the count value is
		/// passed as it is, and the public constructor registers the result in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var thisIetf = IfcId.IfcIdCopy(map);
			var name_1=Name.IfcIdCopy(map);
			var description_2=Description.IfcIdCopy(map);
			var unit_3=Unit.IfcIdCopy(map);
			new IfcQuantityCount(other, thisIetf, name_1, description_2, unit_3, CountValue);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Compares stored entries only, so references to different ids differ even if the entities
		/// behind them hold equal data; DeepEquals follows them instead.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			return item is IfcQuantityCount t
					&& this.Name == t.Name
					&& this.Description == t.Description
					&& this.Unit == t.Unit
					&& this.CountValue == t.CountValue
					 ;
		}

		private static uint ComputeContentHash(
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> countValue_4 ) {
			var hash32 = new Crc32();
			hash32.Add(name_1);
			hash32.Add(description_2);
			hash32.Add(unit_3);
			hash32.Add(countValue_4);
			return hash32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Referenced entities enter by content, not id, followed by the add-on set found for this
		/// IfcId in addOns; the fields match those DeepEquals checks, in the same order.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash32 = new Crc32();
			hash32.AddDeepHash(Database, Name, addOns);
			hash32.AddDeepHash(Database, Description, addOns);
			hash32.AddDeepHash(Database, Unit, addOns);
			hash32.Add(CountValue);
			var addOnsIds = (addOns == null) || !addOns.TryGetValue(IfcId, out var list) ? null : list;
			hash32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsIds, addOns, true));
			return hash32.Inverse;
		}

		/// <summary>
		/// Returns false at the first difference: type, each reference compared across both
		/// databases, the value, then both sides' add-on sets, where a missing map or key gives
		/// null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
						Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcQuantityCount t)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, t.Database, t.Unit, itemAddOns)) return false;
			if (CountValue != t.CountValue) return false;
			var addOnsIds = (thisAddOns == null) || !thisAddOns.TryGetValue(IfcId, out var list) ? null : list;
			var addOnsIdsT = (itemAddOns == null) || !itemAddOns.TryGetValue(t.IfcId, out var listT) ? null : listT;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsIds, thisAddOns, t.Database, addOnsIdsT, itemAddOns, true);
		}
	}
}
