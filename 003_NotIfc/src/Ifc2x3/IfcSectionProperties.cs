/*
 * Represents one section-properties record, holding a section type and optional start and end
 * profile references, stored in an IfcDatabase. A record is either built directly, which registers
 * it at once, or obtained through Spawn, which reuses an equal record already in the database.
 * Parsing fills the three fields from positional strings, and ToString writes them back in the
 * same order. A CRC content hash computed at construction backs the duplicate lookup. DeepHash and
 * DeepEquals compare referenced items and add-ons by content rather than by raw id.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcSectionProperties : IfcBase
	{		
		public readonly Entry<IfcSectionTypeEnum> SectionType;
		public readonly Entry<IfcId> StartProfile;
		public readonly Entry<IfcId> EndProfile;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcSectionProperties; }
		
		/// <summary>
		/// Public construction always registers the new object through AddToDatabase; the private
		/// overload below does not, so it can serve as an unregistered probe.
		/// </summary>
		public IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3) : this(database, id, sectionType_1, startProfile_2, endProfile_3, ComputeContentHash(sectionType_1, startProfile_2, endProfile_3)) { AddToDatabase(); }
		private IfcSectionProperties(IfcDatabase database, IfcId id, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3, uint contentHash) : base(database, id, contentHash) {
			SectionType = sectionType_1;
			StartProfile = startProfile_2;
			EndProfile = endProfile_3;
		}
		
		public static IfcSectionProperties Spawn(IfcDatabase db, Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3)
		{
			uint contentHash = ComputeContentHash(sectionType_1, startProfile_2, endProfile_3);
			// The probe has no database and a null id, so only its field values and hash take part
			// in the lookup.
			var existingIds = db.ExistingIfcId(new IfcSectionProperties(null, NotIfc.IfcId.Null, sectionType_1, startProfile_2, endProfile_3, contentHash));
			// When several equal records exist, the one with the smallest id is returned; for ids
			// 7 and 12 this is 7.
			if (existingIds != null) return (IfcSectionProperties) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// New ids follow the current maximum: with MaxIfcId 40 the record gets id 41.
			var instance = new IfcSectionProperties(db, new IfcId(db.MaxIfcId() + 1), sectionType_1, startProfile_2, endProfile_3, contentHash);
			instance.AddToDatabase();
			return instance;
		}
		
		/// <summary>
		/// Reads attributes by position, and a list shorter than three entries has its missing
		/// trailing values read as "$". A value that fails to parse is logged and replaced by a
		/// Null entry, and the false flag reports it. The object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TrySectionPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var correct = true;
			string s;
			s = 0 < data.Count ? data[0] : "$";
			Entry<IfcSectionTypeEnum> sSectionType_1;
			if(!ImportIO.TryFromIfcString(s, out sSectionType_1)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcSectionTypeEnum> from " + s); sSectionType_1 = new Entry<IfcSectionTypeEnum>(DataEntry.Null, IfcSectionTypeEnum.NULL); }
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> sStartProfile_2;
			if(!ImportIO.TryFromIfcString(s, out sStartProfile_2)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); sStartProfile_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> sEndProfile_3;
			if(!ImportIO.TryFromIfcString(s, out sEndProfile_3)) { correct = false; Messages.Handle(Messages.Type.Error, "IfcSectionProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); sEndProfile_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			return (correct, new IfcSectionProperties(database, id, sSectionType_1, sStartProfile_2, sEndProfile_3));
		}
		
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCSECTIONPROPERTIES("
			+ SectionType.ToIfcString() + ","
			+ StartProfile.ToIfcString() + ","
			+ EndProfile.ToIfcString() + ");"; }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only entries that hold a value with a non-null id are reported, start profile before
			// end profile.
			if(StartProfile.Data == DataEntry.Value && StartProfile.Value is var sIfcId0 && !sIfcId0.IsNull) yield return StartProfile.Value;
			if(EndProfile.Data == DataEntry.Value && EndProfile.Value is var sIfcId1 && !sIfcId1.IsNull) yield return EndProfile.Value;
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Ids are translated through map; SectionType is an enum and is passed over unchanged.
			var mapIfcId = this.IfcId.IfcIdCopy(map);
			var mapStartProfile_2 = this.StartProfile.IfcIdCopy(map);
			var mapEndProfile_3 = this.EndProfile.IfcIdCopy(map);
			// The public constructor is used so the copy registers itself in other.
			new IfcSectionProperties(other, mapIfcId, SectionType, mapStartProfile_2, mapEndProfile_3);
		}
		
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		
		public override bool SameContent(IIfcBase item)
		{
			// All three fields must match for a true result.
			if (item is IfcSectionProperties o)
				if (SectionType == o.SectionType)
					if (StartProfile == o.StartProfile)
					if (EndProfile == o.EndProfile)
					return true;
			return false;
		}
		
		private static uint ComputeContentHash(Entry<IfcSectionTypeEnum> sectionType_1, Entry<IfcId> startProfile_2, Entry<IfcId> endProfile_3)
		{
			var crc = new Crc32();
			// The Data state is hashed first and the enum value only when present, so a Null entry
			// and a value entry feed different bytes into the CRC.
			crc.Add((byte) sectionType_1.Data);
			if(sectionType_1.Data == DataEntry.Value) crc.Add((byte) sectionType_1.Value);
			crc.Add(startProfile_2);
			crc.Add(endProfile_3);
			return crc.Inverse;
		}
		
		/// <summary>
		/// Returns no ids: this type names no item it is an add-on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add((byte) SectionType.Data);
			if (SectionType.Data == DataEntry.Value) crc.Add((byte) SectionType.Value);
			// Referenced profiles are hashed through AddDeepHash against Database rather than by
			// their id numbers.
			crc.AddDeepHash(Database, StartProfile, addOns);
			crc.AddDeepHash(Database, EndProfile, addOns);
			// Add-ons listed under this record's id are folded in as a set; a missing map or key
			// passes null.
			List<IfcId> usedIn = addOns != null && addOns.TryGetValue(IfcId, out var uId) ? uId : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, usedIn, addOns, true));
			return crc.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if (!(item is IfcSectionProperties o)) return false;
			// SectionType is compared directly, while the profiles are compared through their
			// referenced content, each side in its own database.
			if (SectionType != o.SectionType) return false;
			if(!ImportDeepComparison.DeepEquals(Database, StartProfile, thisAddOns, o.Database, o.StartProfile, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, EndProfile, thisAddOns, o.Database, o.EndProfile, itemAddOns)) return false;
			List<IfcId> thisUsedIn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tUId) ? tUId : null;
			List<IfcId> itemUsedIn = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var iUId) ? iUId : null;
			// The add-on sets of both records must also match, mirroring the last step of
			// DeepHash.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisUsedIn, thisAddOns, o.Database, itemUsedIn, itemAddOns, true);
		}
		
	}
}
