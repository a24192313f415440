/*
 * Holds one structural member connection relationship as a database record whose references to
 * other records are IfcIds, not object links. Records are created through Spawn, the string
 * parser, AddCopyTo or RespawnRelationship, and each of these goes through the public constructor,
 * which registers the new record in its database. The same attribute set is then walked in the
 * same order by the writer, the reference listing, the copier, the shallow and deep comparers and
 * the two hashes. When a field is added or reordered, every one of those walks must change
 * together, or hashes and comparisons will disagree.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Obtevia;

    // IfcRelConnectsStructuralMember = ENTITY
    //   SUBTYPE OF (IfcRelConnects);
    //     RelatingStructuralMember: IfcStructuralMember;
    //     RelatedStructuralConnection: ? IfcStructuralConnection;
    //     AppliedCondition: ? IfcBoundaryCondition;
    //     AdditionalConditions: ? IfcStructuralConnectionCondition;
    //     SupportedLength: ? IfcLengthMeasure;
    //     ConditionCoordinateSystem: ? IfcAxis2Placement3D;
    //   WHERE
    //     CorrectCondition: IfcCorrectStructuralLoadConfiguration (AdditionalConditions, AppliedCondition);
    // END_ENTITY
    public class IfcRelConnectsStructuralMember
     : IfcRelConnects
    {
        /// <summary>
        /// Each Entry pairs a Data state with a value, and the value only counts when Data is
        /// DataEntry.Value. The IfcId fields name other records in the same Database, so they must
        /// be remapped when the record moves to another database.
        /// </summary>
        public readonly Entry<IfcId> RelatingStructuralMember;
        public readonly Entry<IfcId> RelatedStructuralConnection;
        public readonly Entry<IfcId> AppliedCondition;
        public readonly Entry<IfcId> AdditionalConditions;
        /// <summary>
        /// The only attribute held as a plain number instead of a reference, which is why it is
        /// left out of ReferencedIfcIds, copied without mapping in AddCopyTo, and compared with !=
        /// instead of a deep comparison.
        /// </summary>
        public readonly Entry<double> SupportedLength;
        public readonly Entry<IfcId> ConditionCoordinateSystem;

        /// <summary>
        /// SameContent and DeepEquals check this value on the other object, so a subclass that
        /// returns a different id never compares equal to this class.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsStructuralMember; }

        /// <summary>
        /// Computes the content hash in the constructor chain before the object exists, which is
        /// why ComputeContentHash is static and takes the raw arguments instead of the fields.
        /// </summary>
        public IfcRelConnectsStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10, ComputeContentHash(name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10))
        {
            // Runs only in this public constructor, after every field is set, so records built
            // here are already in the database when the caller gets them.
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields but does not call AddToDatabase, so a caller that chains here with its
        /// own precomputed hash has to register the record itself.
        /// </summary>
        protected IfcRelConnectsStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            // IfcRoot.Name : OPTIONAL IfcLabel (type IfcId)

            // IfcRoot.Description : OPTIONAL IfcText (type IfcId)

            // IfcRelConnectsStructuralMember.RelatingStructuralMember : IfcStructuralMember (type IfcId)
            RelatingStructuralMember = relatingStructuralMember_5;

            // IfcRelConnectsStructuralMember.RelatedStructuralConnection : OPTIONAL IfcStructuralConnection (type IfcId)
            RelatedStructuralConnection = relatedStructuralConnection_6;

            // IfcRelConnectsStructuralMember.AppliedCondition : OPTIONAL IfcBoundaryCondition (type IfcId)
            AppliedCondition = appliedCondition_7;

            // IfcRelConnectsStructuralMember.AdditionalConditions : OPTIONAL IfcStructuralConnectionCondition (type IfcId)
            AdditionalConditions = additionalConditions_8;

            // IfcRelConnectsStructuralMember.SupportedLength : OPTIONAL IfcLengthMeasure (type double)
            SupportedLength = supportedLength_9;

            // IfcRelConnectsStructuralMember.ConditionCoordinateSystem : OPTIONAL IfcAxis2Placement3D (type IfcId)
            ConditionCoordinateSystem = conditionCoordinateSystem_10;
        }

        /// <summary>
        /// Fails on a GlobalId the database already holds, then takes the next free id. For
        /// example, when MaxIfcId() is 120 the new record gets id 121.
        /// </summary>
        public static IfcRelConnectsStructuralMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
        {
            // Only the GlobalId is checked for duplicates here; the IfcId comes from MaxIfcId, so
            // it is not looked up.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new System.Exception("IfcRelConnectsStructuralMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            var result = new IfcRelConnectsStructuralMember(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10);
            return result;
        }

        /// <summary>
        /// data is one relationship's attribute list as strings, with index 0 being the GlobalId,
        /// which arrives already parsed as globalId_1 and is skipped. Attributes missing from the
        /// end of the list are read as "$". For example, with five entries, indexes 5 to 9 are all
        /// taken as "$".
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryRelConnectsStructuralMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Cleared by any attribute that fails to parse, but parsing goes on so that every bad
            // attribute is reported, not just the first.
            var ok = true;

            // IfcRoot.template.Skip

            // IfcRoot.OwnerHistory : OPTIONAL IfcOwnerHistory (type IfcId)
            string str_2 = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(str_2, out ownerHistory_2))
            {
                ok = false;
                // The error is reported through Messages.Handle and not thrown, so one bad
                // attribute does not stop the whole import.
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_2);
                // A failed reference falls back to a Null entry with IfcId.Null, so the record can
                // still be built and every later loop that checks Data skips it.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRoot.Name : OPTIONAL IfcLabel (type IfcId)
            string str_3 = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(str_3, out name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRoot.Description : OPTIONAL IfcText (type IfcId)
            string str_4 = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(str_4, out description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRelConnectsStructuralMember.RelatingStructuralMember : IfcStructuralMember (type IfcId)
            string str_5 = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> relatingStructuralMember_5;
            if (!ImportIO.TryFromIfcString(str_5, out relatingStructuralMember_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_5);
                // The relating member is required, yet a parse failure still leaves it Null here,
                // and RespawnRelationship later removes a record whose relating member is not set.
                relatingStructuralMember_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRelConnectsStructuralMember.RelatedStructuralConnection : OPTIONAL IfcStructuralConnection (type IfcId)
            string str_6 = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> relatedStructuralConnection_6;
            if (!ImportIO.TryFromIfcString(str_6, out relatedStructuralConnection_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_6);
                relatedStructuralConnection_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRelConnectsStructuralMember.AppliedCondition : OPTIONAL IfcBoundaryCondition (type IfcId)
            string str_7 = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> appliedCondition_7;
            if (!ImportIO.TryFromIfcString(str_7, out appliedCondition_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_7);
                appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRelConnectsStructuralMember.AdditionalConditions : OPTIONAL IfcStructuralConnectionCondition (type IfcId)
            string str_8 = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> additionalConditions_8;
            if (!ImportIO.TryFromIfcString(str_8, out additionalConditions_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_8);
                additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // IfcRelConnectsStructuralMember.SupportedLength : OPTIONAL IfcLengthMeasure (type double)
            string str_9 = 8 < data.Count ? data[8] : "$";
            Entry<double> supportedLength_9;
            if (!ImportIO.TryFromIfcString(str_9, out supportedLength_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<double> from " + str_9);
                // The numeric fallback is a Null entry holding 0; because Data is Null, the 0 is
                // not meant to be read as a length.
                supportedLength_9 = new Entry<double>(DataEntry.Null, 0d);
            }

            // IfcRelConnectsStructuralMember.ConditionCoordinateSystem : OPTIONAL IfcAxis2Placement3D (type IfcId)
            string str_10 = 9 < data.Count ? data[9] : "$";
            Entry<IfcId> conditionCoordinateSystem_10;
            if (!ImportIO.TryFromIfcString(str_10, out conditionCoordinateSystem_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsStructuralMember " + ImportIO.ToIfcString(id) + " : " + "Cannot parse Entry<IfcId> from " + str_10);
                conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Built with the public constructor, so the record joins the database even when ok is
            // false; callers must check the flag and not rely on the record being absent.
            return new ValueTuple<bool, IfcBase>(ok,
                new IfcRelConnectsStructuralMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10));
        }

        /// <summary>
        /// Writes one entity line in attribute order, the same order the parser reads, with
        /// GlobalId at index 0 and ConditionCoordinateSystem last. Name and Description are passed
        /// to SelectToIfcString together with the Database, while every other reference is written
        /// through ToIfcString alone.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(this.IfcId) + "= IFCRELCONNECTSSTRUCTURALMEMBER(" +
                    // IfcRoot.GlobalId : IfcGloballyUniqueId (unmapped type QGuid)
                    global::ImportIO.ToIfcString(GlobalId) + "," +
                    // IfcRoot.OwnerHistory : OPTIONAL IfcOwnerHistory (type IfcId)
                    ImportIO.ToIfcString(OwnerHistory) + "," +
                    // IfcRoot.Name : OPTIONAL IfcLabel (type IfcId)
                    ImportIO.SelectToIfcString(Name, Database) + "," +
                    // IfcRoot.Description : OPTIONAL IfcText (type IfcId)
                    ImportIO.SelectToIfcString(Description, Database) + "," +
                    // IfcRelConnectsStructuralMember.RelatingStructuralMember : IfcStructuralMember (type IfcId)
                    ImportIO.ToIfcString(RelatingStructuralMember) + "," +
                    // IfcRelConnectsStructuralMember.RelatedStructuralConnection : OPTIONAL IfcStructuralConnection (type IfcId)
                    ImportIO.ToIfcString(RelatedStructuralConnection) + "," +
                    // IfcRelConnectsStructuralMember.AppliedCondition : OPTIONAL IfcBoundaryCondition (type IfcId)
                    ImportIO.ToIfcString(AppliedCondition) + "," +
                    // IfcRelConnectsStructuralMember.AdditionalConditions : OPTIONAL IfcStructuralConnectionCondition (type IfcId)
                    ImportIO.ToIfcString(AdditionalConditions) + "," +
                    // IfcRelConnectsStructuralMember.SupportedLength : OPTIONAL IfcLengthMeasure (type double)
                    ImportIO.ToIfcString(SupportedLength) + "," +
                    // IfcRelConnectsStructuralMember.ConditionCoordinateSystem : OPTIONAL IfcAxis2Placement3D (type IfcId)
                    ImportIO.ToIfcString(ConditionCoordinateSystem) +
                ");";
        }

        /// <summary>
        /// Returns the stored id without checking Data, so for a Null entry the caller gets
        /// whatever value the entry holds.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingStructuralMember.Value;
        }

        /// <summary>
        /// Yields at most one id: the connection, and only when it is set and not IfcId.Null. An
        /// unset connection gives an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedStructuralConnection.Data == DataEntry.Value)
            {
                IfcId o = RelatedStructuralConnection.Value;
                if (!o.IsNull)
                   yield return RelatedStructuralConnection.Value;
            }
        }

        /// <summary>
        /// Lists the ids from the base class first, then this class's five IfcId attributes, in
        /// field order, skipping any that are unset or IfcId.Null. Name and Description are not
        /// added here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (RelatingStructuralMember.Data == DataEntry.Value)
            {
                IfcId o = RelatingStructuralMember.Value;
                if (!o.IsNull)
                   yield return RelatingStructuralMember.Value;
            }
            if (RelatedStructuralConnection.Data == DataEntry.Value)
            {
                IfcId o = RelatedStructuralConnection.Value;
                if (!o.IsNull)
                   yield return RelatedStructuralConnection.Value;
            }
            if (AppliedCondition.Data == DataEntry.Value)
            {
                IfcId o = AppliedCondition.Value;
                if (!o.IsNull)
                   yield return AppliedCondition.Value;
            }
            if (AdditionalConditions.Data == DataEntry.Value)
            {
                IfcId o = AdditionalConditions.Value;
                if (!o.IsNull)
                   yield return AdditionalConditions.Value;
            }
            if (ConditionCoordinateSystem.Data == DataEntry.Value)
            {
                IfcId o = ConditionCoordinateSystem.Value;
                if (!o.IsNull)
                   yield return ConditionCoordinateSystem.Value;
            }
        }

        /// <summary>
        /// Creates the twin of this record in other. Every IfcId, including its own, goes through
        /// IfcIdCopy with map. GlobalId and SupportedLength are kept as they are. For example, when
        /// map sends 40 to 7, a relating member of 40 becomes 7 in the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            // IfcRoot.GlobalId : IfcGloballyUniqueId (unmapped type QGuid)
            QGuid globalId_1 = GlobalId;
            // IfcRoot.OwnerHistory : OPTIONAL IfcOwnerHistory (type IfcId)
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            // IfcRoot.Name : OPTIONAL IfcLabel (type IfcId)
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            // IfcRoot.Description : OPTIONAL IfcText (type IfcId)
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            // IfcRelConnectsStructuralMember.RelatingStructuralMember : IfcStructuralMember (type IfcId)
            Entry<IfcId> relatingStructuralMember_5 = RelatingStructuralMember.IfcIdCopy(map);
            // IfcRelConnectsStructuralMember.RelatedStructuralConnection : OPTIONAL IfcStructuralConnection (type IfcId)
            Entry<IfcId> relatedStructuralConnection_6 = RelatedStructuralConnection.IfcIdCopy(map);
            // IfcRelConnectsStructuralMember.AppliedCondition : OPTIONAL IfcBoundaryCondition (type IfcId)
            Entry<IfcId> appliedCondition_7 = AppliedCondition.IfcIdCopy(map);
            // IfcRelConnectsStructuralMember.AdditionalConditions : OPTIONAL IfcStructuralConnectionCondition (type IfcId)
            Entry<IfcId> additionalConditions_8 = AdditionalConditions.IfcIdCopy(map);
            // IfcRelConnectsStructuralMember.SupportedLength : OPTIONAL IfcLengthMeasure (type double)
            Entry<double> supportedLength_9 = SupportedLength;
            // IfcRelConnectsStructuralMember.ConditionCoordinateSystem : OPTIONAL IfcAxis2Placement3D (type IfcId)
            Entry<IfcId> conditionCoordinateSystem_10 = ConditionCoordinateSystem.IfcIdCopy(map);
            // The public constructor adds the copy to other, so result needs no further handling.
            var result = new IfcRelConnectsStructuralMember(other, id, globalId_1, ownerHistory_2, name_3, description_4, relatingStructuralMember_5, relatedStructuralConnection_6, appliedCondition_7, additionalConditions_8, supportedLength_9, conditionCoordinateSystem_10);
        }

        /// <summary>
        /// Returns IfcId.Null when the record is removed, null when nothing changed, and the new id
        /// when a replacement was made. Both the member and the connection must be set, not
        /// IfcId.Null and not in deprecations, or the record is removed. Deprecated optional
        /// conditions and the coordinate system are cleared instead.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            // Set by any cleared optional reference. The record is rebuilt only when it is true,
            // because fields are readonly and cannot be changed in place.
            bool updated = false;
            // IfcRelConnectsStructuralMember.RelatingStructuralMember : IfcStructuralMember (type IfcId)
            if (RelatingStructuralMember.Data != DataEntry.Value || RelatingStructuralMember.Value.IsNull || deprecations.Contains(RelatingStructuralMember.Value))
            {
                // Missing or deprecated structural member, delete.
                Database.RemoveObject(this.IfcId);
                // Stops at the first failed required reference, so the later checks never run on a
                // removed record.
                return IfcId.Null;
            }

            // IfcRelConnectsStructuralMember.RelatedStructuralConnection : OPTIONAL IfcStructuralConnection (type IfcId)
            if (RelatedStructuralConnection.Data != DataEntry.Value || RelatedStructuralConnection.Value.IsNull || deprecations.Contains(RelatedStructuralConnection.Value))
            {
                // Missing or deprecated structural connection, delete.
                Database.RemoveObject(this.IfcId);
                // RelatedStructuralConnection is checked exactly like the relating member, so a
                // record with no connection is removed here, even though the attribute is declared
                // OPTIONAL.
                return IfcId.Null;
            }

            // IfcRelConnectsStructuralMember.AppliedCondition : OPTIONAL IfcBoundaryCondition (type IfcId)
            Entry<IfcId> appliedCondition_7 = AppliedCondition;
            // Optional references that point at a deprecated item are cleared to DataEntry.Null
            // instead of dropping the relationship.
            if (AppliedCondition.Data == DataEntry.Value && deprecations.Contains(AppliedCondition.Value))
            {
                // Only a set entry whose id is deprecated is cleared; an entry that is already
                // Null is left alone and does not mark the record as updated.
                appliedCondition_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                updated = true;
            }

            // IfcRelConnectsStructuralMember.AdditionalConditions : OPTIONAL IfcStructuralConnectionCondition (type IfcId)
            Entry<IfcId> additionalConditions_8 = AdditionalConditions;
            if (AdditionalConditions.Data == DataEntry.Value && deprecations.Contains(AdditionalConditions.Value))
            {
                additionalConditions_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                updated = true;
            }

            // IfcRelConnectsStructuralMember.ConditionCoordinateSystem : OPTIONAL IfcAxis2Placement3D (type IfcId)
            Entry<IfcId> conditionCoordinateSystem_10 = ConditionCoordinateSystem;
            if (ConditionCoordinateSystem.Data == DataEntry.Value && deprecations.Contains(ConditionCoordinateSystem.Value))
            {
                conditionCoordinateSystem_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                updated = true;
            }

            // With no deprecated optional reference the record stays as it is, and null tells the
            // caller that no new id exists.
            if (!updated)
                return null;
            // The old record is removed before its replacement, which reuses the same GlobalId, is
            // created.
            this.Database.RemoveObject(this.IfcId);
            // The replacement gets a fresh id, so anything that still holds the old IfcId has to
            // be pointed at the returned id. For example, with AppliedCondition 50 deprecated and
            // MaxIfcId() at 200, the new record is 201 with AppliedCondition Null.
            IfcId id = new IfcId(Database.MaxIfcId() + 1);
            // Everything not cleared above is carried over unchanged, including SupportedLength
            // and OwnerHistory; the new record registers itself through the public constructor.
            var result = new IfcRelConnectsStructuralMember(Database, id, GlobalId, OwnerHistory, Name, Description, RelatingStructuralMember, RelatedStructuralConnection, appliedCondition_7, additionalConditions_8, SupportedLength, conditionCoordinateSystem_10);
            return id;
        }

        /// <summary>
        /// Compare two objects without considering owner history and IfcIds.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            // Here GlobalId and OwnerHistory must both match exactly before the attribute
            // comparison in SameContent runs.
            if (item is IfcRelConnectsStructuralMember item2 && GlobalId == item2.GlobalId && OwnerHistory == item2.OwnerHistory)
                return SameContent(item2);
            else
                return false;
        }

        /// <summary>
        /// Compare two objects without considering owner history, IfcIds and GlobalIds.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            // Compares entries with ==, so references match only when they hold the same IfcIds,
            // not when they point at equal content. This suits records in one database; use
            // DeepEquals across databases.
            if (item is IfcRelConnectsStructuralMember item2
             && IfcClassId.IfcRelConnectsStructuralMember == item2.ClassId()
             && Name == item2.Name
             && Description == item2.Description
             && RelatingStructuralMember == item2.RelatingStructuralMember
             && RelatedStructuralConnection == item2.RelatedStructuralConnection
             && AppliedCondition == item2.AppliedCondition
             && AdditionalConditions == item2.AdditionalConditions
             && SupportedLength == item2.SupportedLength
             && ConditionCoordinateSystem == item2.ConditionCoordinateSystem
                )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Covers the same eight attributes as SameContent, in field order, and leaves out GlobalId
        /// and OwnerHistory, so records that SameContent calls equal get the same hash. The result
        /// is handed to the base constructor.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingStructuralMember_5, Entry<IfcId> relatedStructuralConnection_6, Entry<IfcId> appliedCondition_7, Entry<IfcId> additionalConditions_8, Entry<double> supportedLength_9, Entry<IfcId> conditionCoordinateSystem_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingStructuralMember_5);
            crc.Add(relatedStructuralConnection_6);
            crc.Add(appliedCondition_7);
            crc.Add(additionalConditions_8);
            crc.Add(supportedLength_9);
            crc.Add(conditionCoordinateSystem_10);
            // Returns Inverse rather than the raw state; every hash in this class ends this way,
            // so values stay comparable with one another.
            return crc.Inverse;
        }

        // Custom functions that are ignored by scripts

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing, so this relationship never registers itself as an add-on of another
            // record.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference through the Database and hashes
        /// what it points at, so equal structures under different IfcIds hash the same. The add-ons
        /// listed for this record's IfcId are then hashed as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, RelatingStructuralMember, addOns);
            crc.AddDeepHash(Database, RelatedStructuralConnection, addOns);
            crc.AddDeepHash(Database, AppliedCondition, addOns);
            crc.AddDeepHash(Database, AdditionalConditions, addOns);
            // Hashed directly, since the length is a number with nothing to follow.
            crc.Add(SupportedLength);
            crc.AddDeepHash(Database, ConditionCoordinateSystem, addOns);

            // A record with no entry in addOns, or a null addOns map, hashes its add-ons as a null
            // list.
            var myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Walks the attributes in the same order as DeepHash and returns false at the first
        /// difference. Each side is resolved in its own Database, so records from two databases can
        /// be compared, and each side's add-ons are looked up under its own IfcId.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelConnectsStructuralMember item2))
                return false;
            // Rules out subclasses whose ClassId differs, matching the check in SameContent.
            if (IfcClassId.IfcRelConnectsStructuralMember != item2.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, item2.Database, item2.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatingStructuralMember, thisAddOns, item2.Database, item2.RelatingStructuralMember, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatedStructuralConnection, thisAddOns, item2.Database, item2.RelatedStructuralConnection, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.AppliedCondition, thisAddOns, item2.Database, item2.AppliedCondition, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.AdditionalConditions, thisAddOns, item2.Database, item2.AdditionalConditions, itemAddOns))
                return false;
            // The length must be exactly equal, both in its Data state and in its number.
            if (SupportedLength != item2.SupportedLength)
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ConditionCoordinateSystem, thisAddOns, item2.Database, item2.ConditionCoordinateSystem, itemAddOns))
                return false;
            var thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOns_2) ? thisAddOns_2 : null;
            var itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out var itemAddOns_2) ? itemAddOns_2 : null;
            // Add-ons are compared last, as sets, so their order in the lists does not matter to
            // the result.
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, item2.Database, itemAddOns_, itemAddOns, true))
                return false;
            return true;
        }
    }
}
