/*
 * Holds an hour and minute offset from coordinated universal time together with an ahead-or-behind
 * flag, and has no guid and no references to other objects. Spawn reuses an existing object with
 * equal content instead of creating a duplicate, while the public constructor, used by import and
 * by copying, always registers a new object. Equality and hashing use only the three values, and
 * the deep variants also fold in add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc
{
	namespace Ifc2x3
	{
		public sealed class IfcCoordinatedUniversalTimeOffset : IfcBase
		{
			public readonly Entry<int> HourOffset;
			public readonly Entry<int> MinuteOffset;
			public readonly Entry<IfcAheadOrBehind> Sense;
			public override IfcClassId ClassId() { return IfcClassId.IfcCoordinatedUniversalTimeOffset; }
			public IfcCoordinatedUniversalTimeOffset(IfcDatabase database, IfcId id, Entry<int> hourOffset_1, Entry<int> minuteOffset_2, Entry<IfcAheadOrBehind> sense_3) : this(database, id, hourOffset_1, minuteOffset_2, sense_3, ComputeContentHash(hourOffset_1, minuteOffset_2, sense_3))
			{
				AddToDatabase();
			}
			/// <summary>
			/// Does not register the object, which lets Spawn build a throwaway probe with a null
			/// database.
			/// </summary>
			private IfcCoordinatedUniversalTimeOffset(IfcDatabase database, IfcId id, Entry<int> hourOffset_1, Entry<int> minuteOffset_2, Entry<IfcAheadOrBehind> sense_3, uint contentHash) : base(database, id, contentHash)
			{
				HourOffset = hourOffset_1;
				MinuteOffset = minuteOffset_2;
				Sense = sense_3;
			}
			public static IfcCoordinatedUniversalTimeOffset Spawn(IfcDatabase db, Entry<int> hourOffset_1, Entry<int> minuteOffset_2, Entry<IfcAheadOrBehind> sense_3)
			{
				// The probe carries the precomputed hash so that the database can search for
				// objects with equal content.
				uint hash = ComputeContentHash(hourOffset_1, minuteOffset_2, sense_3);
				IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcCoordinatedUniversalTimeOffset(null, NotIfc.IfcId.Null, hourOffset_1, minuteOffset_2, sense_3, hash));
				// When several objects match, the one with the smallest id is returned; for
				// matches with ids 7 and 3, id 3 is reused and nothing new is added.
				if (existing != null) { return (IfcCoordinatedUniversalTimeOffset)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
				IfcCoordinatedUniversalTimeOffset ifcBase = new IfcCoordinatedUniversalTimeOffset(db, new IfcId(db.MaxIfcId() + 1), hourOffset_1, minuteOffset_2, sense_3, hash);
				// An explicit registration is needed because the private constructor skips it.
				ifcBase.AddToDatabase();
				return ifcBase;
			}
			// try import from string
			public static (bool, IfcBase) TryCoordinatedUniversalTimeOffsetFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid _, List<string> data)
			{
				bool ok = true;
				string arg;
				/// complete arg contents
				arg = ((0 < data.Count) ? data[0] : "$");
				Entry<int> hourOffset_1;
				bool b1_ = ImportIO.TryFromIfcString(arg, out hourOffset_1);
				if (!b1_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoordinatedUniversalTimeOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + arg);
					// A failed integer becomes 0 marked Null; ok is cleared, but the object is
					// still built and registered at the end.
					hourOffset_1 = new Entry<int>(DataEntry.Null, 0);
				}
				arg = ((1 < data.Count) ? data[1] : "$");
				Entry<int> minuteOffset_2;
				bool b2_ = ImportIO.TryFromIfcString(arg, out minuteOffset_2);
				if (!b2_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoordinatedUniversalTimeOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + arg);
					minuteOffset_2 = new Entry<int>(DataEntry.Null, 0);
				}
				arg = ((2 < data.Count) ? data[2] : "$");
				Entry<Ifc2x3.IfcAheadOrBehind> sense_3;
				bool b3_ = ImportIO.TryFromIfcString(arg, out sense_3);
				if (!b3_)
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, "IfcCoordinatedUniversalTimeOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAheadOrBehind> from " + arg);
					sense_3 = new Entry<IfcAheadOrBehind>(DataEntry.Null, IfcAheadOrBehind.NULL);
				}
				return (ok, new IfcCoordinatedUniversalTimeOffset(database, id, hourOffset_1, minuteOffset_2, sense_3));
			}
			// data as STEP string
			public override string ToString()
			{
				return ImportIO.ToIfcString(IfcId) +
					"= IFCCOORDINATEDUNIVERSALTIMEOFFSET(" +
					ImportIO.ToIfcString(HourOffset) + ","
					+ ImportIO.ToIfcString(MinuteOffset) + ","
					+ ImportIO.ToIfcString(Sense) + ");";
			}
			// all related ifcIds
			public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
			// Add a copy of this ifcbase to  another database
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				// Only the own id is remapped; the three values contain no ids and are copied as
				// they are.
				IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
				new NotIfc.Ifc2x3.IfcCoordinatedUniversalTimeOffset(other, id, HourOffset, MinuteOffset, Sense);
			}
			// compare
			public override bool SameData(IIfcBase item)
			{
				// With no guid or owner history, shallow identity and content are the same check.
				return SameContent(item);
			}
			public override bool SameContent(IIfcBase item)
			{
				if (item == null) { return false; }
				IfcCoordinatedUniversalTimeOffset other = item as IfcCoordinatedUniversalTimeOffset;
				if (other == null) { return false; }
				if (HourOffset != other.HourOffset) { return false; }
				if (MinuteOffset != other.MinuteOffset) { return false; }
				return Sense == other.Sense;
			}
			// compute content hash
			private static uint ComputeContentHash(Entry<int> hourOffset_1, Entry<int> minuteOffset_2, Entry<IfcAheadOrBehind> sense_3)
			{
				Crc32 c = new Crc32();
				/// add contents to hash
				ImportIO.Add(c, hourOffset_1);
				ImportIO.Add(c, minuteOffset_2);
				// Sense is hashed the same way as the enum in the other type: a state byte, then a
				// value byte only when a value is present.
				c.Add((byte)sense_3.Data);
				if (sense_3.Data == DataEntry.Value) { c.Add((byte)sense_3.Value); }
				return c.Inverse;
			}
			// add ons
			public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
			// deep hash
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
				Crc32 c = new Crc32();
				/// add non ifcbase content
				ImportIO.Add(c, HourOffset);
				ImportIO.Add(c, MinuteOffset);
				c.Add((byte)Sense.Data);
				if (Sense.Data == DataEntry.Value) { c.Add((byte)Sense.Value); }
				List<IfcId>? addedIds;
				addedIds = (addOns != null && addOns.TryGetValue(IfcId, out var tmp1_)) ? tmp1_ : null;
				c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addedIds, addOns, true));
				return c.Inverse;
			}
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
			{
				if (item == null) { return false; }
				IfcCoordinatedUniversalTimeOffset other = item as IfcCoordinatedUniversalTimeOffset;
				if (other == null) { return false; }
				// The values are compared directly; only the add-on lists need resolving through
				// the two databases.
				if (HourOffset != other.HourOffset) { return false; }
				if (MinuteOffset != other.MinuteOffset) { return false; }
				if (Sense != other.Sense) { return false; }
				List<IfcId>? thisAddedIds;
				thisAddedIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp2_)) ? tmp2_ : null;
				List<IfcId>? otherAddedIds;
				otherAddedIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var tmp3_)) ? tmp3_ : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddedIds, thisAddOns, other.Database, otherAddedIds, itemAddOns, true);
			}
		}
	}
}
