/*
 * Represents one structural-member connection record, reading it from parsed text, writing it back
 * as a text line, and copying, rebuilding, hashing and comparing it within and across databases.
 * Five of its six added slots hold references to other records by id and are remapped or spawned
 * when copied, while SupportedLength holds a number that is always carried over unchanged. A
 * content hash over everything except GlobalId and OwnerHistory is computed when an instance is
 * built and is used to look up equal records in a target database. Deep copies spawn the
 * referenced records first, then reuse a deep-equal record or add a new one, and only then carry
 * over any add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public class IfcRelConnectsStructuralMember : IfcRelConnects
	{
		/// <summary>
		/// Five reference slots hold ids of other records; SupportedLength holds a number, so it is
		/// never remapped, spawned or listed as a reference below.
		/// </summary>
		public readonly Entry<IfcId> RelatingStructuralMember;
		public readonly Entry<IfcId> RelatedStructuralConnection;
		public readonly Entry<IfcId> AppliedCondition;
		public readonly Entry<IfcId> AdditionalConditions;
		public readonly Entry<double> SupportedLength;
		public readonly Entry<IfcId> ConditionCoordinateSystem;
		/// <summary>
		/// SameContent and DeepEquals compare the other object's ClassId to this value, so a
		/// subtype that reports a different class id never matches.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsStructuralMember;

		/// <summary>
		/// The content hash is computed from the incoming entries before chaining, and the object
		/// is then added to the database, so each object built this way is registered at once.
		/// </summary>
		public IfcRelConnectsStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, ComputeContentHash(name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10))
		{ 
			AddToDatabase();
		}
		/// <summary>
		/// Shares field setup with the public constructor but does not call AddToDatabase itself,
		/// which lets SpawnDeepCopyTo build a lookup probe with a null database and add a copy
		/// explicitly when it wants to.
		/// </summary>
		protected IfcRelConnectsStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingStructuralMember = relatingStructuralMember_5;
			RelatedStructuralConnection = relatedStructuralConnection_6;
			AppliedCondition = appliedCondition_7;
			AdditionalConditions = additionalConditions_8;
			SupportedLength = supportedLength_9;
			ConditionCoordinateSystem = conditionCoordinateSystem_10;
		}
		/// <summary>
		/// Rejects a duplicate guid before anything is built, so one database holds at most one
		/// object per guid; the new id is one above the current maximum, e.g. 41 becomes 42.
		/// </summary>
		public static IfcRelConnectsStructuralMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
        {
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelConnectsStructuralMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelConnectsStructuralMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10);
		}

		/// <summary>
		/// Slot i of data holds attribute i+1; data[0] is not read here, since the guid arrives
		/// already parsed in globalId_1.
		/// </summary>
		public static (bool parsed, IfcBase ifc) TryRelConnectsStructuralMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Any slot that fails to parse makes the result false, but parsing goes on and the
			// object is still built and added, with that slot set to a Null entry.
			var parsed = true;
			string val;
			// A short list is padded with "$": with five items, slots 5 to 9 read "$" rather than
			// throwing.
			val = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(val, out ownerHistory_2)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null); };
			val = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(val, out name_3)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); name_3 = new Entry<IfcId>(DataEntry.Null); };
			val = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(val, out description_4)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); description_4 = new Entry<IfcId>(DataEntry.Null); };
			val = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> relatingStructuralMember_5; if (!ImportIO.TryFromIfcString(val, out relatingStructuralMember_5)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null); };
			val = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> relatedStructuralConnection_6; if (!ImportIO.TryFromIfcString(val, out relatedStructuralConnection_6)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null); };
			val = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> appliedCondition_7; if (!ImportIO.TryFromIfcString(val, out appliedCondition_7)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); appliedCondition_7 = new Entry<IfcId>(DataEntry.Null); };
			val = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> additionalConditions_8; if (!ImportIO.TryFromIfcString(val, out additionalConditions_8)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); additionalConditions_8 = new Entry<IfcId>(DataEntry.Null); };
			val = 8 < data.Count ? data[8] : "$";
			Entry<double> supportedLength_9; if (!ImportIO.TryFromIfcString(val, out supportedLength_9)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<double> from " + val); supportedLength_9 = new Entry<double>(DataEntry.Null); };
			val = 9 < data.Count ? data[9] : "$";
			Entry<IfcId> conditionCoordinateSystem_10; if (!ImportIO.TryFromIfcString(val, out conditionCoordinateSystem_10)) { parsed = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val); conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null); };
			return (parsed, new IfcRelConnectsStructuralMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10));
		}

		/// <summary>
		/// Writes the attributes in the same order they are read in parsing; Name and Description
		/// go through SelectToIfcString with the database, while the other slots are written on
		/// their own.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCRELCONNECTSSTRUCTURALMEMBER(" + GlobalId.ToIfcString() +
"," + OwnerHistory.ToIfcString() +
"," + Name.SelectToIfcString(Database) +
"," + Description.SelectToIfcString(Database) +
"," + RelatingStructuralMember.ToIfcString() +
"," + RelatedStructuralConnection.ToIfcString() +
"," + AppliedCondition.ToIfcString() +
"," + AdditionalConditions.ToIfcString() +
"," + SupportedLength.ToIfcString() +
"," + ConditionCoordinateSystem.ToIfcString() + ");"; 


		/// <summary>
		/// Reads RelatingStructuralMember.Value directly, with no check of its Data state.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingStructuralMember.Value;
		}

		/// <summary>
		/// Yields at most one id, and only when the slot holds a value that is not the null id.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedStructuralConnection.Data == DataEntry.Value && !RelatedStructuralConnection.Value.IsNull)
				yield return RelatedStructuralConnection.Value;
		}

		/// <summary>
		/// Ids from the base come first, then the five reference slots in declaration order, each
		/// only when it holds a value that is not the null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
            foreach (var referencedIfcId in base.ReferencedIfcIds()){
                yield return referencedIfcId;
            }
			if (RelatingStructuralMember.Data == DataEntry.Value && !RelatingStructuralMember.Value.IsNull)
				yield return RelatingStructuralMember.Value;
			if (RelatedStructuralConnection.Data == DataEntry.Value && !RelatedStructuralConnection.Value.IsNull)
				yield return RelatedStructuralConnection.Value;
			if (AppliedCondition.Data == DataEntry.Value && !AppliedCondition.Value.IsNull)
				yield return AppliedCondition.Value;
			if (AdditionalConditions.Data == DataEntry.Value && !AdditionalConditions.Value.IsNull)
				yield return AdditionalConditions.Value;
			if (ConditionCoordinateSystem.Data == DataEntry.Value && !ConditionCoordinateSystem.Value.IsNull)
				yield return ConditionCoordinateSystem.Value;
		}

		/// <summary>
		/// Each id, this object's own included, is remapped through map into the other database;
		/// GlobalId and SupportedLength are kept as they are. The public constructor then hashes
		/// the remapped entries and adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var this_IfcId = this.IfcId.IfcIdCopy(map);
			var this_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var this_Name = Name.IfcIdCopy(map);
			var this_Description = Description.IfcIdCopy(map);
			var this_RelatingStructuralMember = RelatingStructuralMember.IfcIdCopy(map);
			var this_RelatedStructuralConnection = RelatedStructuralConnection.IfcIdCopy(map);
			var this_AppliedCondition = AppliedCondition.IfcIdCopy(map);
			var this_AdditionalConditions = AdditionalConditions.IfcIdCopy(map);
			var this_ConditionCoordinateSystem = ConditionCoordinateSystem.IfcIdCopy(map);
			new IfcRelConnectsStructuralMember(other, this_IfcId, GlobalId, this_OwnerHistory, this_Name, this_Description, this_RelatingStructuralMember, this_RelatedStructuralConnection, this_AppliedCondition, this_AdditionalConditions, SupportedLength, this_ConditionCoordinateSystem);
		}

		/// <summary>
		/// An object already in map has been copied or matched before, so the whole method does
		/// nothing for it.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId)) {
				// References are spawned into target first, so the entries passed on below are the
				// ones valid in target.
				var this_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatingStructuralMember = RelatingStructuralMember.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatedStructuralConnection = RelatedStructuralConnection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_AppliedCondition = AppliedCondition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_AdditionalConditions = AdditionalConditions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_ConditionCoordinateSystem = ConditionCoordinateSystem.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The guid is kept when target does not use it yet, otherwise target supplies a
				// fresh one.
				var newGlobalId = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
				var hash = ComputeContentHash(this_Name, this_Description, this_RelatingStructuralMember, this_RelatedStructuralConnection, this_AppliedCondition, this_AdditionalConditions, SupportedLength, this_ConditionCoordinateSystem);
				// This probe has no database and the null id; it exists only so target can find
				// objects with the same content hash.
				var existing = target.ExistingIfcId(new IfcRelConnectsStructuralMember(null, IfcId.Null, newGlobalId, this_OwnerHistory, this_Name, this_Description, this_RelatingStructuralMember, this_RelatedStructuralConnection, this_AppliedCondition, this_AdditionalConditions, SupportedLength, this_ConditionCoordinateSystem, hash));
				if (existing != null)
				{
					// Candidates are tried in Id order and the first deep-equal one is reused;
					// that early return also skips the add-on step below.
					foreach (var existingIfcId in existing.OrderBy(x => x.Id)) // order by Id to bias refereces to older Ids (prevents circular dependency for Guid changes)
					{
						var hit = (IfcRelConnectsStructuralMember)target.GetObject(existingIfcId);
						if (DeepEquals(thisAddOns, hit, targetAddOns, false))
						{
							map.Add(IfcId, existingIfcId);
							return;
						}
					}
				}
				// Reuses the hash computed above and is built with the protected constructor, so
				// AddToDatabase must be called explicitly on the next line.
				var deepCopy = new IfcRelConnectsStructuralMember(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, this_OwnerHistory, this_Name, this_Description, this_RelatingStructuralMember, this_RelatedStructuralConnection, this_AppliedCondition, this_AdditionalConditions, SupportedLength, this_ConditionCoordinateSystem, hash);
				deepCopy.AddToDatabase();
				// The map entry is written before add-ons are spawned, so add-ons that look this
				// object up in map find its new id.
				map.Add(IfcId, deepCopy.IfcId);
                // Each add-on id that resolves to an object in the source database is spawned into
                // target and hooked onto the new copy; ids that resolve to null are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null){
                    foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, deepCopy.IfcId);
                    }
                }
			}
		}

		/// <summary>
		/// Left empty: this type is never copied as an add-on of another object, which matches
		/// AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Returns IfcId.Null when the object is removed outright, null when nothing changed and it
		/// stays, or the new id of a rebuilt copy.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool anyDeprecated = false;
			// The relating member and related connection are required: if either is missing, null
			// or deprecated, the object is removed with no replacement.
			if (RelatingStructuralMember.Data != DataEntry.Value || RelatingStructuralMember.Value.IsNull || deprecations.Contains(RelatingStructuralMember.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
			if (RelatedStructuralConnection.Data != DataEntry.Value || RelatedStructuralConnection.Value.IsNull || deprecations.Contains(RelatedStructuralConnection.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
			var AppliedCondition_local = AppliedCondition;
			// The optional references are not dropped when deprecated. They are cleared to a Null
			// entry, so the rebuilt record writes the slot as $.
			if (AppliedCondition.Data == DataEntry.Value && deprecations.Contains(AppliedCondition.Value)) { anyDeprecated = true;
				AppliedCondition_local = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var AdditionalConditions_local = AdditionalConditions;
			if (AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(AdditionalConditions.Value)) { anyDeprecated = true;
				AdditionalConditions_local = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var ConditionCoordinateSystem_local = ConditionCoordinateSystem;
			if (ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(ConditionCoordinateSystem.Value)) { anyDeprecated = true;
				ConditionCoordinateSystem_local = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// With no optional slot deprecated the object is left untouched in place.
			if (!anyDeprecated)
				return null;
			// The old object is removed before the replacement is built with the same GlobalId at
			// one above the maximum id; e.g. with AppliedCondition id 57 deprecated, the copy
			// writes $ there and keeps every other slot.
			Database.RemoveObject(IfcId);
            return new IfcRelConnectsStructuralMember(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingStructuralMember, RelatedStructuralConnection, AppliedCondition_local, AdditionalConditions_local, SupportedLength, ConditionCoordinateSystem_local).IfcId;
		}

		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also be equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcRelConnectsStructuralMember other)
				if (GlobalId == other.GlobalId)
					if (OwnerHistory == other.OwnerHistory)
						return SameContent(other);
			return false;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, the same two attributes ComputeContentHash leaves
		/// out, so two records differing only there compare equal here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRelConnectsStructuralMember other)
				if (IfcClassId.IfcRelConnectsStructuralMember == other.ClassId())
					if (Name == other.Name)
						if (Description == other.Description)
							if (RelatingStructuralMember == other.RelatingStructuralMember)
								if (RelatedStructuralConnection == other.RelatedStructuralConnection)
									if (AppliedCondition == other.AppliedCondition)
										if (AdditionalConditions == other.AdditionalConditions)
											if (SupportedLength == other.SupportedLength)
												if (ConditionCoordinateSystem == other.ConditionCoordinateSystem)
													return true;
			return false;
		}

		/// <summary>
		/// Entries are added in a fixed attribute order, so changing that order changes every
		/// stored hash; OwnerHistory and the guid do not take part.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
		{
			var sbuffer = new Obtevia.Crc32();
			ImportIO.Add(sbuffer, name_3);
			ImportIO.Add(sbuffer, description_4);
			ImportIO.Add(sbuffer, relatingStructuralMember_5);
			ImportIO.Add(sbuffer, relatedStructuralConnection_6);
			ImportIO.Add(sbuffer, appliedCondition_7);
			ImportIO.Add(sbuffer, additionalConditions_8);
			ImportIO.Add(sbuffer, supportedLength_9);
			ImportIO.Add(sbuffer, conditionCoordinateSystem_10);
			return sbuffer.Inverse;
		}


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, reference slots are hashed through what they point to in
        /// Database, so records with different ids but equal targets can hash alike;
        /// SupportedLength is added by value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();

            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, RelatingStructuralMember, addOns);
            hash.AddDeepHash(Database, RelatedStructuralConnection, addOns);
            hash.AddDeepHash(Database, AppliedCondition, addOns);
            hash.AddDeepHash(Database, AdditionalConditions, addOns);
            ImportIO.Add(hash, SupportedLength);
            hash.AddDeepHash(Database, ConditionCoordinateSystem, addOns);

            // With no add-on dictionary or no entry for this id, a null set is hashed, so both
            // cases give the same result.
            var agg = (addOns != null && addOns.TryGetValue(IfcId, out var outagg)) ? outagg : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, agg, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks each slot in the same order as DeepHash and returns false at the first mismatch,
        /// leaving the add-on sets for last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var other = item as IfcRelConnectsStructuralMember;
            if (other == null)
                return false;
            if (IfcClassId.IfcRelConnectsStructuralMember != other.ClassId())
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingStructuralMember, thisAddOns, other.Database, other.RelatingStructuralMember, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatedStructuralConnection, thisAddOns, other.Database, other.RelatedStructuralConnection, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, other.Database, other.AppliedCondition, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, AdditionalConditions, thisAddOns, other.Database, other.AdditionalConditions, itemAddOns))
                return false;
            // SupportedLength is compared directly, as it holds a number rather than a reference.
            if (SupportedLength != other.SupportedLength)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ConditionCoordinateSystem, thisAddOns, other.Database, other.ConditionCoordinateSystem, itemAddOns))
                return false;

            // Each side looks up its add-ons in its own dictionary under its own id, so the two
            // objects may sit in different databases with different ids.
            var thisAgg = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddAgg)) ? thisAddAgg : null;
            var otherAgg = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddAgg)) ? otherAddAgg : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAgg, thisAddOns, other.Database, otherAgg, itemAddOns, true);
        }
	}
}
