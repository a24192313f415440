using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System.Collections;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// The IfcClassificationReference provides a means for referencing an item in an external classification system.
    /// </summary>
    /// <remarks>
    ///   HISTORY : New class in IFC 2.x.
    ///  IFC2x  CHANGE Attribute re-declared and type changed to IfcExternalReferenceRelationship.Description for better consistency in naming of attributes.
    ///  IFC2x2  CHANGE Corrected type declaration.
    ///  IFC2x4  CHANGE  The attribute added, description inherited.
    ///  </remarks>
    public sealed class IfcClassificationReference : IfcExternalReference, IIfcClassificationReferenceSelect, IIfcClassificationSelect, IClassificationSelect, IClassificationReference
    {
        /// <summary>
        /// The source of the catalogue information. If this attribute is omitted, the ultimate referenced source in the hierarchy is assumed. In physical files the referenced source in a classification reference is always given by internal referencing cross reference.
        /// </summary>
        public readonly Entry<IfcId> ReferencedSource;
        /// <summary>
        /// Description of the contents of the referenced source that is classifying with respect to the referencing element.
        /// </summary>
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// Explicit sort field for a classification reference to allow the classification references to be displayed in a particular order within the product library or catalogue. The sort field can be formatted to have a controlled length through this format and use of trailing spaces.
        /// </summary>
        public readonly Entry<IfcId> Sort;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcClassificationReference;
        }

        /// <summary>
        /// Read-only helper to read the Identification value, returns null when Identification is not the DataEntry.Value
        /// </summary>
        public string GetIdentification
        {
            get
            {
                if (Identification.Data != DataEntry.Value) return null;
                return Database.GetString(Identification.Value);
            }
        } 
        /// <summary>
        /// Read-only helper to read the Description value, returns null when Description is not the DataEntry.Value
        /// </summary>
        public string GetDescription
        {
            get
            {
                if (Description.Data != DataEntry.Value) return null;
                return Database.GetString(Description.Value);
            }
        } 
        /// <summary>
        /// Read-only helper to read the Name value, returns null when Name is not the DataEntry.Value
        /// </summary>
        public string GetName
        {
            get
            {
                if (Name.Data != DataEntry.Value) return null;
                return Database.GetString(Name.Value);
            }
        } 
        /// <summary>
        /// Read-only helper to read the Location value, returns null when Location is not the DataEntry.Value
        /// </summary>
        public string GetLocation
        {
            get
            {
                if (Location.Data != DataEntry.Value) return null;
                return Database.GetString(Location.Value);
            }
        } 
        /// <summary>
        /// Constructor by all explicit attributes of <see cref="IfcClassificationReference">IfcClassificationReference</see> and its supertypes
        /// </summary>
        /// <remarks>
        /// Auto adds the instance to the <see cref="IfcDatabase"/> and checks the <see cref="IfcId"/> for validity.
        /// Also computes the Content hash.
        /// </remarks>
        public IfcClassificationReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6) 
            : this(database, id, location_1, identification_2, name_3, referencedSource_4, description_5, sort_6, ComputeContentHash(location_1, identification_2, name_3, referencedSource_4, description_5, sort_6)) 
        {
            // Runs after the private constructor has set ReferencedSource, Description and Sort,
            // so the database sees a fully populated instance.
            AddToDatabase();
        }
        
        /// <summary>
        /// Takes a precomputed hash and does not register the instance, which lets Spawn and
        /// SpawnDeepCopyTo build unregistered probes and reuse one hash computation.
        /// </summary>
        private IfcClassificationReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6, uint contentHash) 
            : base(database, id, location_1, identification_2, name_3, contentHash)
        {
            ReferencedSource = referencedSource_4;
            Description = description_5;
            Sort = sort_6;
        }
        
        public static IfcClassificationReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6) 
        {
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3, referencedSource_4, description_5, sort_6);
            // The probe is built with a null database and IfcId.Null so it is never added to db;
            // it only carries the content hash and fields for ExistingIfcId to compare against.
            var contentMatches = db.ExistingIfcId(new IfcClassificationReference(null, IfcId.Null, location_1, identification_2, name_3, referencedSource_4, description_5, sort_6, contentHash));
            if (contentMatches != null)
            {
                // When several equal entries exist, the one with the lowest id is returned, so
                // repeated Spawn calls with the same content always yield the same instance.
                return (IfcClassificationReference)db.GetObject(new IfcId(contentMatches.Select(x=>x.Id).Min()));
            }
            // New ids are one past the current maximum; the private constructor does not add to
            // the database, so AddToDatabase below is required before the object is visible.
            var object_new = new IfcClassificationReference(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, referencedSource_4, description_5, sort_6, contentHash);
            object_new.AddToDatabase();
            return object_new;
        }
        
        /// <Summary>
        /// Try to create an instance from a list of ifcstring data, returns "valid" if all attributes are succesfully parsed.
        /// Failing parse will result in null value for the attribute. Extra attributes are ignored.
        /// </Summary>
        public static (bool, IfcBase) TryClassificationReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string str;
            bool valid = true;
            // Missing trailing attributes are read as "$", so a short record parses to unset
            // values instead of failing on the index.
            str = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> value_1;
            if (!ImportIO.TryFromIfcString(str, out value_1))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                // A failed attribute becomes a Null entry and the instance is still created;
                // callers must check the returned flag to detect bad input.
                value_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> value_2;
            if (!ImportIO.TryFromIfcString(str, out value_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                value_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> value_3;
            if (!ImportIO.TryFromIfcString(str, out value_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                value_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> value_4;
            // ReferencedSource is parsed as a select that needs the database to resolve, unlike
            // the other attributes which parse without it.
            if (!ImportIO.TrySelectFromIfcString(str, database, out value_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                value_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> value_5;
            if (!ImportIO.TryFromIfcString(str, out value_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                value_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> value_6;
            if (!ImportIO.TryFromIfcString(str, out value_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcClassificationReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                value_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor is used here, so the parsed instance is added to the database
            // even when valid is false.
            return (valid, new IfcClassificationReference(database, id, value_1, value_2, value_3, value_4, value_5, value_6));
        }
        
        public override string ToString()
        {
            // Attribute order here must match the parse order in
            // TryClassificationReferenceFromIfcString so that a written record reads back to the
            // same fields.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCLASSIFICATIONREFERENCE({ImportIO.SelectToIfcString(Location, Database)},{ImportIO.SelectToIfcString(Identification, Database)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(ReferencedSource, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(Sort, Database)});";
        }
        
        /// <Summary>
        /// IfcIds of Entries pointing to Database Objects that are referenced by this object
        /// </Summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            
            
            // Only entries holding a value with a non-null id count as references; unset or
            // derived entries are skipped.
            if (ReferencedSource.Data == DataEntry.Value)
            {
                IfcId refId = ReferencedSource.Value;
                if (!refId.IsNull)
                {
                    yield return ReferencedSource.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                IfcId refId = Description.Value;
                if (!refId.IsNull)
                {
                    yield return Description.Value;
                }
            }
            if (Sort.Data == DataEntry.Value)
            {
                IfcId refId = Sort.Value;
                if (!refId.IsNull)
                {
                    yield return Sort.Value;
                }
            }
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this object's own, is translated through map; the map must
            // already hold entries for all referenced ids before this is called.
            var vid = IfcId.IfcIdCopy(map);
            var vlocation_1 = Location.IfcIdCopy(map);
            var videntification_2 = Identification.IfcIdCopy(map);
            var vname_3 = Name.IfcIdCopy(map);
            var vreferencedSource_4 = ReferencedSource.IfcIdCopy(map);
            var vdescription_5 = Description.IfcIdCopy(map);
            var vsort_6 = Sort.IfcIdCopy(map);
            new IfcClassificationReference(other, vid, vlocation_1, videntification_2, vname_3, vreferencedSource_4, vdescription_5, vsort_6);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            //This object was already mapped, don't need to map it again
            if (map.ContainsKey(IfcId))
            {
                return;
            }
            // Referenced entries are copied first so their target ids exist in map before the
            // content hash of this object is computed from them.
            var vlocation_1 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var videntification_2 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var vname_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var vreferencedSource_4 = ReferencedSource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var vdescription_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var vsort_6 = Sort.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            //check if an equal IfcClassificationReference exists in target
            uint vHash = ComputeContentHash(vlocation_1, videntification_2, vname_3, vreferencedSource_4, vdescription_5, vsort_6);
            // A hash match alone is not enough; each candidate is confirmed by DeepEquals, tried
            // in ascending id order so the lowest equal id wins.
            var contentMatches = target.ExistingIfcId(new IfcClassificationReference(null, IfcId.Null, vlocation_1, videntification_2, vname_3, vreferencedSource_4, vdescription_5, vsort_6, vHash));
            if (contentMatches != null)
            {
                foreach (IfcId Idmatch in contentMatches.OrderBy(x => x.Id))
                {
                    var matchObj = (IfcClassificationReference)target.GetObject(Idmatch);
                    if(DeepEquals(thisAddOns, matchObj, targetAddOns, false))
                    {
                        // A reused match is mapped without copying add-ons, since DeepEquals
                        // already compared them.
                        map.Add(IfcId, Idmatch);
                        return;
                    }
                }
            }
            //create the new IfcClassificationReference with the new mapped references
            var object_new = new IfcClassificationReference(target, new IfcId(target.MaxIfcId() + 1), vlocation_1, videntification_2, vname_3, vreferencedSource_4, vdescription_5, vsort_6, vHash);
            object_new.AddToDatabase();
            map.Add(IfcId, object_new.IfcId);
            // Add-ons are attached only to a newly created object and are hooked to its new id.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> allAddOn))
            {
                if (allAddOn != null)
                {
                    foreach (IfcBase addOn in allAddOn.Select(id => Database.GetObject(id)).Where(x=>x!=null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, object_new.IfcId);
                    }
                }
            }
        }
        
        /// <summary>
        /// This type attaches to nothing as an add-on, so there is nothing to copy here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcClassificationReference other)
                {
                    // Compares stored entries directly, so two references pointing at distinct but
                    // equal objects are not equal here; DeepEquals handles that case.
                    if (
                        Location == other.Location &&
                        Identification == other.Identification &&
                        Name == other.Name &&
                        ReferencedSource == other.ReferencedSource &&
                        Description == other.Description &&
                        Sort == other.Sort
                    ) return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Hash field order must match SameContent and the constructor order; changing it changes
        /// every stored hash and breaks lookups via ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6) 
        {
            var c = new Crc32();
            c.Add(location_1);
            c.Add(identification_2);
            c.Add(name_3);
            c.Add(referencedSource_4);
            c.Add(description_5);
            c.Add(sort_6);
            return c.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Location, addOns);
            c.AddDeepHash(Database, Identification, addOns);
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, ReferencedSource, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, Sort, addOns);
            // Add-ons of this object are folded into the hash so that objects differing only in
            // add-ons hash differently; a null map means no add-ons.
            List<IfcId> selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var addOnsList2)) ? addOnsList2 : null;
            c.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcClassificationReference other)
            {
                if (!Database.DeepEquals(Location, thisAddOns, other.Database, other.Location, itemAddOns)) return false;
                if (!Database.DeepEquals(Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) return false;
                if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
                if (!Database.DeepEquals(ReferencedSource, thisAddOns, other.Database, other.ReferencedSource, itemAddOns)) return false;
                if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
                if (!Database.DeepEquals(Sort, thisAddOns, other.Database, other.Sort, itemAddOns)) return false;
                
                // Add-on lists are looked up in each side's own map because the two objects may
                // belong to different databases.
                List<IfcId> selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnsList2q)) ? addOnsList2q : null;
                List<IfcId> itemAddOns2q = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnsList3)) ? addOnsList3 : null;
                return Database.DeepEqualsExpressSet(selfAddOns, thisAddOns, other.Database, itemAddOns2q, itemAddOns, true);
            }
            return false;
        }

        /// <summary>
        /// IfcRelAssociatesClassification where this is the 'RelatingClassification' (Classification, ClassificationReference)
        /// </summary>
        public IEnumerable<IfcRelAssociatesClassification> ClassificationRefForObjects 
        { 
            get
            {
                // Scans every IfcRelAssociatesClassification on each access, so cost grows with
                // the database size.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesClassification).Select(x=>(IfcRelAssociatesClassification)x).Where(x => x.RelatingClassification.Data == DataEntry.Value && x.RelatingClassification.Value == IfcId);
            }
        }
        /// <summary>
        /// IfcClassificationReference where this is the 'ReferencedSource' (ClassificationReference)
        /// </summary>
        public IEnumerable<IfcClassificationReference> HasReferences 
        { 
            get
            {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationReference).Select(x=>(IfcClassificationReference)x).Where(x => x.ReferencedSource.Data == DataEntry.Value && x.ReferencedSource.Value == IfcId);
            }
        }
    }
}
