/*
 * Holds a profile record made of a profile type, two IfcId entries (ProfileName and Position) and
 * four double dimensions, and moves it between text, an IfcDatabase and other databases. Records
 * are parsed from positional strings and written back as an IFCTRAPEZIUMPROFILEDEF line. Spawn and
 * SpawnDeepCopyTo keep records unique by a CRC32 content hash: they reuse an equal record if one
 * exists, and otherwise create one with the next free id. SameContent compares fields directly.
 * DeepHash and DeepEquals follow referenced records and the add-on lists keyed by this record's
 * id, so records in different databases can be matched.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	public sealed class IfcTrapeziumProfileDef : IfcParameterizedProfileDef {
		
		/// <summary>
		/// Nothing in this class checks the four dimension entries, so zero, negative or Null
		/// values pass unchanged into hashing, comparison and output.
		/// </summary>
		public readonly Entry<double> BottomXDim;
		public readonly Entry<double> TopXDim;
		public readonly Entry<double> YDim;
		public readonly Entry<double> TopXOffset;
		public override IfcClassId ClassId() => IfcClassId.IfcTrapeziumProfileDef;
		
		
		/// <summary>
		/// Registers the record in the given database straight after construction. The private
		/// overload below does not register, which is what lets probe objects and pre-numbered
		/// copies exist without being added.
		/// </summary>
		public IfcTrapeziumProfileDef(IfcDatabase database, IfcId id,
			Entry<IfcProfileTypeEnum> profileType_1,
			Entry<IfcId> profileName_2,
			Entry<IfcId> position_3,
			Entry<double> bottomXDim_4,
			Entry<double> topXDim_5,
			Entry<double> yDim_6,
			Entry<double> topXOffset_7)
		: this(database, id, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, ComputeContentHash(profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7)) {
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash so callers that already hashed for a lookup don't hash twice,
		/// and so probe objects can be built with a null database.
		/// </summary>
		private IfcTrapeziumProfileDef(IfcDatabase database, IfcId id,
			Entry<IfcProfileTypeEnum> profileType_1,
			Entry<IfcId> profileName_2,
			Entry<IfcId> position_3,
			Entry<double> bottomXDim_4,
			Entry<double> topXDim_5,
			Entry<double> yDim_6,
			Entry<double> topXOffset_7,
			uint contentHash)
		: base(database, id, profileType_1, profileName_2, position_3, contentHash) {
			BottomXDim = bottomXDim_4;
			TopXDim = topXDim_5;
			YDim = yDim_6;
			TopXOffset = topXOffset_7;
		}
		public static IfcTrapeziumProfileDef Spawn(IfcDatabase db,
			Entry<IfcProfileTypeEnum> profileType_1,
			Entry<IfcId> profileName_2,
			Entry<IfcId> position_3,
			Entry<double> bottomXDim_4,
			Entry<double> topXDim_5,
			Entry<double> yDim_6,
			Entry<double> topXOffset_7) {
			var contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7);
			// The probe has a null database and a null id and only carries the content and hash
			// into ExistingIfcId; it is never added.
			var existing = db.ExistingIfcId(new IfcTrapeziumProfileDef(null!, IfcId.Null, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, contentHash));
			// When several equal records already exist, the one with the smallest id is returned,
			// so repeated Spawn calls with the same values yield the same object.
			if (existing != null)
				return (IfcTrapeziumProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			
			// New ids are one past the current maximum; for example, a database whose highest id
			// is 41 gives this record 42.
			var item = new IfcTrapeziumProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Parses the seven positional strings in order. A failure in one attribute logs an error,
		/// substitutes a Null entry and moves on, so a bad value gives a partial record with
		/// isFullyParsed false rather than no record.
		/// </summary>
		public static (bool isFullyParsed,IfcBase) TryTrapeziumProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			var isFullyParsed = true;
			// A list shorter than seven entries is padded with "$" for each missing position, so
			// absent trailing attributes parse as if written unset.
			string data_0 = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(data_0, out Entry<IfcProfileTypeEnum> profileType_1)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from {data_0}");
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			string data_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data_1, out Entry<IfcId> profileName_2)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_1}");
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data_2, out Entry<IfcId> position_3)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_2}");
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data_3, out Entry<double> bottomXDim_4)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {data_3}");
				bottomXDim_4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			string data_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(data_4, out Entry<double> topXDim_5)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {data_4}");
				topXDim_5 = new Entry<double>(DataEntry.Null, 0.0);
			}
			string data_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(data_5, out Entry<double> yDim_6)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {data_5}");
				yDim_6 = new Entry<double>(DataEntry.Null, 0.0);
			}
			string data_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(data_6, out Entry<double> topXOffset_7)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTrapeziumProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {data_6}");
				topXOffset_7 = new Entry<double>(DataEntry.Null, 0.0);
			}
			// Uses the public constructor, so the record is added under the supplied id even when
			// parsing was partial, and no content lookup is made.
			return (isFullyParsed, new IfcTrapeziumProfileDef(database, id, profileType_1, profileName_2, position_3, bottomXDim_4, topXDim_5, yDim_6, topXOffset_7));
		}

		/// <summary>
		/// ProfileName is written through SelectToIfcString with the database, while every other
		/// attribute is written from its entry alone.
		/// </summary>
		public override string ToString() => $"{IfcId.ToIfcString()}= IFCTRAPEZIUMPROFILEDEF({ProfileType.ToIfcString()},{ProfileName.SelectToIfcString(Database)},{Position.ToIfcString()},{BottomXDim.ToIfcString()},{TopXDim.ToIfcString()},{YDim.ToIfcString()},{TopXOffset.ToIfcString()});";
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Copies into another database under ids remapped through map, with no duplicate check.
		/// Only the record id and the two reference attributes are remapped; the enum and the
		/// doubles are passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcId_0 = this.IfcId.IfcIdCopy(map);
			var ProfileName_1 = this.ProfileName.IfcIdCopy(map);
			var Position_2 = this.Position.IfcIdCopy(map);
			new IfcTrapeziumProfileDef(other, ifcId_0, ProfileType, ProfileName_1, Position_2, BottomXDim, TopXDim, YDim, TopXOffset);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// An id already in map has been copied or matched, which stops repeated work and
			// cycles through references.
			if (map.ContainsKey(this.IfcId))
				return;
			
			// References are copied first because the hash and the lookup must use their target
			// ids, not the source ones.
			var ProfileName_0 = this.ProfileName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			var Position_1 = this.Position.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(ProfileType, ProfileName_0, Position_1, BottomXDim, TopXDim, YDim, TopXOffset);
			var existing = target.ExistingIfcId(new IfcTrapeziumProfileDef(null!, IfcId.Null, ProfileType, ProfileName_0, Position_1, BottomXDim, TopXDim, YDim, TopXOffset, contentHash));
			if (existing != null){
				// Candidates only share a CRC32 value, which can collide, so each is confirmed
				// with DeepEquals in ascending id order, and the first match is mapped.
				foreach (var existingId in existing.OrderBy(x => x.Id)) {
					IfcTrapeziumProfileDef other_2 = (IfcTrapeziumProfileDef)target.GetObject(existingId);
					if (DeepEquals(thisAddOns, other_2, targetAddOns, false)) {
						map.Add(IfcId, existingId);
						return;
					}
				}
			}

			var dup = new IfcTrapeziumProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, ProfileName_0, Position_1, BottomXDim, TopXDim, YDim, TopXOffset, contentHash);
			dup.AddToDatabase();
			// The pair goes into map before add-ons are spawned, so an add-on that reaches back to
			// this record finds it already mapped.
			map.Add(IfcId, dup.IfcId);
			// Add-ons hooked to this record in the source are copied with the new record's id as
			// their hook. Ids that no longer resolve to an object are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
				foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, dup.IfcId);
		}
		/// <summary>
		/// Empty because this record is never an add-on itself, in step with AddOnTo returning
		/// nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// References count as equal only when they hold the same id, not when they point to equal
		/// records.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (!(item is IfcTrapeziumProfileDef other))
				return false;
			if (ProfileType != other.ProfileType)
				return false;
			if (ProfileName != other.ProfileName)
				return false;
			if (Position != other.Position)
				return false;
			if (BottomXDim != other.BottomXDim)
				return false;
			if (TopXDim != other.TopXDim)
				return false;
			if (YDim != other.YDim)
				return false;
			if (TopXOffset != other.TopXOffset)
				return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1,
			Entry<IfcId> profileName_2,
			Entry<IfcId> position_3,
			Entry<double> bottomXDim_4,
			Entry<double> topXDim_5,
			Entry<double> yDim_6,
			Entry<double> topXOffset_7) {
			var hash = new Crc32();
			// The data flag is hashed on its own, and the enum value only when the flag is Value.
			// As a result, Null entries hash alike whatever default they carry.
			hash.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
				hash.Add((byte)profileType_1.Value);
			hash.Add(profileName_2);
			hash.Add(position_3);
			hash.Add(bottomXDim_4);
			hash.Add(topXDim_5);
			hash.Add(yDim_6);
			hash.Add(topXOffset_7);
			return hash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
		/// <summary>
		/// Unlike ComputeContentHash, the two references are hashed through the records they point
		/// to, and the hash of this id's add-on set is folded in. This lets equal structures in
		/// different databases hash the same.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Crc32();
			hash.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
				hash.Add((byte)ProfileType.Value);
			hash.AddDeepHash(this.Database, ProfileName, addOns);
			hash.AddDeepHash(this.Database, Position, addOns);
			hash.Add(BottomXDim);
			hash.Add(TopXDim);
			hash.Add(YDim);
			hash.Add(TopXOffset);
			List<IfcId>? callAsAddOnList = null;
			if (addOns != null && addOns.TryGetValue(this.IfcId, out var ids))
				callAsAddOnList = ids;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, callAsAddOnList, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Field checks run before the add-on comparison, so a cheap mismatch returns early. A
		/// missing map or missing key gives a null add-on list for that side.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
			if (!(item is IfcTrapeziumProfileDef other))
				return false;
			if (ProfileType != other.ProfileType)
				return false;
			// References are resolved in each side's own database, since the same record can carry
			// different ids in the two.
			if (!ImportDeepComparison.DeepEquals(this.Database, ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Position, thisAddOns, other.Database, other.Position, itemAddOns))
				return false;
			if (BottomXDim != other.BottomXDim)
				return false;
			if (TopXDim != other.TopXDim)
				return false;
			if (YDim != other.YDim)
				return false;
			if (TopXOffset != other.TopXOffset)
				return false;
			List<IfcId>? callAsAddOnList = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ids))
				callAsAddOnList = ids;
			List<IfcId>? otherCallAsAddOnList = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherIds))
				otherCallAsAddOnList = otherIds;
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, callAsAddOnList, thisAddOns, other.Database, otherCallAsAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
