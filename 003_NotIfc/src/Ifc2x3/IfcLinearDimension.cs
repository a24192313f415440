/*
 * Represents a linear dimension whose only data is the Contents collection it hands to its callout
 * base type. Parsing reads a single select-typed id collection, falling back to a null entry with
 * an empty collection on failure. The public constructor registers the result. Contents is treated
 * as a set throughout: it is hashed with AddExpressSet, compared with ContentEqualsExpressSet and
 * deep-compared with DeepEqualsExpressSet, while Spawn reuses an equal entity if db already holds
 * one.
 */
namespace NotIfc.Ifc2x3
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Obtevia;
	using static ImportIO;

	public sealed class IfcLinearDimension : IfcDimensionCurveDirectedCallout
	{
		public override IfcClassId ClassId() => IfcClassId.IfcLinearDimension;
		
		public IfcLinearDimension(IfcDatabase database, IfcId id, Entry <ReadOnlyCollection<IfcId>> contents_1) : this(database : database, id : id , contents_1 : contents_1, contentHash: ComputeContentHash(contents_1: contents_1)) => AddToDatabase();
		
		/// <summary>
		/// The type has no entries of its own, so everything goes to the base constructor.
		/// </summary>
		private IfcLinearDimension(IfcDatabase database, IfcId id, Entry <ReadOnlyCollection<IfcId>> contents_1, uint contentHash): base(database : database, id : id , contents_1 : contents_1, contentHash: contentHash)
		{
		}

		public static IfcLinearDimension Spawn(IfcDatabase db, Entry <ReadOnlyCollection<IfcId>> contents_1)
		{
			uint contentHash = ComputeContentHash(contents_1: contents_1);
			// A probe with a null database that is never registered; it exists only for the
			// content lookup.
			var existing = db.ExistingIfcId(new IfcLinearDimension(null, IfcId.Null, contents_1: contents_1, contentHash: contentHash));
			if (existing != null)
				return (IfcLinearDimension) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var newIfcObject = new IfcLinearDimension(db, new IfcId(db.MaxIfcId()+1), contents_1: contents_1, contentHash: contentHash);
			newIfcObject.AddToDatabase();
			return newIfcObject;
		}

		public static (bool success, IfcBase item) TryLinearDimensionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;

			string stringValue;
			stringValue = (0 < data.Count) ? data[0] : "$";
			// Contents is parsed as a select collection, which needs the database as well as the
			// text.
			if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<ReadOnlyCollection<IfcId>> contents_1))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLinearDimension " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
				// On failure the entry is null and holds the shared empty id collection.
				contents_1 = new Entry < ReadOnlyCollection < IfcId > > (DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcLinearDimension(database: database, id: id, contents_1: contents_1));
		}

		public override string ToString() => 
			IfcId.ToIfcString()+"= IFCLINEARDIMENSION("+
			Contents.SelectToIfcString(Database)+");";
		
		/// <summary>
		/// Contributes no ids beyond those the base class yields.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var item in base.ReferencedIfcIds())
				yield return item;
			yield break;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var Id = this.IfcId.IfcIdCopy(map);
			// Each id in Contents goes through IfcIdCopy with map before the public constructor
			// registers the copy.
			var contents_1 = this.Contents.IfcIdCopy(map);
			new IfcLinearDimension(other, Id, contents_1: contents_1);
		}
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		
		public override bool SameContent(IIfcBase item)
		{
			// True only for another IfcLinearDimension whose Contents match under the set
			// comparison.
			if (item != null &&
				item is IfcLinearDimension x &&
				this.Contents.ContentEqualsExpressSet(x.Contents))
				return true;
			return false;
		}
		
		/// <summary>
		/// Hashes Contents with the set helper, matching the set comparison that SameContent uses.
		/// </summary>
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> contents_1)
		{
			var hash = new Crc32();
			hash.AddExpressSet(contents_1);
			return hash.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHashExpressSet(Database, Contents, addOns);
			var addOnsThis = addOns != null && addOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
			return hash.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcLinearDimension x)) return false;
			// Compares the two Contents collections deeply as sets, each against its own database
			// and add-on map.
			if (!Database.DeepEqualsExpressSet(Contents, thisAddOns, x.Database, x.Contents, itemAddOns)) return false;
			var addOns1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			var addOns2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var value2) ? value2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true)) return false;
			return true;
		}
	}
}
