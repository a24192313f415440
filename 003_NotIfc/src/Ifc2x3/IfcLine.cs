/*
 * Represents a line as two id references, a point and a direction, and moves it between IFC text,
 * the database and other databases. The public constructor registers each entity it builds, which
 * is how parsing and copying add lines. Spawn first looks for a line with equal content, returns
 * the one with the smallest id, and only otherwise creates one at the next id. The content hash,
 * SameContent, DeepHash and DeepEquals all cover Pnt then Dir.
 */
namespace NotIfc.Ifc2x3
{
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	using static ImportIO;

	public sealed class IfcLine : IfcCurve
	{
		public override IfcClassId ClassId() => IfcClassId.IfcLine;
		
		public readonly Entry <IfcId> Pnt;
		public readonly Entry <IfcId> Dir;

		/// <summary>
		/// Registers the line at once; unlike Spawn, it does not check whether an equal line
		/// already exists.
		/// </summary>
		public IfcLine(IfcDatabase database, IfcId id, Entry<IfcId> pnt_1, Entry<IfcId> dir_2) : this(database : database, id : id , pnt_1 : pnt_1, dir_2 : dir_2, contentHash: ComputeContentHash(pnt_1: pnt_1, dir_2: dir_2)) => AddToDatabase();
		
		private IfcLine(IfcDatabase database, IfcId id, Entry<IfcId> pnt_1, Entry<IfcId> dir_2, uint contentHash): base(database : database, id : id , contentHash: contentHash)
		{
			this.Pnt = pnt_1;
			this.Dir = dir_2;
		}

		public static IfcLine Spawn(IfcDatabase db, Entry<IfcId> pnt_1, Entry<IfcId> dir_2)
		{
			uint contentHash = ComputeContentHash(pnt_1: pnt_1, dir_2: dir_2);
			// The probe has a null database and is never registered; it only carries the content
			// and hash for the lookup.
			var existing = db.ExistingIfcId(new IfcLine(null, IfcId.Null, pnt_1: pnt_1, dir_2: dir_2, contentHash: contentHash));
			if (existing != null)
				return (IfcLine) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var newIfcObject = new IfcLine(db, new IfcId(db.MaxIfcId()+1), pnt_1: pnt_1, dir_2: dir_2, contentHash: contentHash);
			newIfcObject.AddToDatabase();
			return newIfcObject;
		}

		public static (bool success, IfcBase item) TryLineFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;

			string stringValue;
			// Missing fields are read as "$"; for example, a one-element list leaves Dir parsed
			// from "$".
			stringValue = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> pnt_1))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				pnt_1 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			stringValue = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> dir_2))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				dir_2 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			// Built, and therefore registered, even when a field failed to parse and success is
			// false.
			return (success, new IfcLine(database: database, id: id, pnt_1: pnt_1, dir_2: dir_2));
		}

		public override string ToString() => 
			IfcId.ToIfcString()+"= IFCLINE("+
			Pnt.ToIfcString()+","+
			Dir.ToIfcString()+");";
		
		/// <summary>
		/// No base references are added; it yields Pnt and then Dir, each only when set to a
		/// non-null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (this.Pnt.Data == DataEntry.Value &&
				!this.Pnt.Value.IsNull)
				yield return this.Pnt.Value;
			if (this.Dir.Data == DataEntry.Value &&
				!this.Dir.Value.IsNull)
				yield return this.Dir.Value;
		}

		/// <summary>
		/// The line's own id and both references go through IfcIdCopy with map before the public
		/// constructor registers the copy.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var Id = this.IfcId.IfcIdCopy(map);
			var pnt_1 = this.Pnt.IfcIdCopy(map);
			var dir_2 = this.Dir.IfcIdCopy(map);
			new IfcLine(other, Id, pnt_1: pnt_1, dir_2: dir_2);
		}
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		
		/// <summary>
		/// Compares the two id entries with ==, not the entities they point to.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null &&
				item is IfcLine x &&
				this.Pnt == x.Pnt &&
				this.Dir == x.Dir)
				return true;
			return false;
		}
		
		/// <summary>
		/// Hashes the same two entries SameContent compares, in the same order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> pnt_1, Entry<IfcId> dir_2)
		{
			var hash = new Crc32();
			hash.Add(pnt_1);
			hash.Add(dir_2);
			return hash.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes both references through AddDeepHash plus this line's add-on set; keep it in step
		/// with DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Pnt, addOns);
			hash.AddDeepHash(Database, Dir, addOns);
			var addOnsThis = addOns != null && addOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
			return hash.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcLine x)) return false;
			if (!Database.DeepEquals(Pnt, thisAddOns, x.Database, x.Pnt, itemAddOns)) return false;
			if (!Database.DeepEquals(Dir, thisAddOns, x.Database, x.Dir, itemAddOns)) return false;
			var addOns1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			var addOns2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var value2) ? value2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true)) return false;
			return true;
		}
	}
}
