/*
 * Holds one document-information record as seventeen attribute entries and moves it between IFC
 * text lines, a database of numbered entities and other databases. Every construction path
 * computes a content hash from all seventeen attributes: the public constructor hashes and then
 * registers the new entity, while Spawn hashes once, probes the database with an unregistered
 * copy, and creates and registers a new entity only when no match exists. The text parser reads
 * the attributes by position and ToString writes them in the same order, so the two must change
 * together. The shallow comparison and hash use the stored values. The deep versions follow
 * referenced ids through the database and also include the add-on lists kept under this entity's
 * id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    // IfcDocumentInformation
    /// <summary>
    /// <para>
    /// This entity holds the defining data for an individual document. A document may be a hardcopy paper drawing, one or more electronic documents,a specification, a memo, or even a digital library link.
    /// </para>
    /// <para>In IFC, the IfcDocumentInformation is used to provide document management information. For exchange of the actual documents or at least references based on IFC documentation a number of conventions are used. These conventions are not part of the current IFC specification and are therefore covered by a separate implementer agreement under the name of :"IFC Documentation described in Annex E".</para>
    /// </summary>
    public sealed class IfcDocumentInformation : IfcExternalInformation, IIfcDocumentSelect, System.IEquatable<IIfcBase>
    {
        /// <summary>
        /// Each attribute is an Entry whose Data tells whether a value is present; Value is only
        /// consulted when Data is DataEntry.Value, as ReferencedIfcIds, the hashes and the
        /// comparisons all check. The IfcId-typed entries hold references to other entities in the
        /// same database, not inline values.
        /// </summary>
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Location;
        public readonly Entry<IfcId> Purpose;
        public readonly Entry<IfcId> IntendedUse;
        public readonly Entry<IfcId> Scope;
        public readonly Entry<IfcId> Revision;
        public readonly Entry<IfcId> DocumentOwner;
        /// <summary>
        /// Editors is the only collection-valued attribute. It is hashed and compared as a set
        /// through the ExpressSet helpers rather than with !=, and its null elements are skipped
        /// when references are listed.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Editors;
        public readonly Entry<IfcId> CreationTime;
        public readonly Entry<IfcId> LastRevisionTime;
        public readonly Entry<IfcId> ElectronicFormat;
        public readonly Entry<IfcId> ValidFrom;
        public readonly Entry<IfcId> ValidUntil;
        /// <summary>
        /// Confidentiality and Status are enum values rather than references. They are never
        /// remapped on copy or listed by ReferencedIfcIds, and the hashes and comparisons use them
        /// directly.
        /// </summary>
        public readonly Entry<IfcDocumentConfidentialityEnum> Confidentiality;
        public readonly Entry<IfcDocumentStatusEnum> Status;

        /// <summary>
        /// Supplies the class tag that the inverse-reference lookups in other entities pass to
        /// GetAllEntitiesOfType to find instances of this type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcDocumentInformation; }

        /// <summary>
        /// Public entry point for building a registered entity with a caller-chosen id. It chains
        /// to the private constructor with a freshly computed content hash, so the stored hash
        /// always matches the attribute values passed here.
        /// </summary>
        public IfcDocumentInformation(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17)
            : this (database, id, identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, ComputeContentHash(identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17))
        {            
            // Registration happens only here, after all fields are assigned. The private
            // constructor alone leaves the object outside the database, which is what Spawn needs
            // for its probe.
            AddToDatabase();
        } 

        /// <summary>
        /// Assigns the fields without registering. It takes a precomputed hash so Spawn can reuse
        /// one hash for both its probe object and the real entity.
        /// </summary>
        private IfcDocumentInformation(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17, uint contentHash)
            : base(database, id, contentHash)
        {
            Identification = identification_1;
            Name = name_2;
            Description = description_3;
            Location = location_4;
            Purpose = purpose_5;
            IntendedUse = intendedUse_6;
            Scope = scope_7;
            Revision = revision_8;
            DocumentOwner = documentOwner_9;
            Editors = editors_10;
            CreationTime = creationTime_11;
            LastRevisionTime = lastRevisionTime_12;
            ElectronicFormat = electronicFormat_13;
            ValidFrom = validFrom_14;
            ValidUntil = validUntil_15;
            Confidentiality = confidentiality_16;
            Status = status_17;
        }

        /// <summary>
        /// Returns an existing instance or spawns a new one if suitable instance does not exist.
        /// </summary>
        public static IfcDocumentInformation Spawn(IfcDatabase db, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17)
        {
            // The hash covers only the attribute values, not the id or the database. This is why
            // an unregistered probe can match entities already stored.
            uint contentHash = ComputeContentHash(identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17);

            // Probe instance with no database and a null id. It is used only as a lookup key and
            // is never registered.
            var test = new IfcDocumentInformation(null, NotIfc.IfcId.Null, identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, contentHash);
            // ExistingIfcId returns null when no stored entity matches the probe. The non-null
            // branch below treats the result as a collection of matching ids.
            var ids = db.ExistingIfcId(test);
            // When several matching entities exist, the one with the lowest numeric id is
            // returned. For ids 12 and 7 with equal content, entity 7 is returned, so repeated
            // Spawn calls resolve to the same entity.
            if (ids is object)
                return (IfcDocumentInformation)db.GetObject(new IfcId(ids.Min(x => x.Id)));

            // A new entity takes the next id after the database's current maximum; with a maximum
            // of 41 it becomes 42. It uses the private constructor so that the hash computed above
            // is reused.
            var tmp = new IfcDocumentInformation(db, new IfcId(db.MaxIfcId() + 1), identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, contentHash);
            // The private constructor does not register, so registration has to be done explicitly
            // here before returning.
            tmp.AddToDatabase();
            return tmp;
        } 

        /// <summary>
        /// Returns a tuple with a boolean indicating success and an instance of IfcDocumentInformation.
        /// </summary>
        public static (bool, IfcBase) TryDocumentInformationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            // Parsing does not stop at the first bad attribute. Each failure logs an error, clears
            // buildOk and substitutes a null entry, so a single call reports every unreadable
            // attribute.
            bool buildOk = true;
            // Attributes are read by position, 0 to 16 in declaration order. A list shorter than
            // seventeen makes each missing position read as "$", the IFC text marker for an unset
            // value, so short input parses as absent attributes rather than failing on the index.
            string s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_1))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback entry has Data set to Null, so later reference listing, hashing and
                // comparison treat this attribute as absent.
                identification_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_2))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_3))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> location_4))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                location_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> purpose_5))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                purpose_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> intendedUse_6))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                intendedUse_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> scope_7))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                scope_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> revision_8))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                revision_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (8 < data.Count) ? data[8] : "$";
            // DocumentOwner is parsed as a select through TrySelectFromIfcString with the database
            // passed in, unlike the plain entries above that parse without it.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> documentOwner_9))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                documentOwner_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (9 < data.Count) ? data[9] : "$";
            // Editors is parsed as a select collection, using the database in the same way.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> editors_10))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                // The Editors fallback holds an empty id collection rather than a null IfcId,
                // matching the collection type of this attribute.
                editors_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> creationTime_11))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                creationTime_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lastRevisionTime_12))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                lastRevisionTime_12 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (12 < data.Count) ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> electronicFormat_13))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                electronicFormat_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (13 < data.Count) ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> validFrom_14))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                validFrom_14 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (14 < data.Count) ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> validUntil_15))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                validUntil_15 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = (15 < data.Count) ? data[15] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDocumentConfidentialityEnum> confidentiality_16))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum> from " + s);
                // Enum fallbacks use each enum's NULL member together with DataEntry.Null.
                confidentiality_16 = new Entry<IfcDocumentConfidentialityEnum>(DataEntry.Null, IfcDocumentConfidentialityEnum.NULL);
            }
            s = (16 < data.Count) ? data[16] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDocumentStatusEnum> status_17))
            {
                buildOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDocumentStatusEnum> from " + s);
                status_17 = new Entry<IfcDocumentStatusEnum>(DataEntry.Null, IfcDocumentStatusEnum.NULL);
            }
            // An entity is always built and registered through the public constructor, even when
            // buildOk is false. Callers must check the flag to know whether substitutions were
            // made.
            return (buildOk, new IfcDocumentInformation(database, id, identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17));
        }

        /// <summary>
        /// Writes the entity back as one IFC text line, with the attributes in the same positional
        /// order that TryDocumentInformationFromIfcString reads. Reordering either side breaks
        /// round-tripping.
        /// </summary>
        public override string ToString() {
            // Every id-typed attribute is written through SelectToIfcString with the database,
            // while the two enums are written with ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCDOCUMENTINFORMATION("
                     + ImportIO.SelectToIfcString(Identification, Database) + ","
                     + ImportIO.SelectToIfcString(Name, Database) + ","
                     + ImportIO.SelectToIfcString(Description, Database) + ","
                     + ImportIO.SelectToIfcString(Location, Database) + ","
                     + ImportIO.SelectToIfcString(Purpose, Database) + ","
                     + ImportIO.SelectToIfcString(IntendedUse, Database) + ","
                     + ImportIO.SelectToIfcString(Scope, Database) + ","
                     + ImportIO.SelectToIfcString(Revision, Database) + ","
                     + ImportIO.SelectToIfcString(DocumentOwner, Database) + ","
                     + ImportIO.SelectToIfcString(Editors, Database) + ","
                     + ImportIO.SelectToIfcString(CreationTime, Database) + ","
                     + ImportIO.SelectToIfcString(LastRevisionTime, Database) + ","
                     + ImportIO.SelectToIfcString(ElectronicFormat, Database) + ","
                     + ImportIO.SelectToIfcString(ValidFrom, Database) + ","
                     + ImportIO.SelectToIfcString(ValidUntil, Database) + ","
                     + ImportIO.ToIfcString(Confidentiality) + ","
                     + ImportIO.ToIfcString(Status) + ");";
        }

        /// <summary>
        /// Lists the ids of other entities that this one points to, in attribute order. An id is
        /// not removed when it appears twice, so the same entity used as both Name and Description
        /// is yielded twice. Enum attributes are never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // An entry is skipped when its Data is not Value or when its id is the null id, so
            // absent attributes and unresolved references contribute nothing.
            if (Identification.Data == DataEntry.Value && !Identification.Value.IsNull)
                yield return Identification.Value;
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
                yield return Description.Value;
            if (Location.Data == DataEntry.Value && !Location.Value.IsNull)
                yield return Location.Value;
            if (Purpose.Data == DataEntry.Value && !Purpose.Value.IsNull)
                yield return Purpose.Value;
            if (IntendedUse.Data == DataEntry.Value && !IntendedUse.Value.IsNull)
                yield return IntendedUse.Value;
            if (Scope.Data == DataEntry.Value && !Scope.Value.IsNull)
                yield return Scope.Value;
            if (Revision.Data == DataEntry.Value && !Revision.Value.IsNull)
                yield return Revision.Value;
            if (DocumentOwner.Data == DataEntry.Value && !DocumentOwner.Value.IsNull)
                yield return DocumentOwner.Value;
            // The collection itself is checked for null before its elements are enumerated, and
            // any null element ids inside it are filtered out.
            if (Editors.Data == DataEntry.Value && Editors.Value is object)
                foreach (var id in Editors.Value.Where(id => !id.IsNull))
                    yield return id;
            if (CreationTime.Data == DataEntry.Value && !CreationTime.Value.IsNull)
                yield return CreationTime.Value;
            if (LastRevisionTime.Data == DataEntry.Value && !LastRevisionTime.Value.IsNull)
                yield return LastRevisionTime.Value;
            if (ElectronicFormat.Data == DataEntry.Value && !ElectronicFormat.Value.IsNull)
                yield return ElectronicFormat.Value;
            if (ValidFrom.Data == DataEntry.Value && !ValidFrom.Value.IsNull)
                yield return ValidFrom.Value;
            if (ValidUntil.Data == DataEntry.Value && !ValidUntil.Value.IsNull)
                yield return ValidUntil.Value;
        }

        /// <summary>
        /// Recreates this entity in another database. Its own id and each reference are translated
        /// through map, so the copy points at the copied counterparts rather than at ids from this
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id is translated with the same map as its references, so the copy's
            // id and anything that refers to it stay consistent.
            var newIfcId = IfcId.IfcIdCopy(map);
            var idn_i = Identification.IfcIdCopy(map);
            var nam_i = Name.IfcIdCopy(map);
            var des_i = Description.IfcIdCopy(map);
            var loc_i = Location.IfcIdCopy(map);
            var pur_i = Purpose.IfcIdCopy(map);
            var int_i = IntendedUse.IfcIdCopy(map);
            var sco_i = Scope.IfcIdCopy(map);
            var rev_i = Revision.IfcIdCopy(map);
            var doc_i = DocumentOwner.IfcIdCopy(map);
            var edi_i = Editors.IfcIdCopy(map);
            var cre_i = CreationTime.IfcIdCopy(map);
            var las_i = LastRevisionTime.IfcIdCopy(map);
            var ele_i = ElectronicFormat.IfcIdCopy(map);
            var val_i = ValidFrom.IfcIdCopy(map);
            var vau_i = ValidUntil.IfcIdCopy(map);
            // The public constructor registers the copy in other, which is why the result can be
            // discarded. The enums are passed through unchanged because they hold no ids.
            _ = new IfcDocumentInformation(other, newIfcId, idn_i, nam_i, des_i, loc_i, pur_i, int_i, sco_i, rev_i, doc_i, edi_i, cre_i, las_i, ele_i, val_i, vau_i, Confidentiality, Status);
        } 

        /// <summary>
        /// For this type shallow data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        { 
            return SameContent(item);
        }

        /// <summary>
        /// Compares every attribute field by field but ignores the id and the database. Two
        /// entities with different ids and equal attributes compare equal, which is the basis of
        /// Spawn's reuse of existing entities.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Editors is compared with ContentEqualsExpressSet while every other attribute uses
            // entry inequality. A non-matching type or a null item returns false before any field
            // is read.
            if (item is null ||
                item is not IfcDocumentInformation o ||
                Identification != o.Identification ||
                Name != o.Name ||
                Description != o.Description ||
                Location != o.Location ||
                Purpose != o.Purpose ||
                IntendedUse != o.IntendedUse ||
                Scope != o.Scope ||
                Revision != o.Revision ||
                DocumentOwner != o.DocumentOwner ||
                !Editors.ContentEqualsExpressSet(o.Editors) ||
                CreationTime != o.CreationTime ||
                LastRevisionTime != o.LastRevisionTime ||
                ElectronicFormat != o.ElectronicFormat ||
                ValidFrom != o.ValidFrom ||
                ValidUntil != o.ValidUntil ||
                Confidentiality != o.Confidentiality ||
                Status != o.Status)
                return false;
            return true;
        }

        /// <summary>
        /// Feeds the attributes into a CRC-32 accumulator in declaration order. The constructor
        /// path and Spawn both call this method with the same arguments, so for equal attributes
        /// their stored hashes are equal.
        /// </summary>
        private static uint ComputeContentHash (Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17)
        {
            // A fresh accumulator is created on each call, so no hash state is shared between
            // calls.
            var _crc_hash = new Obtevia.Crc32();
            ImportIO.Add(_crc_hash, identification_1);
            ImportIO.Add(_crc_hash, name_2);
            ImportIO.Add(_crc_hash, description_3);
            ImportIO.Add(_crc_hash, location_4);
            ImportIO.Add(_crc_hash, purpose_5);
            ImportIO.Add(_crc_hash, intendedUse_6);
            ImportIO.Add(_crc_hash, scope_7);
            ImportIO.Add(_crc_hash, revision_8);
            ImportIO.Add(_crc_hash, documentOwner_9);
            ImportExtensions.AddExpressSet(_crc_hash, editors_10);
            ImportIO.Add(_crc_hash, creationTime_11);
            ImportIO.Add(_crc_hash, lastRevisionTime_12);
            ImportIO.Add(_crc_hash, electronicFormat_13);
            ImportIO.Add(_crc_hash, validFrom_14);
            ImportIO.Add(_crc_hash, validUntil_15);
            // Each enum writes its Data kind byte first and its value byte only when Data is
            // Value. A Null entry adds one byte and a set entry adds two, so an unset enum does
            // not hash the same as a set one.
            _crc_hash.Add((byte)confidentiality_16.Data);
            if (confidentiality_16.Data == DataEntry.Value)
                _crc_hash.Add((byte)confidentiality_16.Value);
            _crc_hash.Add((byte)status_17.Data);
            if (status_17.Data == DataEntry.Value)
                _crc_hash.Add((byte)status_17.Value);
            // The final hash is read from the accumulator's Inverse property.
            uint hash = _crc_hash.Inverse;
            return hash;
        }

        /// <summary>
        /// This entity is attached as an add-on to no other entity, so the sequence is always
        /// empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, the referenced entries are hashed through the database and
        /// the addOns map, so the result reflects what the references point to. Enums are hashed
        /// exactly as in the content hash. The add-on list kept under this entity's own id is
        /// included last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var _crc_hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Purpose, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, IntendedUse, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Scope, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, Revision, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, DocumentOwner, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(_crc_hash, Database, Editors, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, CreationTime, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, LastRevisionTime, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, ElectronicFormat, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, ValidFrom, addOns);
            ImportDeepComparison.AddDeepHash(_crc_hash, Database, ValidUntil, addOns);
            _crc_hash.Add((byte)Confidentiality.Data);
            if (Confidentiality.Data == DataEntry.Value) 
                _crc_hash.Add((byte)Confidentiality.Value);
            _crc_hash.Add((byte)Status.Data);
            if (Status.Data == DataEntry.Value) 
                _crc_hash.Add((byte)Status.Value);
            // A null addOns map and a missing key both leave ownAddOns null. The set hash below is
            // then computed from a null list rather than failing on the lookup.
            List<IfcId> ownAddOns; if (!(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> o)) ownAddOns = o; else ownAddOns = null;
            // The add-on list is hashed as a set with the same database and map, and its hash is
            // folded into this entity's hash.
            _crc_hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            uint hash = _crc_hash.Inverse; 
            return hash;
        }

        /// <summary>
        /// Deep counterpart of SameContent. Each attribute is compared across the two databases,
        /// with references followed through the add-on maps, and the method returns false at the
        /// first attribute that differs.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item or one of another type is never equal, and this check runs before any
            // attribute is read.
            if (item is null) return false; if (item is not IfcDocumentInformation o) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, o.Database, o.Identification, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, o.Database, o.Location, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, o.Database, o.Purpose, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, IntendedUse, thisAddOns, o.Database, o.IntendedUse, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Scope, thisAddOns, o.Database, o.Scope, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Revision, thisAddOns, o.Database, o.Revision, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, DocumentOwner, thisAddOns, o.Database, o.DocumentOwner, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Editors, thisAddOns, o.Database, o.Editors, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, o.Database, o.CreationTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LastRevisionTime, thisAddOns, o.Database, o.LastRevisionTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElectronicFormat, thisAddOns, o.Database, o.ElectronicFormat, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ValidFrom, thisAddOns, o.Database, o.ValidFrom, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ValidUntil, thisAddOns, o.Database, o.ValidUntil, itemAddOns)) return false;
            // The enums hold no references, so a direct entry comparison is enough here.
            if (Confidentiality != o.Confidentiality) return false;
            if (Status != o.Status) return false;
            // Each side's add-on list is looked up under its own entity's id in its own map. A
            // missing map or key gives null, the same convention DeepHash uses.
            List<IfcId> ownAddOns; if (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> ownList)) ownAddOns = ownList; else ownAddOns = null;
            List<IfcId> otherAddOns; if (!(itemAddOns is null) && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> otherList)) otherAddOns = otherList; else otherAddOns = null;
            // The entities are equal only if their add-on lists also match as sets, so two
            // entities with identical attributes but different add-ons are not deep-equal.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, o.Database, otherAddOns, itemAddOns, true)) return false;
            return true;
        }

        // Inverse references
        public IEnumerable<IfcRelAssociatesDocument> DocumentInfoForObjects
        {
            get
            {
                // Finds association relations whose RelatingDocument holds this entity's id. The
                // query is deferred, so each enumeration scans every such relation in the database
                // again and sees its current state.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesDocument).Select(x => (IfcRelAssociatesDocument)x).Where(x => x.RelatingDocument.Data == DataEntry.Value && x.RelatingDocument.Value == this.IfcId);
            }
        }
        public IEnumerable<IfcDocumentReference> HasDocumentReferences
        {
            get
            {
                // Finds document references whose ReferencedDocument is set and holds this
                // entity's id, using the same deferred full scan of that class.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentReference).Select(x => (IfcDocumentReference)x).Where(x => x.ReferencedDocument.Data == DataEntry.Value && x.ReferencedDocument.Value == this.IfcId);
            }
        }
        public IEnumerable<IfcDocumentInformationRelationship> IsPointedTo
        {
            get
            {
                // Finds relationship entities that list this entity among their RelatedDocuments.
                // Entries whose collection is unset or null are skipped before the membership
                // test.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentInformationRelationship).Select(x => (IfcDocumentInformationRelationship)x).Where(x => x.RelatedDocuments.Data == DataEntry.Value && x.RelatedDocuments.Value is object && x.RelatedDocuments.Value.Contains(this.IfcId));
            }
        }
        public IEnumerable<IfcDocumentInformationRelationship> IsPointer
        {
            get
            {
                // Finds relationship entities whose RelatingDocument is this entity. An entity can
                // appear both here and in IsPointedTo if it is used on both sides.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentInformationRelationship).Select(x => (IfcDocumentInformationRelationship)x).Where(x => x.RelatingDocument.Data == DataEntry.Value && x.RelatingDocument.Value == this.IfcId);
            }
        }
    }; // IfcDocumentInformation
} // NotIfc.Ifc4x3Add2
