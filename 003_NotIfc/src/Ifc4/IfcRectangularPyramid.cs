/*
 * Models a rectangular pyramid solid, stored in an IfcDatabase, whose placement is a referenced
 * object id and whose XLength, YLength and Height are numeric entries. Instances are created by
 * parsing attribute strings, by Spawn, which reuses a stored object with the same content, or by
 * copying into another database. Every constructor path first computes a CRC32 content hash over
 * the four entries with ComputeContentHash and passes it to the base constructor. DeepHash and
 * DeepEquals compare through the referenced placement and any attached add-ons rather than by id.
 * SpawnDeepCopyTo relies on them to reuse matching objects in the target database.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using System;

namespace NotIfc.Ifc4 
{
	public sealed class IfcRectangularPyramid : IfcCsgPrimitive3D
	{
		public readonly Entry<double> XLength;
		public readonly Entry<double> YLength;
		public readonly Entry<double> Height;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcRectangularPyramid; }
		
		/// <summary>
		/// Registers the object as soon as it is built, and derives the hash from the same four
		/// arguments so that it cannot disagree with the stored fields.
		/// </summary>
		public IfcRectangularPyramid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4)
		 	: this(database, id, position_1, xLength_2, yLength_3, height_4, ComputeContentHash(position_1, xLength_2, yLength_3, height_4))
		{
			AddToDatabase();
		}

		
		/// <summary>
		/// Sets fields only and never registers the object, so Spawn and SpawnDeepCopyTo can build
		/// lookup probes with a null database and IfcId.Null.
		/// </summary>
		private IfcRectangularPyramid(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4, uint contentHash) : base(database, id, position_1, contentHash) 
		{
			XLength = xLength_2;
			YLength = yLength_3;
			Height = height_4;
		}
		
		
		public static IfcRectangularPyramid Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4) 
		{
			var contentHash = ComputeContentHash(position_1, xLength_2, yLength_3, height_4);
			// The probe carries the precomputed hash and is never added to a database; it serves
			// only as the query for ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcRectangularPyramid(null, IfcId.Null, position_1, xLength_2, yLength_3, height_4, contentHash));

			if (existing != null) {
				// When several stored objects match, the lowest id wins: matches 7 and 3 return
				// object 3, so repeated calls yield the same instance.
				return (IfcRectangularPyramid)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// A fresh id is one above the current maximum, for example 42 when MaxIfcId is 41.
			// Registration is a separate step because the private constructor does not do it.
			var ifcRectangularPyramid = new IfcRectangularPyramid(db, new IfcId(db.MaxIfcId() + 1), position_1, xLength_2, yLength_3, height_4, contentHash);
			ifcRectangularPyramid.AddToDatabase();
			return ifcRectangularPyramid;
		}
		
		
		public static (bool, IfcBase) TryRectangularPyramidFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data)
		{
			var noErrors = true;
			string dataString;

			// Positions past the end of data are read as "$", so a short attribute list is still
			// parsed rather than indexed out of range.
			dataString = 0<data.Count ? data[0] : "$";
			Entry<IfcId> position_1;
			if (!ImportIO.TryFromIfcString(dataString, out position_1)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				// After a failed parse the error is reported and a Null entry is substituted, so
				// the object is still built; callers learn of the failure only from the returned
				// flag.
				position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataString = 1<data.Count ? data[1] : "$";
			Entry<double> xLength_2;
			if (!ImportIO.TryFromIfcString(dataString, out xLength_2)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				xLength_2 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 2<data.Count ? data[2] : "$";
			Entry<double> yLength_3;
			if (!ImportIO.TryFromIfcString(dataString, out yLength_3)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				yLength_3 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 3<data.Count ? data[3] : "$";
			Entry<double> height_4;
			if (!ImportIO.TryFromIfcString(dataString, out height_4)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularPyramid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				height_4 = new Entry<double>(DataEntry.Null, 0.0);
			}

			// The public constructor adds the object to the database under the given id even when
			// noErrors is false.
			return (noErrors, new IfcRectangularPyramid(database, id, position_1, xLength_2, yLength_3, height_4));
		}
		
		
		public override string ToString()
		{
			// Attributes are written in the same order as the parse indices 0 to 3.
			return 
				IfcId.ToIfcString() + "= " +
				"IFCRECTANGULARPYRAMID" + "(" +
				Position.ToIfcString() + "," +
				XLength.ToIfcString() + "," +
				YLength.ToIfcString() + "," +
				Height.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// The placement goes to the base constructor, so the base reports it; this type adds
			// no other references.
			return base.ReferencedIfcIds();
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Translates both this object's id and the placement id through map. The public
			// constructor then registers the copy in other without checking for duplicates.
			IfcId thisId = IfcId.IfcIdCopy(map);
			var position_new = Position.IfcIdCopy(map);
			new IfcRectangularPyramid(other, thisId, position_new, XLength, YLength, Height);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// An id already in map has been copied or matched before, which also stops repeated
			// visits through shared references.
			if (!map.ContainsKey(IfcId)) {
				// Copies the placement into target first, because the hash and the lookup below
				// need its id in the target database.
				var position_new = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(position_new, XLength, YLength, Height);
				var existing = target.ExistingIfcId(new IfcRectangularPyramid(null, IfcId.Null, position_new, XLength, YLength, Height, contentHash));

				if (existing != null) {
					// Tries candidates in ascending id order, and each must pass DeepEquals with
					// both add-on maps, so a hash match alone never causes reuse.
					foreach (var ifcId in existing.OrderBy(x => x.Id)) {
						var iObject = (IfcRectangularPyramid)target.GetObject(ifcId);
						if (DeepEquals(thisAddOns, iObject, targetAddOns, false)) {
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}

				var copy = new IfcRectangularPyramid(target, new IfcId(target.MaxIfcId() + 1), position_new, XLength, YLength, Height, contentHash);
				copy.AddToDatabase();
				// Records the mapping before spawning add-ons, so any path that reaches this
				// object again stops at the guard above.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOn) && addOn != null) {
					foreach (var addOnTo in addOn.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						// Re-attaches each source add-on in target with the copy's id as hook; ids
						// that resolve to no object are skipped.
						addOnTo.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Empty because this type attaches to nothing as an add-on, consistent with its empty
		/// AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		public override bool SameData(IIfcBase item) { return SameContent(item); }
		/// <summary>
		/// A shallow comparison: the placement is compared as an id entry, not by the content of
		/// the object it references.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcRectangularPyramid other &&
				Position == other.Position &&
				XLength == other.XLength &&
				YLength == other.YLength &&
				Height == other.Height)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Calculates the content hash from the provided attributes.
		/// Note this is an independent private function since the hash needs to be calculated 
		/// both for new instances (constructor, Spawn) and copies.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> height_4) {
			var crc = new Crc32();
			crc.Add(position_1);
			crc.Add(xLength_2);
			crc.Add(yLength_3);
			crc.Add(height_4);
			return crc.Inverse;
		}

		#region DeepHash, DeepEquals
		
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			// The placement contributes the deep hash of the referenced object and its add-ons
			// rather than its id, so equal structures in different databases hash alike.
			crc.AddDeepHash(Database, Position, addOns);
			crc.Add(XLength);
			crc.Add(YLength);
			crc.Add(Height);

			var thisExpressAddOn = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
			// Folds in this object's own add-ons; a null add-on map, or an id missing from it,
			// passes a null set.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisExpressAddOn, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcRectangularPyramid other)) return false;

			// Each side resolves its placement in its own database with its own add-on map.
			if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
			if (XLength != other.XLength) return false;
			if (YLength != other.YLength) return false;
			if (Height != other.Height) return false;

			var thisExpressAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
			var otherExpressAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherValue) ? otherValue : null;
			
			// Finally requires the add-on sets to match. The fields checked here mirror those
			// hashed in DeepHash, so a change to one must be made to both.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressAddOn, thisAddOns, other.Database, otherExpressAddOn, itemAddOns, true); 
		}
		
		#endregion

	}
}
