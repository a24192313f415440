using System.Collections.Generic;
using System;
using System.Linq;
using Obtevia;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// IFC entity IfcReferencesValueDocument is immutable.
    /// </summary>
    public sealed class IfcReferencesValueDocument : IfcBase
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcReferencesValueDocument; }
        /// <summary>
        /// IFC signature is (ReferencedDocument: IfcDocumentSelect, ReferencingValues: SET[1:?] OF IfcDocumentReference, Name: IfcLabel, Description: IfcText)
        /// </summary>
        public readonly Entry<IfcId> ReferencedDocument;
        /// <summary>
        /// IFC signature is (ReferencedDocument: IfcDocumentSelect, ReferencingValues: SET[1:?] OF IfcDocumentReference, Name: IfcLabel, Description: IfcText)
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> ReferencingValues;
        /// <summary>
        /// IFC signature is (ReferencedDocument: IfcDocumentSelect, ReferencingValues: SET[1:?] OF IfcDocumentReference, Name: IfcLabel, Description: IfcText)
        /// </summary>
        public readonly Entry<IfcId> Name;
        /// <summary>
        /// IFC signature is (ReferencedDocument: IfcDocumentSelect, ReferencingValues: SET[1:?] OF IfcDocumentReference, Name: IfcLabel, Description: IfcText)
        /// </summary>
        public readonly Entry<IfcId> Description;

        /// <summary>
        /// Constructor with all data values, to be called only from Database constructors.
        /// This constructor fills in the content hash and adds the instance to the database.
        /// </summary>
        public IfcReferencesValueDocument(IfcDatabase database, IfcId id,
            Entry<IfcId> referencedDocument_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> referencingValues_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
            : this(database, id,
                   referencedDocument_1, referencingValues_2, name_3, description_4, ComputeContentHash(referencedDocument_1, referencingValues_2, name_3, description_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Constructor with contenthash.
        /// This constructor does not add the instance to the database.
        /// </summary>
        private IfcReferencesValueDocument(IfcDatabase database, IfcId id,
            Entry<IfcId> referencedDocument_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> referencingValues_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, contentHash)
        {
            ReferencedDocument = referencedDocument_1;
            ReferencingValues = referencingValues_2;
            Name = name_3;
            Description = description_4;
        }

        /// <summary>
        /// Spawns an instance. If a similar existing instance is found in the database, this instance will be returned instead.
        /// </summary>
        public static IfcReferencesValueDocument Spawn(IfcDatabase db,
            Entry<IfcId> referencedDocument_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> referencingValues_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
        {
            // generate proto-instance with negative Id and compute hash for it
            var contentHash = ComputeContentHash(referencedDocument_1, referencingValues_2, name_3, description_4);

            // see if there is a matching existing object
            var matches = db.ExistingIfcId(new IfcReferencesValueDocument(null, IfcId.Null,
                referencedDocument_1, referencingValues_2, name_3, description_4, contentHash));
            // A null result means no matching content exists, so a new instance is made below.
            if (matches != null)
            {
                // Among several matching instances the one with the smallest Id is returned, so
                // repeated spawns resolve to the same one.
                return (IfcReferencesValueDocument)db.GetObject(new IfcId(matches.Select(x => x.Id).Min())); //technically not too clean, but it works...
            }

            // fill in a proper Id and add to database
            var ifcReferencesValueDocument = new IfcReferencesValueDocument(db, new IfcId(db.MaxIfcId() + 1),
                referencedDocument_1, referencingValues_2, name_3, description_4, contentHash);
            // The private constructor does not register the instance, so it is added to the
            // database here.
            ifcReferencesValueDocument.AddToDatabase();
            return ifcReferencesValueDocument;
        }

        /// <summary>
        /// Creates an instance from ifc file data. This method is meant for internal use only as it does not do any checks whether the instance
        /// can or should be added to the database. Use this method only when parsing ifc file data.
        /// </summary>
        public static (bool, IfcBase) TryReferencesValueDocumentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            var result = true; string value;
            value = data.Count < 1 ? "$" : data[0];
            // ReferencedDocument is a select, so it is parsed against the database and not as a
            // plain reference.
            if (!ImportIO.TrySelectFromIfcString(value, database, out Entry<IfcId> p0)) { result = false; Messages.Handle(Messages.Type.Error, "IfcReferencesValueDocument " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + value); p0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // ReferencedDocument
            value = data.Count < 2 ? "$" : data[1];
            // A failed set falls back to a null entry that holds the shared empty collection, not
            // a null collection.
            if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> p1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcReferencesValueDocument " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value); p1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // ReferencingValues
            value = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> p2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcReferencesValueDocument " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); p2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Name
            value = data.Count < 4 ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> p3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcReferencesValueDocument " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value); p3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Description
            // The instance is registered under the file Id even when some attributes failed to
            // parse, and the flag reports the failure.
            return (result, new IfcReferencesValueDocument(database, id, p0, p1, p2, p3)); // note: the instance is constructed and added to the database here.
        }

        /// <summary>
        /// Returns the ifc file representation of an instance.
        /// </summary>
        public override string ToString()
        {
            string s = this.IfcId.ToIfcString() + "= IFCREFERENCESVALUEDOCUMENT(" +
                    ReferencedDocument.SelectToIfcString(Database) + "," +
                    ReferencingValues.ToIfcString() + "," +
                    Name.SelectToIfcString(Database) + "," +
                    Description.SelectToIfcString(Database) + ");";
            return s;
        }

        /// <summary>
        /// Returns IfcIds to IFC entities that are referenced by this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ReferencedDocument.Data == DataEntry.Value) { var id = ReferencedDocument.Value; if (!id.IsNull) { yield return ReferencedDocument.Value; } }
            // Only non-null Ids inside the set are yielded, and a null collection is skipped.
            if (ReferencingValues.Data == DataEntry.Value && ReferencingValues.Value != null) { foreach (var id in ReferencingValues.Value.Where(id => !id.IsNull)) { yield return id; } }
            if (Name.Data == DataEntry.Value) { var id = Name.Value; if (!id.IsNull) { yield return Name.Value; } }
            if (Description.Data == DataEntry.Value) { var id = Description.Value; if (!id.IsNull) { yield return Description.Value; } }
        }

        /// <summary>
        /// Adds a copy to another database and applies the provided mapping to the added instance.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var referencedDocument_1 = ReferencedDocument.IfcIdCopy(map);
            // Every reference, including each member of the set, goes through the map so the copy
            // points into the target database.
            var referencingValues_2 = ReferencingValues.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);

              new IfcReferencesValueDocument(other, newId,
                    referencedDocument_1, referencingValues_2, name_3, description_4);
        }

        /// <summary>
        /// Returns 'true' if the provided item is the same entity as this instance.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns 'true' if the provided item has the same content as this instance.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcReferencesValueDocument;
            if (other == null) return false;
            if (ReferencedDocument != other.ReferencedDocument) return false;
            // ReferencingValues is compared as a set, so the order of members does not affect
            // equality.
            if (!ReferencingValues.ContentEqualsExpressSet(other.ReferencingValues)) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            return true;
        }

        /// <summary>
        /// Computes the 32-bit content hash for a new instance based on the values of its type-defining attributes (its content).
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> referencedDocument_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> referencingValues_2, Entry<IfcId> name_3, Entry<IfcId> description_4)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, referencedDocument_1);
            // The set is hashed as a set, matching the order-free comparison in SameContent.
            ImportExtensions.AddExpressSet(hash, referencingValues_2);
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns IfcIds that add content to this instance instead of being referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
              // The referencing values count as add-ons of this entity, not as plain references.
              if (ReferencingValues.Data == DataEntry.Value && ReferencingValues.Value != null) { return ReferencingValues.Value.Where(id => !id.IsNull); }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Computes a 32-bit hash that needs to be consistent with <see cref="DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/>.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, ReferencedDocument, addOns);
            // When called as an add-on, the set is shared with the node it adds to, so hashing it
            // again here is skipped.
            if (!callAsAddOn) // AddOnTo node shares the set
            {
              ImportDeepComparison.AddDeepHashExpressSet(hash, Database, ReferencingValues, addOns);
            }
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            List<IfcId> thisAddOnTo = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns))
            {
                thisAddOnTo = thisAddOns;
            }
            // if callAsAddOn, do not change the virtual global list, since that would break automatic detection of more level of add-ons
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));// AddOnTo add-ons are always shared
            return hash.Inverse;
        }

        /// <summary>
        /// Returns whether the provided object is the same as this.
        /// Shared add-ons are assumed to be the same in both this and item, and therefore not re-compared (to support recursive behaviour).
        /// Returns true if the objects are deeply equal (see <see cref="IDeepComparisonIfcBase.DeepEquals"/> for details).
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcReferencesValueDocument;
            if (other == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ReferencedDocument, thisAddOns, other.Database, other.ReferencedDocument, itemAddOns)) return false;
            // The set is skipped under the same condition as in DeepHash, so equal objects always
            // hash the same.
            if (!callAsAddOn) // AddOnTo node shares the set
            {
              if (!ImportDeepComparison.DeepEqualsExpressSet(Database, ReferencingValues, thisAddOns, other.Database, other.ReferencingValues, itemAddOns)) return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            List<IfcId> thisAddOnTo = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddOns))
            {
                thisAddOnTo = _thisAddOns;
            }
            List<IfcId> otherAddOnTo = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _otherAddOns))
            {
                otherAddOnTo = _otherAddOns;
            }
            // if callAsAddOn, do not change the virtual global list, since that would break automatic detection of more level of add-ons
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false; // AddOnTo add-ons are always shared
            return true;
        }
    }
}
