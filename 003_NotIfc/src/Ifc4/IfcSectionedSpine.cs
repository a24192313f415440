/*
 * Represents an IFCSECTIONEDSPINE entity holding one spine-curve reference and two reference
 * lists, the cross sections and their positions. Entities reach an IfcDatabase through the
 * registering constructor used by the STEP parser and AddCopyTo, through Spawn, which returns an
 * existing entity with matching content before allocating an id, or through SpawnDeepCopyTo.
 * SpawnDeepCopyTo spawns referenced entities first and then checks candidates with DeepEquals.
 * ComputeContentHash hashes the raw entries to find candidates, whereas DeepHash and DeepEquals
 * resolve references inside the database and also include the entity's add-on set.
 * ReferencedIfcIds reports the three attributes as outgoing references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// A <c>IfcGeometricRepresentationItem</c> defined by a spine curve and cross-sections.
	/// </summary>
	public sealed class IfcSectionedSpine : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Each attribute is an Entry whose Data state says whether Value is meaningful.
		/// ReferencedIfcIds reads Value only in the Value state.
		/// </summary>
		public readonly Entry<IfcId> SpineCurve;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSections;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionPositions;

		public override IfcClassId ClassId() => IfcClassId.IfcSectionedSpine;

		/// <summary>
		/// Computes the content hash from the three entries and registers the entity in database
		/// immediately. The parser and AddCopyTo rely on this.
		/// </summary>
		public IfcSectionedSpine(IfcDatabase database, IfcId id, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3) : this(database, id, spineCurve_1, crossSections_2, crossSectionPositions_3, ComputeContentHash(spineCurve_1, crossSections_2, crossSectionPositions_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns the fields without registering. With a null database and IfcId.Null it yields
		/// the probe objects passed to ExistingIfcId.
		/// </summary>
		private IfcSectionedSpine(IfcDatabase database, IfcId id, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3, uint contentHash) : base(database, id, contentHash)
		{
			SpineCurve = spineCurve_1;
			CrossSections = crossSections_2;
			CrossSectionPositions = crossSectionPositions_3;
		}

		/// <summary>
		/// Reuses the lowest-id match reported by ExistingIfcId (matches #9 and #3 return #3). If
		/// there is none, creates the entity at one past the current maximum id and registers it
		/// explicitly, because the private constructor does not.
		/// </summary>
		public static IfcSectionedSpine Spawn(IfcDatabase db, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3)
		{
			uint contentHash = ComputeContentHash(spineCurve_1, crossSections_2, crossSectionPositions_3);
			var ss = db.ExistingIfcId(new IfcSectionedSpine(null, IfcId.Null, spineCurve_1, crossSections_2, crossSectionPositions_3, contentHash));
			if (ss != null) return (IfcSectionedSpine)db.GetObject(new IfcId(ss.Select(x => x.Id).Min()));

			var n = new IfcSectionedSpine(db, new IfcId(db.MaxIfcId() + 1), spineCurve_1, crossSections_2, crossSectionPositions_3, contentHash);
			n.AddToDatabase();
			return n;
		}

		public static (bool parseOk, IfcBase item) TrySectionedSpineFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			string s;
			bool parseOk = true;
			// Missing trailing attributes are read as "$" rather than raising an index error.
			s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> spineCurve_1; 
			if (!ImportIO.TryFromIfcString(s, out spineCurve_1))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSectionedSpine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				// A failed attribute becomes a Null entry and parsing moves to the next one, so
				// all failures are logged in one pass.
				spineCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (1 < data.Count) ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> crossSections_2; 
			if (!ImportIO.TryFromIfcString(s, out crossSections_2))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSectionedSpine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// A failed list keeps the shared empty id collection as its placeholder value
				// alongside the Null state.
				crossSections_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3; 
			if (!ImportIO.TryFromIfcString(s, out crossSectionPositions_3))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSectionedSpine " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				crossSectionPositions_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Construction and registration happen whatever parseOk says, so callers must check
			// the flag themselves.
			return (parseOk, new IfcSectionedSpine(database, id, spineCurve_1, crossSections_2, crossSectionPositions_3));
		}

		/// <summary>
		/// Emits the attributes in the order the parser reads them.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSECTIONEDSPINE(" + ImportIO.ToIfcString(SpineCurve) + "," + ImportIO.ToIfcString(CrossSections) + "," + ImportIO.ToIfcString(CrossSectionPositions) + ");";

		/// <summary>
		/// Yields the spine first, then cross sections, then positions, skipping null ids and
		/// entries outside the Value state. Duplicates are kept, so cross sections #5, null, #5
		/// yield #5 twice.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (SpineCurve.Data == DataEntry.Value)
			{
				if (!SpineCurve.Value.IsNull) yield return SpineCurve.Value;
			}
			if (CrossSections.Data == DataEntry.Value)
			{
				if (CrossSections.Value != null)
				{
					foreach (var i in CrossSections.Value.Where(id => !id.IsNull))  yield return i;
				}
			}
			if (CrossSectionPositions.Data == DataEntry.Value)
			{
				if (CrossSectionPositions.Value != null)
				{
					foreach (var i in CrossSectionPositions.Value.Where(id => !id.IsNull))  yield return i;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, own and referenced, is translated through map. The public constructor
			// registers the result in other.
			IfcId tid_0 = IfcId.IfcIdCopy(map);
			Entry<IfcId> spineCurve_1_c = SpineCurve.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> crossSections_2_c = CrossSections.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3_c = CrossSectionPositions.IfcIdCopy(map);
			var x = new IfcSectionedSpine(other, tid_0, spineCurve_1_c, crossSections_2_c, crossSectionPositions_3_c);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already mapped means already handled on this walk, which prevents duplicates and
			// repeat visits.
			if (map.ContainsKey(IfcId)) return;
			// References are spawned before hashing so the candidate lookup compares target-side
			// ids.
			Entry<IfcId> spineCurve_1_c = SpineCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> crossSections_2_c = CrossSections.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3_c = CrossSectionPositions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(spineCurve_1_c, crossSections_2_c, crossSectionPositions_3_c);
			var ss = target.ExistingIfcId(new IfcSectionedSpine(null, IfcId.Null, spineCurve_1_c, crossSections_2_c, crossSectionPositions_3_c, contentHash));
			if (ss != null)
			{
				// Ascending id order makes the choice among several deep matches repeatable, and
				// the first match is mapped and reused.
				foreach (var i in ss.OrderBy(x => x.Id))
				{
					var o = (IfcSectionedSpine)target.GetObject(i);
					if (DeepEquals(thisAddOns, o, targetAddOns, false))
					{
						map.Add(IfcId, i);
						return;
					}
				}
			}
			// With no deep match, a new entity takes the next free id and is registered and mapped
			// before its add-ons are spawned, so they can hook onto x.IfcId.
			var x = new IfcSectionedSpine(target, new IfcId(target.MaxIfcId() + 1), spineCurve_1_c, crossSections_2_c, crossSectionPositions_3_c, contentHash);
			x.AddToDatabase();
			map.Add(IfcId, x.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out var addon) && addon != null)
			{
				// Add-on ids that resolve to no object in the source database are dropped before
				// spawning.
				var q = addon.Select(id => Database.GetObject(id)).Where(x => x != null);
				foreach (var y in q) y.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, x.IfcId);
			}
		}

		/// <summary>
		/// Left empty, matching AddOnTo, which returns no hook targets.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Compares raw entries: the spine with != and both lists with ContentEquals. Referenced
		/// entities are not opened, so different ids of identical entities count as different.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var itemSectionedSpine = item as IfcSectionedSpine;
			if (itemSectionedSpine == null) return false;
			if (SpineCurve != itemSectionedSpine.SpineCurve) return false;
			if (!CrossSections.ContentEquals(itemSectionedSpine.CrossSections)) return false;
			if (!CrossSectionPositions.ContentEquals(itemSectionedSpine.CrossSectionPositions)) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3)
		{
			// Hashes the three raw entries in attribute order without visiting referenced
			// entities. The result only narrows candidates for ExistingIfcId and SpawnDeepCopyTo.
			var crc = new Obtevia.Crc32();
			crc.Add(spineCurve_1);
			crc.Add(crossSections_2);
			crc.Add(crossSectionPositions_3);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what each reference resolves to in Database, then adds the hash of this entity's
		/// add-on set. A null addOns leaves that set null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, SpineCurve, addOns);
			crc.AddDeepHash(Database, CrossSections, addOns);
			crc.AddDeepHash(Database, CrossSectionPositions, addOns);
			List<IfcId> addOn = null;
			if (addOns != null) addOns.TryGetValue(IfcId, out addOn);
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Each attribute is compared by the entities it resolves to in each side's own database.
		/// Then the add-on sets are compared, looked up under each entity's own id, and a missing
		/// dictionary leaves its set null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var itemSectionedSpine = item as IfcSectionedSpine;
			if (itemSectionedSpine == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, SpineCurve, thisAddOns, itemSectionedSpine.Database, itemSectionedSpine.SpineCurve, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CrossSections, thisAddOns, itemSectionedSpine.Database, itemSectionedSpine.CrossSections, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CrossSectionPositions, thisAddOns, itemSectionedSpine.Database, itemSectionedSpine.CrossSectionPositions, itemAddOns)) return false;
			List<IfcId> ad, ai;
			ad = null;
			ai = null;
			if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out ad);
			if (itemAddOns != null) itemAddOns.TryGetValue(itemSectionedSpine.IfcId, out ai);
			if (!Database.DeepEqualsExpressSet(ad, thisAddOns, itemSectionedSpine.Database, ai, itemAddOns, true)) return false;
			return true;
		}
	}
}
