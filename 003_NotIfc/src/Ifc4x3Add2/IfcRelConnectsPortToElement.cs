/*
 * Models a relationship that ties one port to one element, held as two id references inside an
 * IfcDatabase. New objects come from three paths: Spawn with a fresh id, the string parser for
 * file lines, and AddCopyTo for copies into another database. Each path ends in the public
 * constructor, which hashes the content and registers the object. Once registered, the object can
 * list its references, write itself back as an IFC text line and compare itself shallowly or
 * deeply with another object. RespawnRelationship drops it when either endpoint is unset, null or
 * deprecated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `is` checks in SameData, SameContent and DeepEquals match exactly this class
    /// and never a subclass.
    /// </summary>
    public sealed class IfcRelConnectsPortToElement : IfcRelConnects
    {
        //From IfcRelConnectsPortToElement

        public readonly Entry<IfcId> RelatingPort;
        /// <summary>
        /// RespawnRelationship treats RelatingPort and RelatedElement as mandatory: an unset, null
        /// or deprecated value in either one removes the whole relationship.
        /// </summary>
        public readonly Entry<IfcId> RelatedElement;



        //Special methods
        public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsPortToElement;
        /// <summary>
        /// Public path: computes the content hash from Name, Description and both references,
        /// leaving out GlobalId and OwnerHistory, and then calls AddToDatabase. Every object built
        /// through this constructor is therefore already registered when it returns.
        /// </summary>
        public IfcRelConnectsPortToElement(IfcDatabase database, IfcId id , 
            QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedElement_6 )
            : this(database, id,
          globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedElement_6 ,
            ComputeContentHash(name_3 , description_4 , relatingPort_5 , relatedElement_6 ))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only assigns fields. The hash arrives as a parameter because the base constructor takes
        /// it as an argument, so it has to be computed from the raw parameters before these fields
        /// exist.
        /// </summary>
        IfcRelConnectsPortToElement(IfcDatabase database, IfcId id , 
            QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedElement_6 , uint contentHash)
            : base(database, id , globalId_1 , ownerHistory_2 , name_3 , description_4 , contentHash)
        {
            RelatingPort = relatingPort_5;
            RelatedElement = relatedElement_6;
        }
        public static IfcRelConnectsPortToElement Spawn(IfcDatabase db, QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedElement_6 )
        {
            // A GUID already present in db throws before any id is allocated or any object is
            // built.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelConnectsPortToElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current highest. For example, a database whose
            // MaxIfcId() returns 120 gives #121.
            return new IfcRelConnectsPortToElement(db, new IfcId(db.MaxIfcId() + 1) ,
          globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedElement_6 );
        }

        //From here: code to use this from parsing
        public static (bool,IfcBase) TryRelConnectsPortToElementFromIfcString( IfcDatabase database ,IfcId id, QGuid globalId_1 , List<string> data)
        {
            // Parsing never stops early. Each attribute at indices 1 to 5 is tried in turn. A
            // failure logs an error, clears retVal and substitutes a Null entry. The object is
            // still built and registered even when retVal ends up false. Index 0 is not read,
            // because the GUID arrives already parsed in globalId_1.
            var retVal = true;
            var datum = "$";

            // Positions past the end of a short list are read as "$". For example, with data.Count
            // == 5 the RelatedElement datum at index 5 becomes "$".
            datum = 1 < data.Count ? data[1] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPortToElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 2 < data.Count ? data[2] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> name_3 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPortToElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 3 < data.Count ? data[3] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> description_4 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPortToElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 4 < data.Count ? data[4] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> relatingPort_5 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPortToElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                relatingPort_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 5 < data.Count ? data[5] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> relatedElement_6 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPortToElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                relatedElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Built through the public constructor, so the returned object is already in the
            // database whatever retVal says.
            return (retVal, new IfcRelConnectsPortToElement(database, id, globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedElement_6 ));
        }
        public override string ToString()
        {
            // Name and Description are written through SelectToIfcString with the database, while
            // the other attributes use their own ToIfcString. The output order matches the
            // parser's indices 0 to 5.
            string nice = ImportIO.SelectToIfcString(Name, Database);
            string nice1 = ImportIO.SelectToIfcString(Description, Database);
            return this.IfcId.ToIfcString() + "= IFCRELCONNECTSPORTTOELEMENT("
              + GlobalId.ToIfcString() + ","
              + OwnerHistory.ToIfcString() + ","
              + nice + ","
              + nice1 + ","
              + RelatingPort.ToIfcString() + ","
              + RelatedElement.ToIfcString() + ");" ;
        }

        /// <summary>
        /// Returns the id of the inverse relationship holder
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            // Returns the stored value as it is, without looking at RelatingPort.Data.
            return RelatingPort.Value;
        }

        /// <summary>
        /// Returns a list of id the related entities.
        /// If DataEntry is not Value, returns empty list
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields at most one id, and none when RelatedElement is unset or holds a null id.
            if (RelatedElement.Data == DataEntry.Value)
            {
                var value = RelatedElement.Value;
                if (!value.IsNull)
                    yield return RelatedElement.Value;

            }
        }

        /// <summary>
        /// For a given entity returns all attribute IfcIds
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references come first, then RelatingPort, then RelatedElement. Unset or
            // null entries are skipped, so the sequence can be shorter than the attribute count.
            foreach (var b in base.ReferencedIfcIds())
                yield return b;

            if (RelatingPort.Data == DataEntry.Value)
            {
                var value = RelatingPort.Value;
                if (!value.IsNull)
                    yield return RelatingPort.Value;

            }

            if (RelatedElement.Data == DataEntry.Value)
            {
                var value = RelatedElement.Value;
                if (!value.IsNull)
                    yield return RelatedElement.Value;

            }
        }

        /// <summary>
        /// Adds a copy of this entity to the other database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this object's own, is translated through map. GlobalId is kept,
            // so the copy shares its GUID with this object.
            var newIfcId = IfcId.IfcIdCopy(map);
            var new_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var new_name_3 = Name.IfcIdCopy(map);
            var new_description_4 = Description.IfcIdCopy(map);
            var new_relatingPort_5 = RelatingPort.IfcIdCopy(map);
            var new_relatedElement_6 = RelatedElement.IfcIdCopy(map);

            // The public constructor registers the copy in other, which is why the new object is
            // not stored or returned here.
            new IfcRelConnectsPortToElement(other , newIfcId , 
              GlobalId , new_ownerHistory_2 , new_name_3 , new_description_4 , new_relatingPort_5 , new_relatedElement_6 );

        }

        /// <summary>
        /// Removes this object and returns IfcId.Null when either reference is unset, null or
        /// listed in deprecations. Returns null when nothing needs to change. No replacement is
        /// ever built, since both references are mandatory.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {


            //Resolve RelatingPort
            if (RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            //Resolve RelatedElement
            if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            return null;
        }

        /// <summary>
        /// Returns true if this has the same data as another
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
                return false;

            if (!(item is IfcRelConnectsPortToElement c))
                return false;
            // The identity fields are checked first. SameContent then compares the four attributes
            // that ComputeContentHash covers.
            if (GlobalId != c.GlobalId) return false;
            
            if (OwnerHistory != c.OwnerHistory) return false;
            
            return SameContent(c);

        }

        /// <summary>
        /// Does not compare GlobalId or OwnerHistory
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;

            if (!(item is IfcRelConnectsPortToElement c))
                return false;
            if (Name != c.Name) return false;
            if (Description != c.Description) return false;
            if (RelatingPort != c.RelatingPort) return false;
            
            if (RelatedElement != c.RelatedElement) return false;
            
            return true;

        }

        /// <summary>
        /// Feeds the same four attributes that SameContent compares into a CRC32 in a fixed order.
        /// Reordering the Add calls changes the hash of every object built afterwards.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedElement_6 )
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingPort_5);
            crc.Add(relatedElement_6);
            return crc.Inverse;
        }

        /// <summary>
        /// This relationship is never an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into Database, so the hash
        /// reflects the referenced entities and not just their ids. It then mixes in the hash of
        /// any add-ons listed for this IfcId. GlobalId and OwnerHistory stay out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {

            var result = new Crc32();
            result.AddDeepHash(Database, Name, addOns);
            result.AddDeepHash(Database, Description, addOns);
            result.AddDeepHash(Database, RelatingPort, addOns);
            result.AddDeepHash(Database, RelatedElement, addOns);
            // A null dictionary and a missing key both give null here.
            var addOnsHere = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            result.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));
            return result.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: the same four attributes in the same order, each compared across the
        /// two databases. Then the add-on sets are looked up under each object's own IfcId and
        /// compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {

            if (item is null) return false;

            if (!(item is IfcRelConnectsPortToElement castedItem))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns , castedItem.Database, castedItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns , castedItem.Database, castedItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatingPort, thisAddOns , castedItem.Database, castedItem.RelatingPort, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatedElement, thisAddOns , castedItem.Database, castedItem.RelatedElement, itemAddOns))
                return false;
            var addOnsHere = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            var castedAddOnsHere = (itemAddOns != null && itemAddOns.TryGetValue(castedItem.IfcId, out List<IfcId> castedA)) ? castedA : null;
            return Database.DeepEqualsExpressSet(addOnsHere, thisAddOns, castedItem.Database, castedAddOnsHere, itemAddOns, true);
        }

    }
}
