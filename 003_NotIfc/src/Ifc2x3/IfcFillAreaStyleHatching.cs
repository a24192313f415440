/*
 * Represents a hatching fill style that lives in an IfcDatabase. It holds four entity references
 * and an angle, none of which change after construction. Objects reach the database in two ways:
 * the public constructor registers at once and is used by the STEP parser and by AddCopyTo, while
 * Spawn first looks for an equal record and reuses it. A CRC content hash over the five fields,
 * taken in one fixed order, drives that lookup alongside SameContent. DeepHash and DeepEquals
 * instead follow references through the database, so equal structures with different ids still
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Entity IfcFillAreaStyleHatching.<para/>
	/// </summary>
	public sealed class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem, IIfcFillStyleSelect, IIfcBase, IEquatable<IIfcBase>
	{
		/// <summary>
		/// Each attribute is an Entry, so it keeps its DataEntry state next to the id; only entries
		/// in the Value state count as references.
		/// </summary>
		public readonly Entry<IfcId> HatchLineAppearance;
		public readonly Entry<IfcId> StartOfNextHatchLine;
		public readonly Entry<IfcId> PointOfReferenceHatchLine;
		public readonly Entry<IfcId> PatternStart;
		public readonly Entry<double> HatchLineAngle;
		public override IfcClassId ClassId() => IfcClassId.IfcFillAreaStyleHatching;

		/// <summary>
		/// Hashes the arguments, then calls AddToDatabase, so every object built this way is
		/// registered at once, even one the parser filled with Null fallbacks.
		/// </summary>
		public IfcFillAreaStyleHatching(IfcDatabase database, IfcId id, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
			:this(database,id,hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4,hatchLineAngle_5, ComputeContentHash(hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4,hatchLineAngle_5)) { AddToDatabase(); }
		/// <summary>
		/// Does not register: Spawn uses it for an unregistered probe with a null database and for
		/// the new instance it then adds itself.
		/// </summary>
		private IfcFillAreaStyleHatching(IfcDatabase database, IfcId id, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5, uint contentHash)
			:base(database,id,contentHash)
		{
			HatchLineAppearance = hatchLineAppearance_1;
			StartOfNextHatchLine = startOfNextHatchLine_2;
			PointOfReferenceHatchLine = pointOfReferenceHatchLine_3;
			PatternStart = patternStart_4;
			HatchLineAngle = hatchLineAngle_5;
		}

		public static IfcFillAreaStyleHatching Spawn(IfcDatabase db, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
		{
			// The one hash is shared by the probe and by the final instance.
			uint contentHash = ComputeContentHash(hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5); // Compute the content hash early
			// The probe never enters a database; ExistingIfcId uses its hash and content to find
			// equal records already in db.
			var existing = db.ExistingIfcId(new IfcFillAreaStyleHatching(null, IfcId.Null, hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4,hatchLineAngle_5,contentHash));
			if (existing != null)
			{
				// Several equal records may exist and the lowest id wins, e.g. matches #12 and #7
				// return #7, so repeated Spawn calls give the same object.
				int min = Enumerable.Min(existing.Select(x=>x.Id));
				return (IfcFillAreaStyleHatching)db.GetObject(new IfcId(min));
			}
			// The new id is one past the current maximum, e.g. a maximum of #40 gives #41;
			// AddToDatabase follows because the private constructor does not register.
			var newI = new IfcFillAreaStyleHatching(db, new IfcId(db.MaxIfcId() + 1), hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4,hatchLineAngle_5, contentHash);
			newI.AddToDatabase();
			return newI;
		}

		/// <summary>
		/// Reads the five positional STEP arguments, treating a missing position as "$"; guid is
		/// not read.
		/// </summary>
		public static (bool, IfcBase) TryFillAreaStyleHatchingFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
		{
			bool success = true; string d; 
			// On a parse failure the error is reported, success becomes false and the field falls
			// back to a Null entry, so the object is still built and registered.
			d = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> hatchLineAppearance_1)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleHatching)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d}"); hatchLineAppearance_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// This attribute is a SELECT, so unlike the plain references it is parsed with the
			// database passed in.
			d = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TrySelectFromIfcString(d, database, out Entry<IfcId> startOfNextHatchLine_2)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleHatching)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {d}"); startOfNextHatchLine_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			d = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> pointOfReferenceHatchLine_3)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleHatching)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d}"); pointOfReferenceHatchLine_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			d = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> patternStart_4)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleHatching)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d}"); patternStart_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The angle falls back to a Null entry holding 0.
			d = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<double> hatchLineAngle_5)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleHatching)} {id.ToIfcString()} : Cannot parse Entry<double> from {d}"); hatchLineAngle_5 = new Entry<double>(DataEntry.Null, 0); }
			return (success, new IfcFillAreaStyleHatching(database, id, hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4,hatchLineAngle_5));
		}

		public override string ToString()
		{
			// Writes attributes in the order the parser reads them; the SELECT attribute needs
			// Database to be written.
			return $"{this.IfcId.ToIfcString()}= IFCFILLAREASTYLEHATCHING({HatchLineAppearance.ToIfcString()},{StartOfNextHatchLine.SelectToIfcString(Database)},{PointOfReferenceHatchLine.ToIfcString()},{PatternStart.ToIfcString()},{HatchLineAngle.ToIfcString()});";
		}

		/// <summary>
		/// Returns all referenced ifc ids, the list is not unique.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only entries holding a non-null id; the angle is not a reference, and the
			// same id can appear more than once.
			if (HatchLineAppearance.Data == DataEntry.Value && !HatchLineAppearance.Value.IsNull) { yield return HatchLineAppearance.Value; }
			if (StartOfNextHatchLine.Data == DataEntry.Value && !StartOfNextHatchLine.Value.IsNull) { yield return StartOfNextHatchLine.Value; }
			if (PointOfReferenceHatchLine.Data == DataEntry.Value && !PointOfReferenceHatchLine.Value.IsNull) { yield return PointOfReferenceHatchLine.Value; }
			if (PatternStart.Data == DataEntry.Value && !PatternStart.Value.IsNull) { yield return PatternStart.Value; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
		{
			// map translates ids of this database into ids for other; the angle is copied as is,
			// and the public constructor adds the copy to other.
			IfcId newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> hatchLineAppearance_1 = ImportExtensions.IfcIdCopy(this.HatchLineAppearance, map);
			Entry<IfcId> startOfNextHatchLine_2 = ImportExtensions.IfcIdCopy(this.StartOfNextHatchLine, map);
			Entry<IfcId> pointOfReferenceHatchLine_3 = ImportExtensions.IfcIdCopy(this.PointOfReferenceHatchLine, map);
			Entry<IfcId> patternStart_4 = ImportExtensions.IfcIdCopy(this.PatternStart, map); 
			new IfcFillAreaStyleHatching(other, newId, hatchLineAppearance_1,startOfNextHatchLine_2,pointOfReferenceHatchLine_3,patternStart_4, this.HatchLineAngle);
		}

		public override bool SameData(IIfcBase item) => this.SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			// Nested ifs return true only when the type and all five fields match; any mismatch
			// falls through to false.
			if (item is IfcFillAreaStyleHatching i)
			if (this.HatchLineAppearance == i.HatchLineAppearance)
			if (this.StartOfNextHatchLine == i.StartOfNextHatchLine)
			if (this.PointOfReferenceHatchLine == i.PointOfReferenceHatchLine)
			if (this.PatternStart == i.PatternStart)
			if (this.HatchLineAngle == i.HatchLineAngle)
			return true;
			return false;
		}
        private static uint ComputeContentHash(Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
        {
		// Fields go in a fixed order; Spawn and the constructors both get their hash from here, so
		// they stay consistent with each other.
		var hash = new Obtevia.Crc32();
		ImportIO.Add(hash, hatchLineAppearance_1);
		ImportIO.Add(hash, startOfNextHatchLine_2);
		ImportIO.Add(hash, pointOfReferenceHatchLine_3);
		ImportIO.Add(hash, patternStart_4);
		ImportIO.Add(hash, hatchLineAngle_5);
            return hash.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo() 
		{
			// Returns no ids, so this entity is attached to no other as an add-on.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			// References are hashed through what they point to in Database, not by raw id, so
			// copies with other id numbers hash alike.
			ImportDeepComparison.AddDeepHash(hash, Database, HatchLineAppearance, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, StartOfNextHatchLine, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, PointOfReferenceHatchLine, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, PatternStart, addOns);
			ImportIO.Add(hash, HatchLineAngle);
			// A null dictionary or a missing key leaves the add-on list null; any list found is
			// hashed as a set after the fields.
			List<IfcId> thisHasAddOns = null; if (addOns == null || !addOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisHasAddOns, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Checks follow the order of DeepHash and stop at the first difference.
			if (item == null) { return false; }
			if (!(item is IfcFillAreaStyleHatching i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.HatchLineAppearance, thisAddOns, i.Database, i.HatchLineAppearance, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.StartOfNextHatchLine, thisAddOns, i.Database, i.StartOfNextHatchLine, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.PointOfReferenceHatchLine, thisAddOns, i.Database, i.PointOfReferenceHatchLine, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.PatternStart, thisAddOns, i.Database, i.PatternStart, itemAddOns)) { return false; }
			// The angle holds no reference, so it is compared directly.
			if (this.HatchLineAngle != i.HatchLineAngle) { return false; }
			List<IfcId> thisHasAddOns = null; if (thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			List<IfcId> itemHasAddOns = null; if (itemAddOns == null || !itemAddOns.TryGetValue(i.IfcId, out itemHasAddOns)) { itemHasAddOns = null; }
			// Last, the add-on lists of both sides, each null when absent, must match as sets.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisHasAddOns, thisAddOns, i.Database, itemHasAddOns, itemAddOns, true)) { return false; }
			return true;
		}
	}
}
