/*
 * Represents one relationship that links a structural member to a structural connection, with an
 * extra constraint reference, stored in an `IfcDatabase` and written as one STEP line. Objects
 * come from four places: `Spawn` for new data, `TryRelConnectsWithEccentricityFromIfcString` for
 * parsed text, `AddCopyTo` for a copy with remapped ids, and `SpawnDeepCopyTo` for a deduplicating
 * copy into another database. The public constructors and `SpawnDeepCopyTo` register the object
 * through `AddToDatabase`, while the private constructor doesn't, so it can also build a probe
 * object with no database. A CRC32 content hash over every attribute except `GlobalId` and
 * `OwnerHistory` is computed at construction, and `SameContent` compares that same set of
 * attributes. `RespawnRelationship` either removes the object, leaves it alone or replaces it with
 * a copy, depending on which of its references are being deprecated.
 */
namespace NotIfc.Ifc4
{
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
    {
        /// <summary>
        /// Eleventh positional attribute, the only one this type adds to its base; it is an
        /// optional reference that may be a Null entry, a Null id or a real object id.
        /// </summary>
        public readonly Entry<IfcId> ConnectionConstraint;

        /// <summary>
        /// Each concrete class returns its own id here, so callers can tell the type without
        /// reflection.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsWithEccentricity; }

        /// <summary>
        /// Computes the content hash from attributes 3 to 11 before chaining, then registers the
        /// finished object through `AddToDatabase`; so any object built through this constructor is
        /// already in `database` when it returns.
        /// </summary>
        public IfcRelConnectsWithEccentricity(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingStructuralMember_5,
            Entry<IfcId> relatedStructuralConnection_6,
            Entry<IfcId> appliedCondition_7,
            Entry<IfcId> additionalConditions_8,
            Entry<double> supportedLength_9,
            Entry<IfcId> conditionCoordinateSystem_10,
            Entry<IfcId> connectionConstraint_11) :
            this(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                relatingStructuralMember_5,
                relatedStructuralConnection_6,
                appliedCondition_7,
                additionalConditions_8,
                supportedLength_9,
                conditionCoordinateSystem_10,
                connectionConstraint_11,
                ComputeContentHash(
                    name_3,
                    description_4,
                    relatingStructuralMember_5,
                    relatedStructuralConnection_6,
                    appliedCondition_7,
                    additionalConditions_8,
                    supportedLength_9,
                    conditionCoordinateSystem_10,
                    connectionConstraint_11))
        { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and never calls `AddToDatabase`, so `SpawnDeepCopyTo` can build
        /// a throwaway probe with a null database and also add its final object by hand. Every
        /// attribute except `ConnectionConstraint` is handed to the base class.
        /// </summary>
        private IfcRelConnectsWithEccentricity(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingStructuralMember_5,
            Entry<IfcId> relatedStructuralConnection_6,
            Entry<IfcId> appliedCondition_7,
            Entry<IfcId> additionalConditions_8,
            Entry<double> supportedLength_9,
            Entry<IfcId> conditionCoordinateSystem_10,
            Entry<IfcId> connectionConstraint_11,
            uint contentHash) :
            base(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                relatingStructuralMember_5,
                relatedStructuralConnection_6,
                appliedCondition_7,
                additionalConditions_8,
                supportedLength_9,
                conditionCoordinateSystem_10,
                contentHash)
        { this.ConnectionConstraint = connectionConstraint_11; }

        /// <summary>
        /// Creates a new relationship in `db` with the next free id: if `MaxIfcId()` returns 41,
        /// the new object gets id 42. The public constructor adds it to `db`.
        /// </summary>
        public static IfcRelConnectsWithEccentricity Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingStructuralMember_5,
            Entry<IfcId> relatedStructuralConnection_6,
            Entry<IfcId> appliedCondition_7,
            Entry<IfcId> additionalConditions_8,
            Entry<double> supportedLength_9,
            Entry<IfcId> conditionCoordinateSystem_10,
            Entry<IfcId> connectionConstraint_11)
        {
            // A GUID may belong to only one object in a database, so a GUID that is already
            // present throws instead of making a second owner.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcRelConnectsWithEccentricity.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRelConnectsWithEccentricity(
                db,
                new IfcId(db.MaxIfcId() + 1),
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                relatingStructuralMember_5,
                relatedStructuralConnection_6,
                appliedCondition_7,
                additionalConditions_8,
                supportedLength_9,
                conditionCoordinateSystem_10,
                connectionConstraint_11);
        }

