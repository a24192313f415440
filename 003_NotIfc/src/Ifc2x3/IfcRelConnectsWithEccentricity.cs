/*
 * Models one IFC 2x3 structural relationship that adds a connection-constraint reference to the
 * attributes held by IfcRelConnectsStructuralMember, and moves it between text, databases and
 * comparisons. Objects enter a database through the public constructor, which computes a content
 * hash and then registers the object; Spawn, the text parser, AddCopyTo and RespawnRelationship
 * all go through it. The parser reads attributes by position from a list of strings and ToString
 * writes them back in the same order, so the two must change together. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals each cover the same nine content attributes and
 * leave out the global id and owner history, which SameData adds back.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
    {
        /// <summary>
        /// The only attribute stored by this class; the rest live in the base. It is parsed from
        /// data[10] and written last by ToString. ReferencedIfcIds reports it when set. When its
        /// target is deprecated, RespawnRelationship clears it instead of removing the object.
        /// </summary>
        public readonly Entry<IfcId> ConnectionConstraint;

        /// <summary>
        /// Returns the fixed class tag for this entity kind, whatever the field values are.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsWithEccentricity;

        /// <summary>
        /// Public entry point for building an instance. It hashes the nine content attributes with
        /// ComputeContentHash before chaining to the private constructor, so the hash given to the
        /// base comes from exactly the values being stored. The global id and owner history are not
        /// part of that hash.
        /// </summary>
        public IfcRelConnectsWithEccentricity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11, ComputeContentHash(name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11))
        {
            // Registration runs only after the chained constructor has assigned every field,
            // ConnectionConstraint included, so the database receives a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. It only lets the public constructor pass the precomputed
        /// hash down to the base constructor.
        /// </summary>
        private IfcRelConnectsWithEccentricity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, contentHash)
        {
            this.ConnectionConstraint = connectionConstraint_11;
        }

        /// <summary>
        /// Creates a new object under the next free id. For example, if MaxIfcId() returns 41, the
        /// new object gets id 42. A global id that the database already knows is refused with an
        /// exception rather than creating a second object under the same guid.
        /// </summary>
        public static IfcRelConnectsWithEccentricity Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcRelConnectsWithEccentricity.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                return new IfcRelConnectsWithEccentricity(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11);
            }
        }

        /// <summary>
        /// Builds an instance from attributes that are already split into strings. Index 0 is not
        /// read because the global id arrives as a separate argument; indexes 1 to 10 map in order
        /// onto the remaining attributes. Any missing index is read as the STEP unset marker "$",
        /// so a list of only 5 items treats indexes 5 through 10 as "$".
        /// </summary>
        public static (bool, IfcBase) TryRelConnectsWithEccentricityFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Stays true only if all ten attributes parse. A single failure turns it false but
            // does not stop parsing of the remaining fields.
            bool result = true;

            string str = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // On a parse error the message is logged and an unset entry is substituted so
                // construction can still go ahead; the same pattern repeats for each attribute
                // below.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingStructuralMember_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatedStructuralConnection_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> appliedCondition_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> additionalConditions_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<double> supportedLength_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
                // The numeric attribute falls back to an unset entry holding 0, in the same way
                // that reference attributes fall back to IfcId.Null.
                supportedLength_9 = new Entry<double>(DataEntry.Null, 0d);
            }

            str = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> conditionCoordinateSystem_10))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> connectionConstraint_11))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithEccentricity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                connectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built and registered through the public constructor even when result
            // is false, so callers must check the flag rather than expect a missing object.
            return (result, new IfcRelConnectsWithEccentricity(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, connectionConstraint_11));
        }

        /// <summary>
        /// Writes the global id, then the ten attributes in the order the parser reads them,
        /// separated by commas and closed with ");". Name and Description go through
        /// SelectToIfcString with the database, while the other fields use ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCRELCONNECTSWITHECCENTRICITY(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingStructuralMember.ToIfcString() + "," + RelatedStructuralConnection.ToIfcString() + "," + AppliedCondition.ToIfcString() + "," + AdditionalConditions.ToIfcString() + "," + SupportedLength.ToIfcString() + "," + ConditionCoordinateSystem.ToIfcString() + "," + ConnectionConstraint.ToIfcString() + ");";

        public override IfcId GetRelatingObjectId() => this.RelatingStructuralMember.Value;
        /// <summary>
        /// Yields at most one id: the related structural connection, and only when its entry is set
        /// and its id is not null. An unset connection gives an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (this.RelatedStructuralConnection.Data == DataEntry.Value)
            {
                IfcId id = this.RelatedStructuralConnection.Value;
                if (!id.IsNull)
                {
                    yield return this.RelatedStructuralConnection.Value;
                }
            }
        }

        /// <summary>
        /// Lists the base class references first, then appends ConnectionConstraint under the same
        /// rule: it must be set and non-null. This class's own reference therefore comes last.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) {
                yield return id;
            }
            if (this.ConnectionConstraint.Data == DataEntry.Value)
            {
                IfcId id = this.ConnectionConstraint.Value;
                if (!id.IsNull) {
                    yield return this.ConnectionConstraint.Value;
                }
            }
        }
        /// <summary>
        /// Recreates this object in another database, translating its own id and every reference
        /// through map with IfcIdCopy. SupportedLength is a number rather than a reference, so it
        /// passes unchanged, and the global id is kept. The public constructor is used, so the copy
        /// goes through the same registration step as new objects.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> relatingStructuralMember_5 = RelatingStructuralMember.IfcIdCopy(map);
            Entry<IfcId> relatedStructuralConnection_6 = RelatedStructuralConnection.IfcIdCopy(map);
            Entry<IfcId> appliedCondition_7 = AppliedCondition.IfcIdCopy(map);
            Entry<IfcId> additionalConditions_8 = AdditionalConditions.IfcIdCopy(map);
            Entry<IfcId> conditionCoordinateSystem_10 = ConditionCoordinateSystem.IfcIdCopy(map);
            Entry<IfcId> connectionConstraint_11 = ConnectionConstraint.IfcIdCopy(map);
            new IfcRelConnectsWithEccentricity(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10, connectionConstraint_11);
        }

        /// <summary>
        /// Has three outcomes. It returns IfcId.Null when a mandatory reference is unusable and the
        /// object was removed, null when no optional reference was deprecated, or the id of a
        /// replacement carrying cleared optional references. For example, if both mandatory
        /// references are valid and AppliedCondition points at an id in deprecations, this object
        /// is removed and a copy with an unset AppliedCondition is created.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            // Becomes true when at least one optional reference has been cleared. If it stays
            // false, the object is left as it is.
            bool changed = false;

            // Check mandatory properties

            if (this.RelatingStructuralMember.Data != DataEntry.Value || this.RelatingStructuralMember.Value.IsNull || deprecations.Contains(this.RelatingStructuralMember.Value)) {
                // An unset, null or deprecated relating member removes this object here, inside
                // the method, and the result is IfcId.Null rather than null.
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (this.RelatedStructuralConnection.Data != DataEntry.Value || this.RelatedStructuralConnection.Value.IsNull || deprecations.Contains(this.RelatedStructuralConnection.Value)) {
                // The related connection gets the same treatment as the relating member, because
                // both ends are mandatory.
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // Remove optional properties

            Entry<IfcId> appliedCondition_7 = this.AppliedCondition;
            // A retired optional reference is replaced by an unset entry. The other optional fields
            // keep their current entries.
            if (this.AppliedCondition.Data == DataEntry.Value && deprecations.Contains(this.AppliedCondition.Value))
            {
                changed = true;
                appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<IfcId> additionalConditions_8 = this.AdditionalConditions;
            if (this.AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(this.AdditionalConditions.Value))
            {
                changed = true;
                additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<IfcId> conditionCoordinateSystem_10 = this.ConditionCoordinateSystem;
            if (this.ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(this.ConditionCoordinateSystem.Value))
            {
                changed = true;
                conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            Entry<IfcId> connectionConstraint_11 = this.ConnectionConstraint;
            // Clearing ConnectionConstraint also removes it from what ReferencedIfcIds reports for
            // the replacement.
            if (this.ConnectionConstraint.Data == DataEntry.Value && deprecations.Contains(this.ConnectionConstraint.Value))
            {
                changed = true;
                connectionConstraint_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Nothing to respawn: null tells the caller that the original object stays in place.
            if (!changed) {
                return null;
            }
            // The old object is removed first, and the new id is then computed from MaxIfcId().
            // The replacement keeps the global id, owner history, name, description, both
            // mandatory references and SupportedLength unchanged.
            Database.RemoveObject(IfcId);
            return new IfcRelConnectsWithEccentricity(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingStructuralMember, RelatedStructuralConnection, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10, connectionConstraint_11).IfcId;
        }

        /// <summary>
        /// Full equality requires the global id and owner history to match, on top of everything
        /// SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcRelConnectsWithEccentricity i && this.GlobalId == i.GlobalId && this.OwnerHistory == i.OwnerHistory && SameContent(i);

        /// <summary>
        /// Compares the nine content attributes by entry equality. These are the same attributes,
        /// in the same order, that ComputeContentHash feeds to the CRC, so adding an attribute
        /// means updating both methods.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRelConnectsWithEccentricity i && this.Name == i.Name && this.Description == i.Description && this.RelatingStructuralMember == i.RelatingStructuralMember && this.RelatedStructuralConnection == i.RelatedStructuralConnection && this.AppliedCondition == i.AppliedCondition && this.AdditionalConditions == i.AdditionalConditions && this.SupportedLength == i.SupportedLength && this.ConditionCoordinateSystem == i.ConditionCoordinateSystem && this.ConnectionConstraint == i.ConnectionConstraint;

        /// <summary>
        /// Feeds the nine content attributes into a CRC-32 in a fixed order, so reordering the
        /// calls changes every computed hash. The global id and owner history are not inputs, so
        /// two objects that differ only in those fields get the same value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, Entry<IfcId> connectionConstraint_11)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingStructuralMember_5);
            crc.Add(relatedStructuralConnection_6);
            crc.Add(appliedCondition_7);
            crc.Add(additionalConditions_8);
            crc.Add(supportedLength_9);
            crc.Add(conditionCoordinateSystem_10);
            crc.Add(connectionConstraint_11);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this object names no targets as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        { 
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes by content across references. Each reference is folded in through AddDeepHash
        /// with the database and the add-on map, while SupportedLength, a plain number, is added
        /// directly. The global id and owner history are excluded, as in DeepEquals, so equivalent
        /// objects in different databases can hash the same.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, this.Name, addOns);
            crc.AddDeepHash(Database, this.Description, addOns);
            crc.AddDeepHash(Database, this.RelatingStructuralMember, addOns);
            crc.AddDeepHash(Database, this.RelatedStructuralConnection, addOns);
            crc.AddDeepHash(Database, this.AppliedCondition, addOns);
            crc.AddDeepHash(Database, this.AdditionalConditions, addOns);
            crc.Add(this.SupportedLength);
            crc.AddDeepHash(Database, this.ConditionCoordinateSystem, addOns);
            crc.AddDeepHash(Database, this.ConnectionConstraint, addOns);

            // Picks the add-on list registered for this object's id. A null map or a missing key
            // both give null, and that null is what gets hashed as the add-on set.
            var ownAddOns = addOns is null || !addOns.TryGetValue(this.IfcId, out var addOnList) ? null : addOnList;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));

            return crc.Inverse; 
        }

        /// <summary>
        /// Checks the same nine attributes as DeepHash, in the same order, resolving each reference
        /// in its own object's database, and stops at the first mismatch. The add-on lists, found
        /// by each object's own id, are then compared through DeepEqualsExpressSet.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item, or one of another class, is never equal, even if its attributes would
            // match.
            if (item is null) return false;
            if (!(item is IfcRelConnectsWithEccentricity)) return false;
            var other = item as IfcRelConnectsWithEccentricity;

            if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.RelatingStructuralMember, thisAddOns, other.Database, other.RelatingStructuralMember, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.RelatedStructuralConnection, thisAddOns, other.Database, other.RelatedStructuralConnection, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.AppliedCondition, thisAddOns, other.Database, other.AppliedCondition, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.AdditionalConditions, thisAddOns, other.Database, other.AdditionalConditions, itemAddOns)) return false;
            // SupportedLength holds no reference, so its entries are compared directly rather than
            // through the databases.
            if (this.SupportedLength != other.SupportedLength) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.ConditionCoordinateSystem, thisAddOns, other.Database, other.ConditionCoordinateSystem, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.ConnectionConstraint, thisAddOns, other.Database, other.ConnectionConstraint, itemAddOns)) return false;

            // A missing map or a missing key gives null on either side, the same lookup DeepHash
            // uses.
            var thisAddOnList = thisAddOns is null || !thisAddOns.TryGetValue(this.IfcId, out var thisValue) ? null : thisValue;
            var itemAddOnList = itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out var itemValue) ? null : itemValue;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
