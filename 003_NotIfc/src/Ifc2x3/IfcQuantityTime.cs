/*
 * Holds a time quantity, with name, description and unit references and a time value, inside an
 * IfcDatabase. Entities arrive through the public constructor, which registers them, through
 * Spawn, which reuses the lowest-id stored match before registering a new one, or through text
 * import, which builds and registers even when fields fail. Copying, printing and both kinds of
 * comparison walk the four fields in one order.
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
	/// A IfcQuantityTime {
	///  timeValue: Double;
	/// } >> IfcPhysicalSimpleQuantity <<
	/// <para>
	/// This entity defines a time measure value, it shall be used for time and duration information.
	/// </para>
	/// <para>
	/// The time may be unitless.
	/// </para>
	/// </summary>
	public sealed class IfcQuantityTime : IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// The time measure value for the quantity.
		/// </summary>
		public readonly Entry<double> TimeValue;

		public override IfcClassId ClassId() { return IfcClassId.IfcQuantityTime; }

		/// <summary>
		/// Every call registers an entity, duplicate content included; Spawn is the path that
		/// reuses one.
		/// </summary>
		public IfcQuantityTime(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4 )
			: this(database, id, name_1, description_2, unit_3, timeValue_4, ComputeContentHash(name_1, description_2, unit_3, timeValue_4)) {
			AddToDatabase();
		}
		/// <summary>
		/// Does no registration, so it serves both the Spawn lookup probe and the public
		/// constructor, which registers afterwards.
		/// </summary>
		private IfcQuantityTime(IfcDatabase database, IfcId id,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) {
			this.TimeValue = timeValue_4;
		}

		public static IfcQuantityTime Spawn(IfcDatabase db,
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4 ) {
			uint thisContentHash = ComputeContentHash(name_1, description_2, unit_3, timeValue_4);
			// The hash is computed once and shared by the probe and any new entity, so the lookup
			// and the stored instance carry the same value.
			IEnumerable<IfcId> idsWithFoot = db.ExistingIfcId(new IfcQuantityTime(null, IfcId.Null, name_1, description_2, unit_3, timeValue_4, thisContentHash));
			if (idsWithFoot != null) {
				// When matches exist the smallest Id is chosen, e.g. #3 over #9, keeping repeated
				// Spawn calls on one object.
				return (IfcQuantityTime)db.GetObject(new IfcId(idsWithFoot.Select(x => x.Id).Min()));
			}
			// New ids continue after the highest in use, e.g. 101 after 100.
			var i = new IfcQuantityTime(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, timeValue_4, thisContentHash);
			i.AddToDatabase();
			return i;
		}

		public static (bool, IfcBase) TryQuantityTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {

			string txt;
			bool valid = true;
			// Missing trailing fields read as "$", so a short list is parsed rather than rejected.
			txt = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_1)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityTime {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_2)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityTime {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> unit_3)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityTime {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			txt = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(txt, out Entry<double> timeValue_4)) {
				valid = false;
				Messages.Handle(Messages.Type.Error, $"IfcQuantityTime {id.ToIfcString()} : Cannot parse Entry<double> from {txt}");
				// A time value that fails to parse becomes a null entry holding 0, and the logged
				// error names this entity's id.
				timeValue_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			// Built through the public constructor, so it is registered whatever the flag says.
			return (valid, new IfcQuantityTime(database, id, name_1, description_2, unit_3, timeValue_4));
		}

		public override string ToString() {
			// Writes fields in parse order; name and description go through the database when
			// printed.
			return $"{IfcId.ToIfcString()}= IFCQUANTITYTIME("
					+ $"{Name.SelectToIfcString(Database)},"
					+ $"{Description.SelectToIfcString(Database)},"
					+ $"{Unit.ToIfcString()},"
					+ $"{TimeValue.ToIfcString()});";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Ids are translated through map before the copy is made, and the public constructor
		/// registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var thisIetf = IfcId.IfcIdCopy(map);
			var name_1=Name.IfcIdCopy(map);
			var description_2=Description.IfcIdCopy(map);
			var unit_3=Unit.IfcIdCopy(map);
			new IfcQuantityTime(other, thisIetf, name_1, description_2, unit_3, TimeValue);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Equal only when both are time quantities with identical stored entries; referenced ids
		/// are compared, not the entities behind them.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			return item is IfcQuantityTime t
					&& this.Name == t.Name
					&& this.Description == t.Description
					&& this.Unit == t.Unit
					&& this.TimeValue == t.TimeValue
					 ;
		}

		private static uint ComputeContentHash(
						Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> timeValue_4 ) {
			// Reordering these calls changes the hash for unchanged data.
			var hash32 = new Crc32();
			hash32.Add(name_1);
			hash32.Add(description_2);
			hash32.Add(unit_3);
			hash32.Add(timeValue_4);
			return hash32.Inverse;
		}

		/// <summary>
		/// This quantity lists nothing it attaches to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// References add their deep hashes, the time value adds itself, and the add-on set for
		/// this IfcId, or null if absent, comes last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash32 = new Crc32();
			hash32.AddDeepHash(Database, Name, addOns);
			hash32.AddDeepHash(Database, Description, addOns);
			hash32.AddDeepHash(Database, Unit, addOns);
			hash32.Add(TimeValue);
			var addOnsIds = (addOns == null) || !addOns.TryGetValue(IfcId, out var list) ? null : list;
			hash32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsIds, addOns, true));
			return hash32.Inverse;
		}

		/// <summary>
		/// Stops at the first mismatch in type, references compared across the two databases, time
		/// value or add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
						Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcQuantityTime t)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, t.Database, t.Unit, itemAddOns)) return false;
			if (TimeValue != t.TimeValue) return false;
			var addOnsIds = (thisAddOns == null) || !thisAddOns.TryGetValue(IfcId, out var list) ? null : list;
			var addOnsIdsT = (itemAddOns == null) || !itemAddOns.TryGetValue(t.IfcId, out var listT) ? null : listT;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsIds, thisAddOns, t.Database, addOnsIdsT, itemAddOns, true);
		}
	}
}
