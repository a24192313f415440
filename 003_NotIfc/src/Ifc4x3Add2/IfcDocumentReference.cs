namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// IfcDocumentReference
    /// External documents can be referenced on different levels inside the IFC model. Besides the IfcProject, which can have assigned a list of referenced documents, an IfcDocumentReference can on lower levels. As an accepted rule, all referenced (external) documents assigned to the project are considered applicable for the whole project. To express that an external document refers only to a certain sub-set of the project information, the individual document references need to be handled.
    /// An IfcDocumentReference can be located:
    /// 
    /// -) at the IfcSite (or alternative on IfcBuilding or IfcBuildingStorey - in sequence given in IFC) to refer for the external document that carries lower level design information
    /// -) for tendering or loads (IfcLoad or its subtypes) to refer to the document supporting the data
    /// -) for materials (IfcMaterial) to refer to the document carrying the information of materials for IfcMaterialProperty
    /// 
    /// NOTE Additionally documents can be specified for construction, fabrication, supply and standards, still they are not yet define in IFC (as of IFC4.3). Further extensions can be taken place in IfcDocumentReference or use IfcObjective at IfcProject.
    /// 
    /// The subset of information can also further detailed using the Name and Description attribute on the IfcDocumentReference.
    /// 
    /// According to the principle of information uniqueness only reference documents at an inferior level than the project can be provided. The information set of the project is unique, even it has multiple documents associated. The information sets for any further sub-level is for the general, default case unique. Only in cases, where documents are running redundantly (copies of a re-occurring, referenced document), multiple document references can be present. In such a case, the unique meaning of IFC information is lost, the intelligence of the application handling the referenced documents IS required. An example is a referenced document with IfcMaterialDefinitionRepresentation.
    /// 
    /// The document reference can link a named external location with additional name, description and further information. Only these two attributes have a well-defined meaning.
    /// 
    /// NOTE: As an example, this can be used to include a reference material library in a building design.
    /// 
    /// IfcDocumentReference can also be used to assign additional meta-data information for the content exchanged using IFC files. Thus the IFC model encapsulate all pertinent information.
    /// 
    /// The following configurations shall be used with the IfcDocumentReference entity:
    /// 
    /// -) "Scope" a project or in-side a project - is documented at the IfcProject, only one level can be provided
    /// -) If there are multiple "Scopes" - all information needs to be provided in the union of information, still the subtypes of IfcMaterial, IfcStructuralAction, and IfcStructuralReaction can provide a dedicated document reference per entity instance.
    /// 
    /// HISTORY
    /// 
    /// -) Earliest release in IFC2x2
    /// 
    /// </summary>
    
    public sealed class IfcDocumentReference : IfcExternalReference, IIfcDocumentSelect
    {
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> ReferencedDocument;

        public override IfcClassId ClassId() { return IfcClassId.IfcDocumentReference; }

        public IfcDocumentReference(IfcDatabase database, IfcId id,
            Entry<IfcId> location_1, 
            Entry<IfcId> identification_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> referencedDocument_5) : this(        database, id,
            location_1,
            identification_2,
            name_3,
            description_4,
            referencedDocument_5,
            ComputeContentHash(
            location_1,
            identification_2,
            name_3,
            description_4,
            referencedDocument_5))
        {
            // Every instance made through this constructor is registered without a duplicate
            // check; deduplication happens only in Spawn.
            AddToDatabase();
        }

        private IfcDocumentReference(IfcDatabase database, IfcId id,
            Entry<IfcId> location_1, 
            Entry<IfcId> identification_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> referencedDocument_5
            , uint contentHash) 
            : base(database, id,
            location_1, 
            identification_2, 
            name_3, 
            contentHash)
        {
            // attributes
            Description = description_4;
            ReferencedDocument = referencedDocument_5;
        }

		
        // Returns the existing instance with the same content if the database has one (the lowest id wins),
        // otherwise creates a new instance in the database.
        public static IfcDocumentReference Spawn(IfcDatabase db,
            Entry<IfcId> location_1, 
            Entry<IfcId> identification_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> referencedDocument_5)
        {
            uint contentHash =  ComputeContentHash(
                location_1,
                identification_2,
                name_3,
                description_4,
                referencedDocument_5);

            // The probe is built with a null database and a null id through the private
            // constructor, so it is never registered; it only carries the content and hash for
            // ExistingIfcId.
            IEnumerable<IfcId> idOfSameContent = db.ExistingIfcId(new IfcDocumentReference(null,
                IfcId.Null,
                location_1,
                identification_2,
                name_3,
                description_4,
                referencedDocument_5,
                contentHash));
            if (idOfSameContent != null)
                return (IfcDocumentReference)db.GetObject(new IfcId(idOfSameContent.Select(x => x.Id).Min()));

            // The new id is one above the current maximum, e.g. a maximum of 107 gives #108.
            IfcDocumentReference result = new IfcDocumentReference(db, new IfcId(db.MaxIfcId() + 1),
                location_1,
                identification_2,
                name_3,
                description_4,
                referencedDocument_5,
                contentHash);

            // Needed because the private constructor does not register the instance; without this
            // call Spawn would return an entity outside the database.
            result.AddToDatabase();

            return result;
        }

        public static (bool parseSuccess, IfcBase value) TryDocumentReferenceFromIfcString (IfcDatabase database, IfcId id, QGuid cGuid, List<string> data)
        {
            string val;

            bool success = true;

            // Absent trailing attributes read as "$", so a record with fewer than five values
            // still parses, leaving the rest unset.
            val = data.Count > 0 ? data[0] : "$"; // Location
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> location_1)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                // On a parse failure the field falls back to null and parsing goes on, so each bad
                // attribute is reported once and the instance is still built with success set to
                // false.
                location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 1 ? data[1] : "$"; // Identification
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> identification_2)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                identification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 2 ? data[2] : "$"; // Name
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> name_3)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 3 ? data[3] : "$"; // Description
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> description_4)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 4 ? data[4] : "$"; // ReferencedDocument
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> referencedDocument_5)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                referencedDocument_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The instance is registered even after parse errors; only the returned flag tells the
            // caller the record was incomplete.
            IfcDocumentReference result = new IfcDocumentReference(database, id,
                location_1,
                identification_2,
                name_3,
                description_4,
                referencedDocument_5);

            return (success, result);
        }

        /// <summary>
        /// STEP file representation of the entity instance.
        /// </summary>
        /// <returns>STEP file representation</returns>
        public override string ToString() {
            // The five attributes are written in the order they are parsed, Location first and
            // ReferencedDocument last; changing one order without the other would shift fields on
            // a round trip.
            return IfcId.ToIfcString() + "= IFCDOCUMENTREFERENCE(" + 
                this.Location.SelectToIfcString(this.Database) + "," + 
                this.Identification.SelectToIfcString(this.Database) + "," + 
                this.Name.SelectToIfcString(this.Database) + "," + 
                this.Description.SelectToIfcString(this.Database) + "," + 
                this.ReferencedDocument.ToIfcString() + ");";
        }

        // Iterate over the referenced ifc ids.
        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            // The base class yields its own referenced ids first; only the two attributes declared
            // here are added after them.
            foreach (IfcId id in base.ReferencedIfcIds()) {
                yield return id;
            }
            // Unset entries and null ids are skipped, so only real links are reported as
            // references.
            if ((this.Description.Data == DataEntry.Value)) {
                IfcId id = this.Description.Value;
                if (!id.IsNull)
                    yield return this.Description.Value;
            }
            if ((this.ReferencedDocument.Data == DataEntry.Value)) {
                IfcId id = this.ReferencedDocument.Value;
                if (!id.IsNull)
                    yield return this.ReferencedDocument.Value;
            }
        }

        /// <summary>
        /// Adds a copy (with copied id numbers) of the instance to a database.
        /// </summary>
        /// <param name="map">A map containing all ids of the old ids to the new ids.</param>
        /// <param name="other">The database where the copy should be added.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All ids, including the entity's own, go through the map, so it must cover every id
            // this entity points to before the copy is made.
            IfcId ifcId_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> field1 = Location.IfcIdCopy(map);
            Entry<IfcId> field2 = Identification.IfcIdCopy(map);
            Entry<IfcId> field3 = Name.IfcIdCopy(map);
            Entry<IfcId> field4 = Description.IfcIdCopy(map);
            Entry<IfcId> field5 = ReferencedDocument.IfcIdCopy(map);

            // The constructor adds the copy to the other database, so nothing more is done with
            // result.
            IfcDocumentReference result = new IfcDocumentReference(other, ifcId_1,
                field1,
                field2,
                field3,
                field4,
                field5);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
                        if (item == null)
                return false;
            IfcDocumentReference c = item as IfcDocumentReference;
            if (c == null)
                return false;

            // All five attributes are compared as plain values; there is no set attribute here, so
            // order never comes into play.
            if (Location != c.Location)
                return false;

            if (Identification != c.Identification)
                return false;

            if (Name != c.Name)
                return false;

            if (Description != c.Description)
                return false;

            if (ReferencedDocument != c.ReferencedDocument)
                return false;

            return true;
        }

        /// <summary>
        /// Must stay in step with SameContent: every compared attribute is hashed here, in the same
        /// order as the constructor arguments.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> location_1, 
            Entry<IfcId> identification_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> referencedDocument_5)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(location_1);
            crc32.Add(identification_2);
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(referencedDocument_5);
            return crc32.Inverse;
        }

        // If this entity must be added on to a matching entity, then this method return the ids that it applies to.
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A document reference is never an add-on to another entity, so it names no targets.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// callAsAddOn is not used, because this entity has no attribute pointing back to an entity
        /// it is attached to.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, this.Location, addOns);
            crc32.AddDeepHash(Database, this.Identification, addOns);
            crc32.AddDeepHash(Database, this.Name, addOns);
            crc32.AddDeepHash(Database, this.Description, addOns);
            crc32.AddDeepHash(Database, this.ReferencedDocument, addOns);
            // Add-ons of this entity are hashed as a set so their order does not matter; a missing
            // map or entry counts as no add-ons.
            List<IfcId> addOns_1 = addOns != null && addOns.TryGetValue(this.IfcId, out var l1) ? l1 : null;
            crc32.Add(Database.DeepHashExpressSet(addOns_1, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcDocumentReference c = item as IfcDocumentReference;
            if (c == null)
                return false;

            if (!this.Database.DeepEquals(this.Location, thisAddOns, c.Database, c.Location, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.Identification, thisAddOns, c.Database, c.Identification, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.Name, thisAddOns, c.Database, c.Name, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.Description, thisAddOns, c.Database, c.Description, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.ReferencedDocument, thisAddOns, c.Database, c.ReferencedDocument, itemAddOns))
                return false;

            // A missing add-on map or entry is passed as null to the set comparison on either
            // side.
            List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l1) ? l1 : null;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out List<IfcId> l2) ? l2 : null;
            if (!this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, c.Database, otherAddOn, itemAddOns, true))
                return false;

            return true;
        }

        /// <summary>
        /// Reference to IfcRelAssociatesDocument.RelatingDocument from IfcObject.
        /// </summary>
        /// <returns>IfcRelAssociatesDocument instances or empty IEnumerable</returns>
        public IEnumerable<IfcRelAssociatesDocument> DocumentRefForObjects
        {
            get { 
                // This scans every IfcRelAssociatesDocument in the database on each enumeration,
                // so the cost grows with the model; only relationships whose RelatingDocument
                // holds a value equal to this id are returned.
                return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesDocument).Select(x => (IfcRelAssociatesDocument)x).Where(x => x.RelatingDocument.Data == DataEntry.Value && x.RelatingDocument.Value == IfcId); }
        }

    }
}
