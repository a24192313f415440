/*
 * Models a trimmed surface that references a basis surface by id and carries four numeric trim
 * parameters (U1, V1, U2, V2) and two boolean flags (Usense, Vsense). Instances enter an
 * IfcDatabase by parsing attribute strings, through Spawn, which returns a stored object with the
 * same content when one exists, or by copying into another database. Every constructor path first
 * computes a CRC32 content hash over all seven entries. Only the public constructor registers the
 * object itself; Spawn and SpawnDeepCopyTo call AddToDatabase explicitly after using unregistered
 * probes for lookup. Deep hashing and deep equality follow the basis surface reference and
 * attached add-ons, which lets deep copies reuse structurally equal objects in the target.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using System;

namespace NotIfc.Ifc4 
{
	public sealed class IfcRectangularTrimmedSurface : IfcBoundedSurface
	{
		/// <summary>
		/// The only entry that refers to another object. ReferencedIfcIds, AddCopyTo and
		/// SpawnDeepCopyTo translate it, while the six value entries are copied unchanged.
		/// </summary>
		public readonly Entry<IfcId> BasisSurface;
		public readonly Entry<double> U1;
		public readonly Entry<double> V1;
		public readonly Entry<double> U2;
		public readonly Entry<double> V2;
		public readonly Entry<bool> Usense;
		public readonly Entry<bool> Vsense;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcRectangularTrimmedSurface; }
		
		public IfcRectangularTrimmedSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7)
		 	: this(database, id, basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, ComputeContentHash(basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7))
		{
			// Registration happens only after the private constructor has set all fields and the
			// hash.
			AddToDatabase();
		}

		
		/// <summary>
		/// Passes no reference to the base, so BasisSurface is the only id this type reports or
		/// remaps.
		/// </summary>
		private IfcRectangularTrimmedSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7, uint contentHash) : base(database, id, contentHash) 
		{
			BasisSurface = basisSurface_1;
			U1 = u1_2;
			V1 = v1_3;
			U2 = u2_4;
			V2 = v2_5;
			Usense = usense_6;
			Vsense = vsense_7;
		}
		
		
		public static IfcRectangularTrimmedSurface Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7) 
		{
			var contentHash = ComputeContentHash(basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7);
			// Builds a lookup probe with a null database and IfcId.Null; it is never registered.
			var existing = db.ExistingIfcId(new IfcRectangularTrimmedSurface(null, IfcId.Null, basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, contentHash));

			if (existing != null) {
				// When several stored objects match, the smallest id is returned, so duplicates
				// never grow through Spawn.
				return (IfcRectangularTrimmedSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// The new id is the current maximum plus one, for example 101 when MaxIfcId is 100.
			var ifcRectangularTrimmedSurface = new IfcRectangularTrimmedSurface(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7, contentHash);
			ifcRectangularTrimmedSurface.AddToDatabase();
			return ifcRectangularTrimmedSurface;
		}
		
		
		public static (bool, IfcBase) TryRectangularTrimmedSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data)
		{
			var noErrors = true;
			string dataString;

			// With a five-item data list, indices 5 and 6 read as "$" and are parsed like any
			// other value.
			dataString = 0<data.Count ? data[0] : "$";
			Entry<IfcId> basisSurface_1;
			if (!ImportIO.TryFromIfcString(dataString, out basisSurface_1)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				// On failure the error is logged and a Null entry is used, so construction
				// continues and the failure shows only in the returned flag.
				basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataString = 1<data.Count ? data[1] : "$";
			Entry<double> u1_2;
			if (!ImportIO.TryFromIfcString(dataString, out u1_2)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				u1_2 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 2<data.Count ? data[2] : "$";
			Entry<double> v1_3;
			if (!ImportIO.TryFromIfcString(dataString, out v1_3)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				v1_3 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 3<data.Count ? data[3] : "$";
			Entry<double> u2_4;
			if (!ImportIO.TryFromIfcString(dataString, out u2_4)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				u2_4 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 4<data.Count ? data[4] : "$";
			Entry<double> v2_5;
			if (!ImportIO.TryFromIfcString(dataString, out v2_5)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
				v2_5 = new Entry<double>(DataEntry.Null, 0.0);
			}

			dataString = 5<data.Count ? data[5] : "$";
			Entry<bool> usense_6;
			if (!ImportIO.TryFromIfcString(dataString, out usense_6)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataString);
				usense_6 = new Entry<bool>(DataEntry.Null, false);
			}

			dataString = 6<data.Count ? data[6] : "$";
			Entry<bool> vsense_7;
			if (!ImportIO.TryFromIfcString(dataString, out vsense_7)) {
				noErrors = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRectangularTrimmedSurface " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataString);
				vsense_7 = new Entry<bool>(DataEntry.Null, false);
			}

			// The object is registered under the given id even when some attributes failed to
			// parse.
			return (noErrors, new IfcRectangularTrimmedSurface(database, id, basisSurface_1, u1_2, v1_3, u2_4, v2_5, usense_6, vsense_7));
		}
		
		
		public override string ToString()
		{
			// Writes attributes in the same order as the parse indices 0 to 6.
			return 
				IfcId.ToIfcString() + "= " +
				"IFCRECTANGULARTRIMMEDSURFACE" + "(" +
				BasisSurface.ToIfcString() + "," +
				U1.ToIfcString() + "," +
				V1.ToIfcString() + "," +
				U2.ToIfcString() + "," +
				V2.ToIfcString() + "," +
				Usense.ToIfcString() + "," +
				Vsense.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
    	// Yields the basis surface only when the entry holds a value and that id is not null. As
    	// an iterator, this check runs when the caller enumerates, not when the method is called.
    	if (BasisSurface.Data == DataEntry.Value) {
        IfcId id = BasisSurface.Value;
        if (!id.IsNull) {
            yield return BasisSurface.Value;
        }
			}
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId thisId = IfcId.IfcIdCopy(map);
			// Translates the basis surface id through map, which assumes that object has already
			// been copied and mapped.
			var basisSurface_new = BasisSurface.IfcIdCopy(map);
			// The public constructor registers the copy in other; no existing equal object is
			// looked for.
			new IfcRectangularTrimmedSurface(other, thisId, basisSurface_new, U1, V1, U2, V2, Usense, Vsense);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// Skips objects already copied or matched, so shared references are spawned once.
			if (!map.ContainsKey(IfcId)) {
				// Spawns the basis surface into target first, since the hash and the candidate
				// lookup need its target id.
				var basisSurface_new = BasisSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(basisSurface_new, U1, V1, U2, V2, Usense, Vsense);
				var existing = target.ExistingIfcId(new IfcRectangularTrimmedSurface(null, IfcId.Null, basisSurface_new, U1, V1, U2, V2, Usense, Vsense, contentHash));

				if (existing != null) {
					// Accepts the first candidate, in ascending id order, that is deep-equal
					// including add-ons, and records it instead of creating a copy.
					foreach (var ifcId in existing.OrderBy(x => x.Id)) {
						var iObject = (IfcRectangularTrimmedSurface)target.GetObject(ifcId);
						if (DeepEquals(thisAddOns, iObject, targetAddOns, false)) {
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}

				var copy = new IfcRectangularTrimmedSurface(target, new IfcId(target.MaxIfcId() + 1), basisSurface_new, U1, V1, U2, V2, Usense, Vsense, contentHash);
				copy.AddToDatabase();
				// Records the mapping before add-ons are processed, so revisits through them stop
				// at the guard above.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOn) && addOn != null) {
					foreach (var addOnTo in addOn.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						// Replays every source add-on that still resolves to an object, hooking it
						// onto the new copy's id.
						addOnTo.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// No-op because this surface never acts as an add-on; its AddOnTo is empty.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item) {
			// Compares all seven entries directly; the basis surface counts as equal only when its
			// id entries are equal.
			if (item is IfcRectangularTrimmedSurface other &&
				BasisSurface == other.BasisSurface &&
				U1 == other.U1 &&
				V1 == other.V1 &&
				U2 == other.U2 &&
				V2 == other.V2 &&
				Usense == other.Usense &&
				Vsense == other.Vsense)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Calculates the content hash from the provided attributes.
		/// Note this is an independent private function since the hash needs to be calculated 
		/// both for new instances (constructor, Spawn) and copies.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7) {
			// The probes in Spawn and SpawnDeepCopyTo carry this value, so it must come from the
			// same entries that are stored in the fields.
			var crc = new Crc32();
			crc.Add(basisSurface_1);
			crc.Add(u1_2);
			crc.Add(v1_3);
			crc.Add(u2_4);
			crc.Add(v2_5);
			crc.Add(usense_6);
			crc.Add(vsense_7);
			return crc.Inverse;
		}

		#region DeepHash, DeepEquals
		
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			// Hashes the referenced basis surface by content and add-ons rather than by id, so
			// copies in other databases can produce the same deep hash.
			crc.AddDeepHash(Database, BasisSurface, addOns);
			crc.Add(U1);
			crc.Add(V1);
			crc.Add(U2);
			crc.Add(V2);
			crc.Add(Usense);
			crc.Add(Vsense);

			// A missing add-on map or missing key yields null, which is passed on as this object's
			// add-on set.
			var thisExpressAddOn = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisExpressAddOn, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcRectangularTrimmedSurface other)) return false;

			// Compares the basis surfaces structurally, each resolved in its own database with its
			// own add-on map, before the cheaper value checks.
			if (!Database.DeepEquals(BasisSurface, thisAddOns, other.Database, other.BasisSurface, itemAddOns)) return false;
			if (U1 != other.U1) return false;
			if (V1 != other.V1) return false;
			if (U2 != other.U2) return false;
			if (V2 != other.V2) return false;
			if (Usense != other.Usense) return false;
			if (Vsense != other.Vsense) return false;

			var thisExpressAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
			var otherExpressAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherValue) ? otherValue : null;
			
			// The add-on sets of both objects must also match. Every field tested here is also
			// hashed in DeepHash, and the two methods must be kept in step.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressAddOn, thisAddOns, other.Database, otherExpressAddOn, itemAddOns, true); 
		}
		
		#endregion

	}
}
