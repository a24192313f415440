/*
 * Models a radius dimension whose only attribute is a collection of ids, and handles its parsing,
 * STEP output, copying, hashing and comparison. Both the content hash and shallow equality treat
 * the collection through the ExpressSet helpers, and the deep variants resolve its members in the
 * owning database before adding the add-on set for this id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcRadiusDimension : IfcDimensionCurveDirectedCallout
	{
		public override IfcClassId ClassId() => IfcClassId.IfcRadiusDimension;
		/// <summary>
		/// Hashes the contents and registers the instance right away.
		/// </summary>
		public IfcRadiusDimension(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> contents_1)
			: this(database, id,
				contents_1, ComputeContentHash(
					contents_1))
		{ AddToDatabase(); }
		IfcRadiusDimension(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> contents_1, uint contentHash)
			: base(database, id,
				contents_1, contentHash)
		{
		}
		/// <summary>
		/// Returns the stored record with the lowest id whose content matches, or registers a new
		/// one at MaxIfcId() + 1.
		/// </summary>
		public static IfcRadiusDimension Spawn(IfcDatabase db,
			Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			uint contentHash = ComputeContentHash(contents_1);
			IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcRadiusDimension(null, IfcId.Null, contents_1, contentHash)); 
			if (existingIds != null)
				return (IfcRadiusDimension)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			var s = new IfcRadiusDimension(db, new IfcId(db.MaxIfcId() + 1),
				contents_1, contentHash);
			s.AddToDatabase();
			return s;
		}
		/// <summary>
		/// Contents are read as a select value resolved against database; on failure an empty id
		/// collection marked Null stands in, the error is logged and ok becomes false.
		/// </summary>
		public static (bool, IfcBase) TryRadiusDimensionFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			string attribute;
			bool ok = true;
			attribute = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TrySelectFromIfcString(attribute, database, out Entry<ReadOnlyCollection<IfcId>> contents_1))
			{
				ok = false;
				Handle(Type.Error, "IfcRadiusDimension " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + attribute);
				contents_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (ok, new IfcRadiusDimension(database, id,
				contents_1));
		}
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRADIUSDIMENSION(" +
			ImportIO.SelectToIfcString(Contents, Database) + ");";
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idNew = IfcId.IfcIdCopy(map);
			// Each id in the collection is translated through map before the copy registers itself
			// in other.
			Entry<ReadOnlyCollection<IfcId>> contents_1New = ImportExtensions.IfcIdCopy(Contents, map);
			new IfcRadiusDimension(other, idNew,
				contents_1New);
		}
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Same concrete type and matching contents by the ExpressSet rule; members are not
		/// followed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcRadiusDimension i_item)
				return Contents.ContentEqualsExpressSet(i_item.Contents);
			return false;
		}
		/// <summary>
		/// Uses the same ExpressSet helper family as SameContent, so records it treats as equal are
		/// meant to hash alike.
		/// </summary>
		static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			var crc32 = new Crc32();
			ImportExtensions.AddExpressSet(crc32, contents_1);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Members are hashed through their targets in Database, then the add-on set for this id,
		/// null when none is recorded.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Contents, addOns);
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Compares the contents deeply across both databases first, then the add-on sets looked up
		/// under each side's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRadiusDimension s_item))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Contents, thisAddOns, s_item.Database, s_item.Contents, itemAddOns))
				return false;
			List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
			List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(s_item.IfcId, out List<IfcId> value2) ? value2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, s_item.Database, itemAddOns2, itemAddOns, true);
		}
	}
}