        public static (bool Success, IfcBase Result) TryRelConnectsWithEccentricityFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data)
        {
            var success = true;
            // Index 0 is not read here because the GUID comes in already parsed as `globalId_1`;
            // reading starts at the owner history. Any index past the end of `data` is read as
            // "$", so a list of 5 strings leaves indices 5 to 10 as "$".
            var stringValue = (data.Count > 1) ? data[1] : "$";
            // Each attribute is parsed on its own, and a failure doesn't stop the rest: a warning
            // names this object's id and the bad text, a Null entry takes the place of the value,
            // and `success` becomes false.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 2) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 3) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 4) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> relatingStructuralMember_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 5) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> relatedStructuralConnection_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 6) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> appliedCondition_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 7) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> additionalConditions_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 8) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> supportedLength_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringValue);
                // The numeric attribute falls back to a Null entry whose value is 0.
                supportedLength_9 = new Entry<double>(DataEntry.Null, 0L);
            }
            stringValue = (data.Count > 9) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> conditionCoordinateSystem_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            stringValue = (data.Count > 10) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> connectionConstraint_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                connectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built even when `success` is false. Because this is the public
            // constructor, it is added to `database` with whatever Null entries replaced the bad
            // values.
            return (
                success,
                new IfcRelConnectsWithEccentricity(
                    database,
                    id,
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    relatingStructuralMember_5,
                    relatedStructuralConnection_6,
                    appliedCondition_7,
                    additionalConditions_8,
                    supportedLength_9,
                    conditionCoordinateSystem_10,
                    connectionConstraint_11));
        }

        /// <summary>
        /// Writes the object as one STEP line, "#id= IFCRELCONNECTSWITHECCENTRICITY(...);", with
        /// the attributes in the same positional order the parser reads them. `Name` and
        /// `Description` are formatted through `SelectToIfcString` with the database, and the rest
        /// through `ToIfcString`.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCRELCONNECTSWITHECCENTRICITY("
                 + global::ImportIO.ToIfcString(this.GlobalId) + ","
                 + ImportIO.ToIfcString(this.OwnerHistory) + ","
                 + ImportIO.SelectToIfcString(this.Name, this.Database) + ","
                 + ImportIO.SelectToIfcString(this.Description, this.Database) + ","
                 + ImportIO.ToIfcString(this.RelatingStructuralMember) + ","
                 + ImportIO.ToIfcString(this.RelatedStructuralConnection) + ","
                 + ImportIO.ToIfcString(this.AppliedCondition) + ","
                 + ImportIO.ToIfcString(this.AdditionalConditions) + ","
                 + ImportIO.ToIfcString(this.SupportedLength) + ","
                 + ImportIO.ToIfcString(this.ConditionCoordinateSystem) + ","
                 + ImportIO.ToIfcString(this.ConnectionConstraint) + ");";
        }

        /// <summary>
        /// Returns the stored id without checking whether the entry is Null, so callers get `Value`
        /// as it stands.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return this.RelatingStructuralMember.Value;
        }

        /// <summary>
        /// Yields no id or one id: the connection is returned only when its entry holds a value and
        /// that id isn't Null.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (this.RelatedStructuralConnection.Data == DataEntry.Value)
            {
                if (!this.RelatedStructuralConnection.Value.IsNull)
                {
                    yield return this.RelatedStructuralConnection.Value;
                }
            }
        }

        /// <summary>
        /// Lists the base class references first, then adds `ConnectionConstraint` when it holds a
        /// non-Null id, so every outgoing reference of this object is listed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var referrant in base.ReferencedIfcIds()) { yield return referrant; }
            if (this.ConnectionConstraint.Data == DataEntry.Value)
            {
                if (!this.ConnectionConstraint.Value.IsNull)
                {
                    yield return this.ConnectionConstraint.Value;
                }
            }
        }

        /// <summary>
        /// Copies into `other` with every id reference translated through `map`. `GlobalId` and the
        /// numeric `SupportedLength` are carried over unchanged. The public constructor recomputes
        /// the hash from the remapped references and adds the copy to `other`.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = this.IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var newName_3 = this.Name.IfcIdCopy(map);
            var newDescription_4 = this.Description.IfcIdCopy(map);
            var newRelatingStructuralMember_5 = this.RelatingStructuralMember.IfcIdCopy(map);
            var newRelatedStructuralConnection_6 = this.RelatedStructuralConnection.IfcIdCopy(map);
            var newAppliedCondition_7 = this.AppliedCondition.IfcIdCopy(map);
            var newAdditionalConditions_8 = this.AdditionalConditions.IfcIdCopy(map);
            var newConditionCoordinateSystem_10 = this.ConditionCoordinateSystem.IfcIdCopy(map);
            var newConnectionConstraint_11 = this.ConnectionConstraint.IfcIdCopy(map);
            new IfcRelConnectsWithEccentricity(
                other,
                newIfcId,
                this.GlobalId,
                newOwnerHistory_2,
                newName_3,
                newDescription_4,
                newRelatingStructuralMember_5,
                newRelatedStructuralConnection_6,
                newAppliedCondition_7,
                newAdditionalConditions_8,
                this.SupportedLength,
                newConditionCoordinateSystem_10,
                newConnectionConstraint_11);
        }

        /// <summary>
        /// Copies this object into `target` depth-first. Every referenced object is spawned first
        /// so its target id is known, then an existing deep-equal match in `target` is reused if
        /// one is found, and only otherwise is a new object added. `map` acts as both the visited
        /// set and the source-to-target id translation, and the add-on dictionaries carry the
        /// objects hooked onto each id.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already mapped has been copied or matched before; returning here
            // keeps shared references from producing duplicates and ends cycles.
            if (map.ContainsKey(this.IfcId)) return;
            // `spawnedIfcId` holds the spawned owner history and is passed in the owner-history
            // slot of both constructors below.
            var spawnedIfcId =this.OwnerHistory.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedName_3 =this.Name.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedDescription_4 =this.Description.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedRelatingStructuralMember_5 =this.RelatingStructuralMember.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedRelatedStructuralConnection_6 =this.RelatedStructuralConnection.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedAppliedCondition_7 =this.AppliedCondition.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedAdditionalConditions_8 =this.AdditionalConditions.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedConditionCoordinateSystem_10 =this.ConditionCoordinateSystem.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            var spawnedConnectionConstraint_11 =this.ConnectionConstraint.IfcIdSpawn(this.Database,thisAddOns, target, targetAddOns, map);
            // The source GUID is kept unless `target` already uses it; in that case a fresh GUID
            // is made, so the GUID stays unique in `target`.
            var spawnedGuid = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
            // The same hash the public constructor would compute for these spawned values, so the
            // probe below is filed under the same bucket as an equal object already in `target`.
            var hash = ComputeContentHash(
                spawnedName_3,
                spawnedDescription_4,
                spawnedRelatingStructuralMember_5,
                spawnedRelatedStructuralConnection_6,
                spawnedAppliedCondition_7,
                spawnedAdditionalConditions_8,
                this.SupportedLength,
                spawnedConditionCoordinateSystem_10,
                spawnedConnectionConstraint_11);
            // The probe has a null database and a Null id and is built with the private
            // constructor, so it is never added anywhere. It only carries the hash and values that
            // `ExistingIfcId` looks up, and a null result means there are no candidates.
            var possibleComparand = target.ExistingIfcId(new IfcRelConnectsWithEccentricity(
                null,
                IfcId.Null,
                spawnedGuid,
                spawnedIfcId,
                spawnedName_3,
                spawnedDescription_4,
                spawnedRelatingStructuralMember_5,
                spawnedRelatedStructuralConnection_6,
                spawnedAppliedCondition_7,
                spawnedAdditionalConditions_8,
                this.SupportedLength,
                spawnedConditionCoordinateSystem_10,
                spawnedConnectionConstraint_11,
                hash));
            if (possibleComparand is not null)
            {
                // Candidates are tried in ascending id order, so when several deep-equal objects
                // exist the lowest id is always the one reused.
                foreach (var checkIfcId in possibleComparand.OrderBy(x => x.Id))
                {
                    var checkObject = (IfcRelConnectsWithEccentricity)target.GetObject(checkIfcId);
                    if (this.DeepEquals(thisAddOns, checkObject, targetAddOns, false))
                    {
                        // Recording the match makes later references to this source object resolve
                        // to the existing target object, and nothing new is created.
                        map.Add(this.IfcId, checkIfcId);
                        return;
                    }
                }
            }
            // No match was found, so a new object is built with the next free id in `target` and
            // the hash already computed.
            var spawnedObject = new IfcRelConnectsWithEccentricity(
                target,
                new IfcId(target.MaxIfcId() + 1),
                spawnedGuid,
                spawnedIfcId,
                spawnedName_3,
                spawnedDescription_4,
                spawnedRelatingStructuralMember_5,
                spawnedRelatedStructuralConnection_6,
                spawnedAppliedCondition_7,
                spawnedAdditionalConditions_8,
                this.SupportedLength,
                spawnedConditionCoordinateSystem_10,
                spawnedConnectionConstraint_11,
                hash);
            spawnedObject.AddToDatabase();
            // The mapping is stored before the add-ons are spawned, so any add-on that refers back
            // to this object resolves to the new id.
            map.Add(this.IfcId, spawnedObject.IfcId);
            // Objects hooked onto this one in the source are spawned onto the new object's id. A
            // null list, or an id that `GetObject` doesn't find, is skipped.
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisHooks))
            {
                if (thisHooks is not null)
                {
                    foreach (var idHook in
                        thisHooks.Select(id => this.Database.GetObject(id))
                            .Where(x => x is not null))
                    {
                        idHook.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedObject.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, which matches `AddOnTo` returning an empty sequence: this type is treated
        /// as a hooked-on object nowhere in this file.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Has three outcomes for a set of ids being deprecated. If a required end is missing, Null
        /// or deprecated, the object is removed and `IfcId.Null` is returned. If no optional
        /// reference is deprecated, the object is left alone and null is returned. Otherwise the
        /// object is removed and recreated with a new id and the same GlobalId, and the new id is
        /// returned.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var expunge = false;
            // Keeps the object only if the relating member holds a value, isn't a Null id and
            // isn't deprecated; for example, a member id found in `deprecations` removes the whole
            // relationship.
            if (!(this.RelatingStructuralMember.Data == DataEntry.Value && !this.RelatingStructuralMember.Value.IsNull && !deprecations.Contains(this.RelatingStructuralMember.Value)))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            if (!(this.RelatedStructuralConnection.Data == DataEntry.Value && !this.RelatedStructuralConnection.Value.IsNull && !deprecations.Contains(this.RelatedStructuralConnection.Value)))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            var newAppliedCondition_7 = this.AppliedCondition;
            // An optional reference to a deprecated item is cleared to a Null entry rather than
            // dropping the whole relationship. The same holds for the three checks that follow.
            if (this.AppliedCondition.Data == DataEntry.Value && deprecations.Contains(this.AppliedCondition.Value))
            {
                expunge = true;
                newAppliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var newAdditionalConditions_8 = this.AdditionalConditions;
            if (this.AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(this.AdditionalConditions.Value))
            {
                expunge = true;
                newAdditionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var newConditionCoordinateSystem_10 = this.ConditionCoordinateSystem;
            if (this.ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(this.ConditionCoordinateSystem.Value))
            {
                expunge = true;
                newConditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var newConnectionConstraint_11 = this.ConnectionConstraint;
            if (this.ConnectionConstraint.Data == DataEntry.Value && deprecations.Contains(this.ConnectionConstraint.Value))
            {
                expunge = true;
                newConnectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // `default` here is a null `IfcId?`, which is different from `IfcId.Null` and means
            // the object was kept as it is.
            if (!expunge) return default;
            // The old object is removed before the replacement, which reuses its GlobalId, is
            // built and added with id `MaxIfcId() + 1`.
            this.Database.RemoveObject(this.IfcId);
            return new IfcRelConnectsWithEccentricity(
                this.Database,
                new IfcId(Database.MaxIfcId() + 1),
                this.GlobalId,
                this.OwnerHistory,
                this.Name,
                this.Description,
                this.RelatingStructuralMember,
                this.RelatedStructuralConnection,
                newAppliedCondition_7,
                newAdditionalConditions_8,
                this.SupportedLength,
                newConditionCoordinateSystem_10,
                newConnectionConstraint_11).IfcId;
        }

        /// <summary>
        /// Compares the attributes that `SameContent` leaves out, `GlobalId` and `OwnerHistory`,
        /// and then the content, so this means equal in every stored attribute.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcRelConnectsWithEccentricity other)) return false;
            if (this.GlobalId != other.GlobalId) return false;
            if (this.OwnerHistory != other.OwnerHistory) return false;
            return this.SameContent(other);
        }

        /// <summary>
        /// Compares exactly the nine attributes that feed `ComputeContentHash`, using `Entry`
        /// inequality. A reference counts as equal only when it holds the same id, not when it
        /// points to objects with equal content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcRelConnectsWithEccentricity other)) return false;
            if (this.Name != other.Name) return false;
            if (this.Description != other.Description) return false;
            if (this.RelatingStructuralMember != other.RelatingStructuralMember) return false;
            if (this.RelatedStructuralConnection != other.RelatedStructuralConnection) return false;
            if (this.AppliedCondition != other.AppliedCondition) return false;
            if (this.AdditionalConditions != other.AdditionalConditions) return false;
            if (this.SupportedLength != other.SupportedLength) return false;
            if (this.ConditionCoordinateSystem != other.ConditionCoordinateSystem) return false;
            if (this.ConnectionConstraint != other.ConnectionConstraint) return false;
            return true;
        }

        /// <summary>
        /// Feeds the nine content attributes into CRC32 in a fixed order and returns `Inverse`.
        /// Changing the order or the set of attributes changes every stored hash, and keeping this
        /// set the same as the one in `SameContent` lets equal content share a hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingStructuralMember_5,
            Entry<IfcId> relatedStructuralConnection_6,
            Entry<IfcId> appliedCondition_7,
            Entry<IfcId> additionalConditions_8,
            Entry<double> supportedLength_9,
            Entry<IfcId> conditionCoordinateSystem_10,
            Entry<IfcId> connectionConstraint_11)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(relatingStructuralMember_5);
            hash.Add(relatedStructuralConnection_6);
            hash.Add(appliedCondition_7);
            hash.Add(additionalConditions_8);
            hash.Add(supportedLength_9);
            hash.Add(conditionCoordinateSystem_10);
            hash.Add(connectionConstraint_11);
            return hash.Inverse;
        }

        /// <summary>
        /// This type is never hooked onto another object, so it returns no host ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes by content rather than by id: each reference is followed through `AddDeepHash`
        /// into the referenced object, and `SupportedLength` is added as a value. The add-ons
        /// hooked onto this object are folded in last as one set hash, so their order doesn't
        /// change the result.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(this.Database, this.Name, addOns);
            hasher.AddDeepHash(this.Database, this.Description, addOns);
            hasher.AddDeepHash(this.Database, this.RelatingStructuralMember, addOns);
            hasher.AddDeepHash(this.Database, this.RelatedStructuralConnection, addOns);
            hasher.AddDeepHash(this.Database, this.AppliedCondition, addOns);
            hasher.AddDeepHash(this.Database, this.AdditionalConditions, addOns);
            hasher.Add(this.SupportedLength);
            hasher.AddDeepHash(this.Database, this.ConditionCoordinateSystem, addOns);
            hasher.AddDeepHash(this.Database, this.ConnectionConstraint, addOns);
            // Null when no dictionary is given or this id has no entry; `DeepHashExpressSet`
            // receives that null in place of a list.
            var theseAddOns = addOns is not null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnList)
                ? thisAddOnList
                : null;
            hasher.Add(this.Database.DeepHashExpressSet(theseAddOns, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Compares two objects that may live in different databases by content: each reference is
        /// compared deeply across the two databases and `SupportedLength` is compared directly. The
        /// first difference returns false. The add-ons hooked onto each object are then compared as
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcRelConnectsWithEccentricity other)) return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.RelatingStructuralMember, thisAddOns, other.Database, other.RelatingStructuralMember, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.RelatedStructuralConnection, thisAddOns, other.Database, other.RelatedStructuralConnection, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.AppliedCondition, thisAddOns, other.Database, other.AppliedCondition, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.AdditionalConditions, thisAddOns, other.Database, other.AdditionalConditions, itemAddOns)) return false;
            // A plain value with nothing to follow, so it is compared with `Entry` inequality, as
            // `SameContent` does.
            if (this.SupportedLength != other.SupportedLength) return false;
            if (!this.Database.DeepEquals(this.ConditionCoordinateSystem, thisAddOns, other.Database, other.ConditionCoordinateSystem, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ConnectionConstraint, thisAddOns, other.Database, other.ConnectionConstraint, itemAddOns)) return false;
            // Either side's add-on list is null when its dictionary is missing or has no entry for
            // that object's id.
            var theseAddOnList = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> theseAddOns)
                ? theseAddOns
                : null;
            var thoseAddOnList = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> thoseAddOns)
                ? thoseAddOns
                : null;
            return this.Database.DeepEqualsExpressSet(theseAddOnList, thisAddOns, other.Database, thoseAddOnList, itemAddOns, true);
        }

    }
}
