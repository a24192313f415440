/*
 * Represents a sectioned spine geometry item: one spine curve reference and two id lists, cross
 * sections and cross-section positions, kept in an IfcDatabase. Direct construction registers the
 * object at once. Spawn instead first looks for an existing record with the same content hash and
 * fields, and returns that record if one is found. Parsing reads the three attributes by position,
 * and ToString writes them in the same order, with both lists carried as read-only id collections.
 * SameContent compares ids and list contents, while DeepHash and DeepEquals follow references into
 * their databases and include add-ons.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcSectionedSpine : IfcGeometricRepresentationItem
	{		
		public readonly Entry<IfcId> SpineCurve;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSections;
		public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionPositions;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionedSpine; }
		
		/// <summary>
		/// Public construction always registers through AddToDatabase; the private overload leaves
		/// the object unregistered for use as a lookup probe.
		/// </summary>
		public IfcSectionedSpine(IfcDatabase database, IfcId id, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3) : this(database, id, spineCurve_1, crossSections_2, crossSectionPositions_3, ComputeContentHash(spineCurve_1, crossSections_2, crossSectionPositions_3)) { AddToDatabase(); }
		private IfcSectionedSpine(IfcDatabase database, IfcId id, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3, uint contentHash) : base(database, id, contentHash) {
			SpineCurve = spineCurve_1;
			CrossSections = crossSections_2;
			CrossSectionPositions = crossSectionPositions_3;
		}
		
		public static IfcSectionedSpine Spawn(IfcDatabase db, Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3)
		{
			uint contentHash = ComputeContentHash(spineCurve_1, crossSections_2, crossSectionPositions_3);
			// The probe carries no database and a null id, so only the three fields and the hash
			// are matched.
			var existingIds = db.ExistingIfcId(new IfcSectionedSpine(null, NotIfc.IfcId.Null, spineCurve_1, crossSections_2, crossSectionPositions_3, contentHash));
			// Among equal existing records the smallest id wins, for example 3 out of 3, 9 and 15.
			if (existingIds != null) return (IfcSectionedSpine) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// A fresh record takes the next id after the maximum, so 41 when MaxIfcId is 40.
			var instance = new IfcSectionedSpine(db, new IfcId(db.MaxIfcId() + 1), spineCurve_1, crossSections_2, crossSectionPositions_3, contentHash);
			instance.AddToDatabase();
			return instance;
		}
		
		/// <summary>
		/// Missing trailing attributes are read as "$". Each parse failure is logged and replaced
		/// by a Null entry, and the false flag reports it, yet the object is still built and
		/// registered.
		/// </summary>
		public static (bool, IfcBase) TrySectionedSpineFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var correct = true;
			string s;
			s = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> sPineCurve_1;
			if(!ImportIO.TryFromIfcString(s, out sPineCurve_1)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); sPineCurve_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 1 < data.Count ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> sCrossSections_2;
			// A failed list falls back to a Null entry wrapping ImportIO.EmptyIfcIdCollection, so
			// the field holds a collection instead of null.
			if(!ImportIO.TryFromIfcString(s, out sCrossSections_2)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); sCrossSections_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 2 < data.Count ? data[2] : "$";
			Entry<ReadOnlyCollection<IfcId>> sCrossSectionPositions_3;
			if(!ImportIO.TryFromIfcString(s, out sCrossSectionPositions_3)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); sCrossSectionPositions_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			return (correct, new IfcSectionedSpine(database, id, sPineCurve_1, sCrossSections_2, sCrossSectionPositions_3));
		}
		
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCSECTIONEDSPINE("
			+ SpineCurve.ToIfcString() + ","
			+ CrossSections.ToIfcString() + ","
			+ CrossSectionPositions.ToIfcString() + ");"; }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The spine curve comes first, and only when it holds a value with a non-null id.
			if(SpineCurve.Data == DataEntry.Value && SpineCurve.Value is var sIfcId0 && !sIfcId0.IsNull) yield return SpineCurve.Value;
			// Each non-null id in a list is yielded in list order. Duplicates within or across the
			// two lists are not removed, and a null collection is skipped.
			if(CrossSections.Data == DataEntry.Value && CrossSections.Value is var sReadOnlyCollection0 && sReadOnlyCollection0 != null) foreach(var id in sReadOnlyCollection0.Where(id => !id.IsNull)) yield return id;
			if(CrossSectionPositions.Data == DataEntry.Value && CrossSectionPositions.Value is var sReadOnlyCollection1 && sReadOnlyCollection1 != null) foreach(var id in sReadOnlyCollection1.Where(id => !id.IsNull)) yield return id;
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var mapIfcId = this.IfcId.IfcIdCopy(map);
			var mapSpineCurve_1 = this.SpineCurve.IfcIdCopy(map);
			// The lists are translated through the same map as the single spine curve reference.
			var mapCrossSections_2 = this.CrossSections.IfcIdCopy(map);
			var mapCrossSectionPositions_3 = this.CrossSectionPositions.IfcIdCopy(map);
			// The public constructor registers the copy in other.
			new IfcSectionedSpine(other, mapIfcId, mapSpineCurve_1, mapCrossSections_2, mapCrossSectionPositions_3);
		}
		
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSectionedSpine o)
				if (SpineCurve == o.SpineCurve)
					if (CrossSections.ContentEquals(o.CrossSections))
					if (CrossSectionPositions.ContentEquals(o.CrossSectionPositions))
					return true;
			return false;
		}
		
		private static uint ComputeContentHash(Entry<IfcId> spineCurve_1, Entry<ReadOnlyCollection<IfcId>> crossSections_2, Entry<ReadOnlyCollection<IfcId>> crossSectionPositions_3)
		{
			var crc = new Crc32();
			crc.Add(spineCurve_1);
			// Whole entries, lists included, are added to the CRC in field order, so reordering
			// these calls changes the hash values produced.
			crc.Add(crossSections_2);
			crc.Add(crossSectionPositions_3);
			return crc.Inverse;
		}
		
		/// <summary>
		/// Returns no ids: this type names no item it is an add-on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, SpineCurve, addOns);
			// The lists are hashed through AddDeepHash against Database instead of by raw ids,
			// like the spine curve.
			crc.AddDeepHash(Database, CrossSections, addOns);
			crc.AddDeepHash(Database, CrossSectionPositions, addOns);
			// Add-ons listed under this record's id are folded in as a set; a missing map or key
			// passes null.
			List<IfcId> usedIn = addOns != null && addOns.TryGetValue(IfcId, out var uId) ? uId : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, usedIn, addOns, true));
			return crc.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if (!(item is IfcSectionedSpine o)) return false;
			// Each field is compared through its referenced content, each side resolved in its own
			// database, and the first mismatch ends the check.
			if(!ImportDeepComparison.DeepEquals(Database, SpineCurve, thisAddOns, o.Database, o.SpineCurve, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, CrossSections, thisAddOns, o.Database, o.CrossSections, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, CrossSectionPositions, thisAddOns, o.Database, o.CrossSectionPositions, itemAddOns)) return false;
			List<IfcId> thisUsedIn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tUId) ? tUId : null;
			List<IfcId> itemUsedIn = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var iUId) ? iUId : null;
			// The add-on sets of both records must also match, mirroring the last step of
			// DeepHash.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisUsedIn, thisAddOns, o.Database, itemUsedIn, itemAddOns, true);
		}
		
	}
}
