/*
 * Stores a nested list of doubles as one entity in an IfcDatabase, under an IfcId and a CRC32
 * content hash of that list. Instances come from three places: the public constructor, which
 * registers itself; Spawn, which first asks the database for a matching entity; and the parser,
 * which reads the first STEP parameter. Copying to another database goes through AddCopyTo with an
 * id map, or through SpawnDeepCopyTo. SpawnDeepCopyTo reuses an equal target entity when
 * DeepEquals finds one. The entity references no other ids, so its deep hash and equality depend
 * only on the list and its add-ons.
 */
using System.Collections.Generic;
using Obtevia;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace NotIfc.Ifc4
{
	public sealed class IfcColourRgbList : IfcPresentationItem
	{
		/// <summary>
		/// The only data field, so it alone drives the content hash, serialization and equality.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> ColourList;
		public override IfcClassId ClassId() { return IfcClassId.IfcColourRgbList; }
		/// <summary>
		/// Computes the hash and registers the object in its database; unlike Spawn, it does not
		/// look for an equal existing entity first.
		/// </summary>
		public IfcColourRgbList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1)
			: this(database, id, colourList_1, ComputeContentHash(colourList_1))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Does not register, so Spawn and SpawnDeepCopyTo can build probe instances with a null
		/// database purely as lookup keys.
		/// </summary>
		private IfcColourRgbList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1, uint contentHash)
			: base(database, id, contentHash)
		{
			ColourList = colourList_1;
		}
		public static IfcColourRgbList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1)
		{
			uint hash_ = ComputeContentHash(colourList_1);
			// The probe with a null database and IfcId.Null serves only as the search key for
			// ExistingIfcId.
			var exists_ = db.ExistingIfcId(new IfcColourRgbList(null, IfcId.Null, colourList_1: colourList_1, contentHash: hash_));
			// When several matches exist, the smallest numeric id wins, so repeated calls with the
			// same list return the same object.
			if (exists_ != null) { return (IfcColourRgbList)db.GetObject(new IfcId(exists_.Select(x => x.Id).Min())); }
			// The new id is one past the current maximum; the private constructor is used so that
			// AddToDatabase runs exactly once, on the next line.
			IfcColourRgbList r = new IfcColourRgbList(db, new IfcId(db.MaxIfcId() + 1), colourList_1, contentHash: hash_);
			r.AddToDatabase();
			return r;
		}

		public static (bool OK, IfcBase Object) TryColourRgbListFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string dataString; var OK_ = true;
			// Only parameter 0 is read; a missing one becomes "$" and goes through the same
			// parser.
			dataString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColourRgbList " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + dataString);
				// On failure the error is reported and OK becomes false, but a Null entry with an
				// empty collection still yields a registered object.
				colourList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
			}
			return (OK: OK_, Object: new IfcColourRgbList(database, id, colourList_1));
		}
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCOLOURRGBLIST("
				+ ColourList.ToIfcString()
				+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// The copy gets the id that IfcIdCopy takes from map, and the same ColourList entry; the
		/// public constructor registers it, so the local is unused.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_ = IfcId.IfcIdCopy(map);
			var s_ = new IfcColourRgbList(other, id_, ColourList);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied; returning here keeps several referrers from
			// copying it twice.
			if (map.ContainsKey(IfcId)) return;
			uint hash_ = ComputeContentHash(ColourList);
			var exists_ = target.ExistingIfcId(new IfcColourRgbList(null, IfcId.Null, colourList_1: ColourList, contentHash: hash_));
			if (exists_ != null)
			{
				// Candidates are tried in ascending id order, and the first one that is
				// deep-equal, add-ons included, is mapped instead of creating a new entity.
				foreach (IfcId existsId_ in exists_.OrderBy(x => x.Id))
				{
					var src = (IfcColourRgbList)target.GetObject(existsId_);
					if (this.DeepEquals(thisAddOns, src, targetAddOns, false))
					{
						map.Add(IfcId, existsId_);
						return;
					}
				}
			}
			IfcColourRgbList s = new IfcColourRgbList(target, new IfcId(target.MaxIfcId() + 1), ColourList, contentHash: hash_);
			s.AddToDatabase();
			map.Add(IfcId, s.IfcId);
			// Add-ons are spawned only when a new copy is made, not when an existing one is
			// reused; source ids that do not resolve to an object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns_) && null != addOns_)
			{
				var addOns = addOns_.Select((id) => this.Database.GetObject(id)).Where(x => x != null);
				foreach (var addOn_ in addOns) { addOn_.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId); }
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// There is no GUID or owner history, so same data means same content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return null != item && this.SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (null != item && item is IfcColourRgbList i_)
			{
				return ColourList.ContentEquals(i_.ColourList);
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1)
		{
			Crc32 crc_1 = new Crc32();
			crc_1.Add(colourList_1);
			return crc_1.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the list plus the deep hash of the add-ons listed for this id in addOns;
		/// callAsAddOn is not used.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc_1 = new Crc32();
			crc_1.Add(ColourList);
			List<IfcId> addOns_ = null != addOns && addOns.TryGetValue(this.IfcId, out List<IfcId> sel_) ? sel_ : null;
			crc_1.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_, addOns, true));
			return crc_1.Inverse;
		}
		/// <summary>
		/// Compares the list contents, then the add-on sets of both objects, each looked up in its
		/// own map and database.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcColourRgbList i) return false;
			if (!ColourList.ContentEquals(i.ColourList)) return false;
			List<IfcId> thisAddOns_ = null != thisAddOns && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> sel1) ? sel1 : null;
			List<IfcId> itemAddOns_ = null != itemAddOns && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> sel2) ? sel2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, i.Database, itemAddOns_, itemAddOns, true);
		}
	}
}
