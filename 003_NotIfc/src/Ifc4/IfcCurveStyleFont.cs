/*
 * Represents an IFC 4 curve style font: a name and a set of pattern ids. The lifecycle is the same
 * as for the curve style: the public constructor hashes and registers, the private one builds
 * probes, and Spawn and SpawnDeepCopyTo reuse matching entities before allocating the id above
 * MaxIfcId. The pattern list is handled as a collection throughout: a failed parse yields an empty
 * collection, reference listing skips null ids, and equality uses ContentEquals.
 */
namespace NotIfc.Ifc4
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using NotIfc;
	using Obtevia;
	/// <summary>Instance of IFCCURVESTYLEFONT in IFC 4</summary>
	public sealed class IfcCurveStyleFont : IfcPresentationItem, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect
	{
		/// <inheritdoc/>
		public readonly Entry<IfcId> Name;
		/// <inheritdoc/>
		public readonly Entry<ReadOnlyCollection<IfcId>> PatternList; // SET [1:?] OF IfcCurveStyleFontPattern // with UNIQUE
		public sealed override IfcClassId ClassId() => IfcClassId.IfcCurveStyleFont;
		/// <summary>Spawns an IfcCurveStyleFont with content</summary>
		public IfcCurveStyleFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> patternList_2) : this(database, id, name_1, patternList_2,
			ComputeContentHash(name_1, patternList_2))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Here the base class receives only the database, the id and the hash, so Name is stored
		/// in this class.
		/// </summary>
		private IfcCurveStyleFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> patternList_2, uint contentHash) : base(database, id, contentHash)
		{
			Name = name_1;
			PatternList = patternList_2;
		}
		/// <summary>Spawns an IfcCurveStyleFont with content.
		/// If an IfcCurveStyleFont with the same content exists in the IfcDatabase then it will be returned instead.</summary>
		public static IfcCurveStyleFont Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> patternList_2)
		{
			uint contentHash = ComputeContentHash(name_1, patternList_2);
			// The probe is never registered and exists only as the lookup key for ExistingIfcId.
			IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcCurveStyleFont(null, IfcId.Null, name_1, patternList_2, contentHash));
			if (ids != null)
			{
				// When several stored entities match, the lowest id is returned.
				return (IfcCurveStyleFont)db.GetObject((new IfcId(ids.Select(x => x.Id).Min())));
			}
			var ret = new IfcCurveStyleFont(db, new IfcId(db.MaxIfcId() + 1), name_1, patternList_2, contentHash);
			ret.AddToDatabase();
			return ret;
		}
		/// <summary>Tries to create IfcCurveStyleFont with content from the data.</summary>
		public static (bool, IfcBase) TryCurveStyleFontFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			string s;
			bool complete = true;
			// A missing attribute is read as "$", and a failure is logged and clears complete
			// without stopping the parse.
			s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(s, out name_1))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyleFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count) ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> patternList_2;
			if (!ImportIO.TryFromIfcString(s, out patternList_2))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyleFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// A failed list parse keeps Value as an empty collection rather than null.
				patternList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The object is registered even when parsing was incomplete.
			return (complete, new IfcCurveStyleFont(database, id, name_1, patternList_2));
		}
		/// <summary>
		/// The name and the pattern list are written in parser order, indexes 0 and 1.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId)
			+ "= IFCCURVESTYLEFONT("
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.ToIfcString(PatternList) + ");";
		/// <summary>
		/// Yields Name when it holds a non-null id, then every non-null pattern id; the list is
		/// also guarded against a null collection value.
		/// </summary>
		public sealed override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value)
			{
				var id = Name.Value;
				if (!id.IsNull)
					yield return Name.Value;
			}
			if (PatternList.Data == DataEntry.Value && PatternList.Value != null)
			{
				foreach (var id in PatternList.Value.Where(id => !id.IsNull))
				{
					yield return id;
				}
			}
		}
		public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			// Each id inside the pattern list is translated through map, and the public
			// constructor registers the copy in other.
			Entry<ReadOnlyCollection<IfcId>> patternList_2 = PatternList.IfcIdCopy(map);
			new IfcCurveStyleFont(other, id, name_1, patternList_2);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already present in map was already copied; otherwise the name and patterns
			// are spawned into the target before hashing.
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> patternList_2 = PatternList.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(name_1, patternList_2);
				var existing = target.ExistingIfcId(new IfcCurveStyleFont(null, IfcId.Null, name_1, patternList_2, contentHash));
				if (existing != null)
				{
					// The lowest-id candidate that is deep-equal, including its add-ons, is
					// reused.
					foreach (var ifcId in existing.OrderBy(x => x.Id))
					{
						var item = (IfcCurveStyleFont)target.GetObject(ifcId);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}
				// The new entity receives the next id, and the mapping is recorded before its
				// add-ons are spawned onto it.
				var spawn = new IfcCurveStyleFont(target, new IfcId(target.MaxIfcId() + 1), name_1, patternList_2, contentHash);
				spawn.AddToDatabase();
				map.Add(IfcId, spawn.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
				{
					var items = list.Select(id => Database.GetObject(id)).Where(x => x != null);
					foreach (var item in items)
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
					}
				}
			}
		}
		public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public sealed override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Name is compared by ==, and the pattern list by ContentEquals rather than by reference.
		/// </summary>
		public sealed override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcCurveStyleFont;
				if (other != null)
				{
					if (Name == other.Name)
					{
						return PatternList.ContentEquals(other.PatternList);
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The name is hashed before the list, and this order must stay fixed for stored hashes to
		/// match.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> patternList_2)
		{
			Crc32 contentHash = new Crc32();
			contentHash.Add(name_1);
			contentHash.Add(patternList_2);
			return contentHash.Inverse;
		}
		public sealed override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Both fields go through AddDeepHash with the add-on map, then the entity's own add-on
		/// list is folded in.
		/// </summary>
		public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 contentHash = new Crc32();
			contentHash.AddDeepHash(Database, Name, addOns);
			contentHash.AddDeepHash(Database, PatternList, addOns);
			var innerAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
			contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, innerAddOns, addOns, true));
			return contentHash.Inverse;
		}
		/// <summary>
		/// The name and pattern list are compared across both databases, then the two entities'
		/// add-on lists are compared.
		/// </summary>
		public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcCurveStyleFont o)) // Also covers if (o == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, PatternList, thisAddOns, o.Database, o.PatternList, itemAddOns)) return false;
			var fromAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
			var toAddOns = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var o_list)) ? o_list : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, fromAddOns, thisAddOns, o.Database, toAddOns, itemAddOns, true);
		}
	}
}
