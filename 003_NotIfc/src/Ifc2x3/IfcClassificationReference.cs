using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{  
    /// <summary>
    /// A reference to an external classification that organises topics or specific subject matter by the use of a hierarchical notation. Normally, a
    /// classification consists of more than a single entry to the reference. This is supplied by association rules such that a classification reference is
    /// attached to the IfcClassification entity from which the IfcClassificationReference entity is instantiated as a part.
    /// </summary>
    /// <remarks>
    /// Definition from IAI:
    /// NOTE The external classification should always be handled centrally, that is the classification source must exist only once within a project (and
    /// both classification and classification reference are normally delivered together with the project model data set).<ul><li>Location - Location for the
    /// source of the classification, from where further information can be acquired.</li><li>Identification - Code or notation as text string, used to identify
    /// the related object completely, without a requirement to request further details about the entity from which it is derived.</li><li>Name -
    /// Specification of the classification under which items are grouped. The attribute is inherited from IfcExternalReference.</li><li>ReferencedSource -
    /// Reference to the classification from which this classification reference is a part.</li></ul>
    /// 
    /// EXAMPLE The classification reference is used to reference information that is normally continually exanded, classified or standardized in an electronic
    /// form outside the IFC data set such as an item, a product etc from a catalogue or part library.
    /// 
    /// EXAMPLE 2 For a specific product or material there might be one classification /notation code that should be referenced from the object that is
    /// classified. In addition to this there might also be properties that describe the characteristic of the thing classified. One way to implement this
    /// is to only include the classification code as a property, one other is to use the classification reference.
    /// </remarks>
    public sealed class IfcClassificationReference : IfcExternalReference, IIfcClassificationNotationSelect, IClassificationSelect, IClassificationReference
    {
        /// <summary>
        /// Reference to the classification from which this classification reference is a part.  
        /// </summary>
        /// <remarks>IfcClassification</remarks>
        public readonly Entry<IfcId/*IfcClassification*/> ReferencedSource;

        /// <summary>
        /// Returns the IfcClassId of this instance.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcClassificationReference; }
        /// <summary>
        /// Gets the main identification code.
        /// </summary>
        public string GetIdentification 
        {
            get 
            {
                // An unset entry yields null rather than a string lookup. The code is taken from
                // ItemReference.
                if (ItemReference.Data != DataEntry.Value) return null;
                return Database.GetString(ItemReference.Value);
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string GetDescription
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the main name.
        /// </summary>
        public string GetName
        {
            get 
            {
                // An unset Name yields null.
                if (Name.Data != DataEntry.Value) return null;
                return Database.GetString(Name.Value);
            }
        }

        /// <summary>
        /// Gets the main location.
        /// </summary>
        public string GetLocation
        {
            get 
            {
                // An unset Location yields null.
                if (Location.Data != DataEntry.Value) return null;
                return Database.GetString(Location.Value);
            }
        }

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public IfcClassificationReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId/*IfcLabel*/> name_3, Entry<IfcId/*IfcClassification*/> referencedSource_4)
            : this(database, id,
                    location_1, 
                    itemReference_2, 
                    name_3, 
                    referencedSource_4, 
                    ComputeContentHash(location_1, itemReference_2, name_3, referencedSource_4)) 
        {
            // The public constructor registers the instance. Spawn avoids that by using the
            // private constructor.
            AddToDatabase(); 
        }

        /// <summary>
        /// The first three attributes are passed to the external-reference base. Only
        /// ReferencedSource is stored here. The instance is not registered.
        /// </summary>
        private IfcClassificationReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId/*IfcLabel*/> name_3, Entry<IfcId/*IfcClassification*/> referencedSource_4, uint contentHash)
            : base(database, id, location_1, itemReference_2, name_3, contentHash)
        {
            ReferencedSource = referencedSource_4;
        }
          
        /// <summary>
        /// Constructs a new if needed instance.
        /// </summary>
        /// <remarks>An instance with the same content might already exists in db, in that case returns the old existing one.</remarks>
        public static IfcClassificationReference Spawn(IfcDatabase db, 
                                                  Entry<IfcId> location_1, 
                                                  Entry<IfcId> itemReference_2, 
                                                  Entry<IfcId/*IfcLabel*/> name_3, 
                                                  Entry<IfcId/*IfcClassification*/> referencedSource_4)
        {
            // The hash covers all four attributes in parameter order. ComputeContentHash must keep
            // that order for lookups to match.
            uint contentHash = ComputeContentHash(location_1, itemReference_2, name_3, referencedSource_4);
            // This probe has no database and IfcId.Null. It is used only to query ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcClassificationReference(null, IfcId.Null, 
                                                  location_1, 
                                                  itemReference_2, 
                                                  name_3, 
                                                  referencedSource_4, 
                                                  contentHash));
            // Of several stored matches, the one with the smallest id is returned.
            if (existing != null) 
            {
                return (IfcClassificationReference)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); 
            }
            // The new id is one past the current maximum.
            var classificationReference = new IfcClassificationReference(db, new IfcId(db.MaxIfcId() + 1), 
                                                  location_1, 
                                                  itemReference_2, 
                                                  name_3, 
                                                  referencedSource_4, 
                                                  contentHash);
            // The instance is added explicitly because the private constructor does not add it.
            classificationReference.AddToDatabase();
            return classificationReference;
        }

        /// <summary>
        /// Tries to construct an instance of IfcClassificationReference from a db, a destination IfcId, a QGuid and the parameters.
        /// </summary>
        /// <param name="database">IfcDatabase being imported to.</param>
        /// <param name="id">Id of the destination object.</param>
        /// <param name="c">Obtevia Common id for the destination object.</param>
        /// <param name="data">Parameter data as a list string.</param>
        /// <returns>Returns true if succeded. Otherwise an empty instance is created.</returns>
        public static (bool, IfcBase) TryClassificationReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool result = true;
            // Each parameter missing from the list is read as "$", the unset marker. Lists shorter
            // than four entries still parse.
            var p0 = 0 < data.Count ? data[0] : "$";
            // Each attribute is parsed on its own. A failure logs the error, marks the result
            // false and falls back to a null entry, and parsing of the remaining attributes
            // continues.
            Entry<IfcId> location_1; if(!ImportIO.TryFromIfcString(p0, out location_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p0); location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var p1 = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> itemReference_2; if(!ImportIO.TryFromIfcString(p1, out itemReference_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p1); itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var p2 = 2 < data.Count ? data[2] : "$";
            Entry<IfcId/*IfcLabel*/> name_3; if(!ImportIO.TryFromIfcString(p2, out name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p2); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var p3 = 3 < data.Count ? data[3] : "$";
            Entry<IfcId/*IfcClassification*/> referencedSource_4; if(!ImportIO.TryFromIfcString(p3, out referencedSource_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p3); referencedSource_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // The instance is created and registered even if some attributes failed to parse.
            var r = new IfcClassificationReference(database, id,
                                                  location_1, 
                                                  itemReference_2, 
                                                  name_3, 
                                                  referencedSource_4);
            return (result, r);
        }
         
        /// <summary>
        /// Returns an Ifc STEP representation of the instance.
        /// </summary>
        public override string ToString()
        {
            // The three inherited attributes are written with SelectToIfcString against the
            // database. ReferencedSource is written as a plain entity reference.
            return ImportIO.ToIfcString(IfcId) + "= IFCCLASSIFICATIONREFERENCE(" + 
                            ImportIO.SelectToIfcString(Location, Database) + "," + 
                            ImportIO.SelectToIfcString(ItemReference, Database) + "," + 
                            ImportIO.SelectToIfcString(Name, Database) + "," + 
                            ImportIO.ToIfcString(ReferencedSource) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds directly referenced from this instance.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the inherited attributes come first, followed by ReferencedSource when it
            // is set and not IfcId.Null.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (ReferencedSource.Data == DataEntry.Value) 
            { 
                var id = ReferencedSource.Value; 
                if (!id.IsNull) yield return ReferencedSource.Value;
            }
        }

        /// <summary>
        /// Constructs a copy of this instance on another database with the IfcIds of the instance and all referenced
        /// instances replaced with the mapped ones.
        /// This function is called recursively for referenced instances.
        /// </summary>
        /// <param name="map">Map for the IfcId replacement.</param>
        /// <param name="other">IfcDatabase where the new instance will be added.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All four attributes and the own id are remapped, so the copy refers only to ids in
            // the target database.
            var ifcId = IfcId.IfcIdCopy(map); 
            var location_1 = Location.IfcIdCopy(map);
            var itemReference_2 = ItemReference.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var referencedSource_4 = ReferencedSource.IfcIdCopy(map);
            // The public constructor adds the copy to the other database.
            var copy = new IfcClassificationReference(other, ifcId, 
                                 location_1, 
                                 itemReference_2, 
                                 name_3, 
                                 referencedSource_4);
        }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same data if
        /// they are the same type and have the same content, but not neccessarily the same id.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// Compares to another object, also if it's null.
        /// Two instances of IfcBase are considered the same content if
        /// they are the same type and have the same content, so database and id is ignored.
        /// </summary>
        /// <param name="item">The item this compares to.</param>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcClassificationReference ifcClassificationReference)
                return Location == ifcClassificationReference.Location && ItemReference == ifcClassificationReference.ItemReference && Name == ifcClassificationReference.Name && ReferencedSource == ifcClassificationReference.ReferencedSource;
            return false; 
        }

        /// <summary>
        /// Calculates a content based hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId/*IfcLabel*/> name_3, Entry<IfcId/*IfcClassification*/> referencedSource_4)
        {
            var crc = new Crc32();
            // The attributes are added in a fixed order. Reordering them changes every stored
            // hash, and existing content would no longer be found.
            ImportIO.Add(crc, location_1);
            ImportIO.Add(crc, itemReference_2);
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, referencedSource_4);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns empty because IfcClassificationReference does not have an attribute of IfcRelAssociates. 
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Calculates a deep content based hash.
        /// </summary>
        /// <param name="addOns">An IfcId map of sorted add on instances.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another (this function should only be called once with false).</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Each attribute is hashed deeply, in the same order that DeepEquals compares them.
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ItemReference, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ReferencedSource, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            // Add-ons are folded in last, after all attributes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares to another object with deep comparison.
        /// </summary>
        /// <param name="thisAddOns">An IfcId map of sorted add on instances on this.</param>
        /// <param name="item">The item to compare to.</param>
        /// <param name="itemAddOns">An IfcId map of sortedadd on instances on item.</param>
        /// <param name="callAsAddOn">If true the instance is handled as an add on to another.</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcClassificationReference other)) return false;
            // The comparison stops at the first attribute that differs. Add-ons are compared only
            // when all four match.
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Location, thisAddOns, 
                             (IfcDataStorage)other.Database, other.Location, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ItemReference, thisAddOns, 
                             (IfcDataStorage)other.Database, other.ItemReference, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, 
                             (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ReferencedSource, thisAddOns, 
                             (IfcDataStorage)other.Database, other.ReferencedSource, itemAddOns)) return false;
            // Each side looks up its add-ons in its own map under its own id.
            var thisAddOns0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var otherAddOns0 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l0) ? l0 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns0, thisAddOns, 
                            other.Database, otherAddOns0, itemAddOns, true);
        }
    }
}
