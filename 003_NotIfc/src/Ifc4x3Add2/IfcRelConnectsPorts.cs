/*
 * Models a relationship that joins two ports and may name an element that realizes the connection,
 * held as id references inside an IfcDatabase. New objects come from Spawn, the string parser or
 * AddCopyTo, and each passes through the public constructor, which hashes the content and
 * registers the object. Registered objects list their references, write themselves back as an IFC
 * text line and compare shallowly or deeply. RespawnRelationship handles deprecated references:
 * losing either port drops the relationship, while losing the realizing element swaps this object
 * for a new one without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `is` checks in SameData, SameContent and DeepEquals match exactly this class.
    /// </summary>
    public sealed class IfcRelConnectsPorts : IfcRelConnects
    {
        //From IfcRelConnectsPorts

        public readonly Entry<IfcId> RelatingPort;
        public readonly Entry<IfcId> RelatedPort;
        /// <summary>
        /// Optional. It is the only reference RespawnRelationship can clear without dropping the
        /// relationship, while RelatingPort and RelatedPort are mandatory there.
        /// </summary>
        public readonly Entry<IfcId> RealizingElement;



        //Special methods
        public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsPorts;
        /// <summary>
        /// Public path: hashes Name, Description and all three references, leaving out GlobalId and
        /// OwnerHistory, then calls AddToDatabase. Every object built here is registered by the
        /// time the constructor returns.
        /// </summary>
        public IfcRelConnectsPorts(IfcDatabase database, IfcId id , 
            QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedPort_6 , Entry<IfcId> realizingElement_7 )
            : this(database, id,
          globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedPort_6 , realizingElement_7 ,
            ComputeContentHash(name_3 , description_4 , relatingPort_5 , relatedPort_6 , realizingElement_7 ))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only assigns fields. The hash is passed in because the base constructor needs it as an
        /// argument before these fields are set.
        /// </summary>
        IfcRelConnectsPorts(IfcDatabase database, IfcId id , 
            QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedPort_6 , Entry<IfcId> realizingElement_7 , uint contentHash)
            : base(database, id , globalId_1 , ownerHistory_2 , name_3 , description_4 , contentHash)
        {
            RelatingPort = relatingPort_5;
            RelatedPort = relatedPort_6;
            RealizingElement = realizingElement_7;
        }
        public static IfcRelConnectsPorts Spawn(IfcDatabase db, QGuid globalId_1 , Entry<IfcId> ownerHistory_2 , Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedPort_6 , Entry<IfcId> realizingElement_7 )
        {
            // A GUID already present in db throws before any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelConnectsPorts.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current highest, so a MaxIfcId() of 120 gives #121.
            return new IfcRelConnectsPorts(db, new IfcId(db.MaxIfcId() + 1) ,
          globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedPort_6 , realizingElement_7 );
        }

        //From here: code to use this from parsing
        public static (bool,IfcBase) TryRelConnectsPortsFromIfcString( IfcDatabase database ,IfcId id, QGuid globalId_1 , List<string> data)
        {
            // Parsing never stops early. Each attribute at indices 1 to 6 is tried in turn. A
            // failure logs an error, clears retVal and substitutes a Null entry. The object is
            // built and registered even when retVal ends up false. Index 0 is not read, because
            // the GUID arrives already parsed.
            var retVal = true;
            var datum = "$";

            // Positions past the end of a short list are read as "$". For example, with data.Count
            // == 6 only the RealizingElement datum at index 6 becomes "$".
            datum = 1 < data.Count ? data[1] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 2 < data.Count ? data[2] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> name_3 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 3 < data.Count ? data[3] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> description_4 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 4 < data.Count ? data[4] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> relatingPort_5 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                relatingPort_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 5 < data.Count ? data[5] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> relatedPort_6 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                relatedPort_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            datum = 6 < data.Count ? data[6] : "$";
            if( ! datum.TryFromIfcString( out Entry<IfcId> realizingElement_7 ) )
            {
                retVal = false;
                Messages.Handle(Messages.Type.Error, "IfcRelConnectsPorts " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum);
                realizingElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Built through the public constructor, so the returned object is already in the
            // database whatever retVal says.
            return (retVal, new IfcRelConnectsPorts(database, id, globalId_1 , ownerHistory_2 , name_3 , description_4 , relatingPort_5 , relatedPort_6 , realizingElement_7 ));
        }
        public override string ToString()
        {
            // Name and Description are written through SelectToIfcString with the database, while
            // the other attributes use their own ToIfcString. The output order matches the
            // parser's indices 0 to 6.
            string nice = ImportIO.SelectToIfcString(Name, Database);
            string nice1 = ImportIO.SelectToIfcString(Description, Database);
            return this.IfcId.ToIfcString() + "= IFCRELCONNECTSPORTS("
              + GlobalId.ToIfcString() + ","
              + OwnerHistory.ToIfcString() + ","
              + nice + ","
              + nice1 + ","
              + RelatingPort.ToIfcString() + ","
              + RelatedPort.ToIfcString() + ","
              + RealizingElement.ToIfcString() + ");" ;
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
            // Yields at most one id, and none when RelatedPort is unset or holds a null id.
            // RealizingElement is never reported as a related object.
            if (RelatedPort.Data == DataEntry.Value)
            {
                var value = RelatedPort.Value;
                if (!value.IsNull)
                    yield return RelatedPort.Value;

            }
        }

        /// <summary>
        /// For a given entity returns all attribute IfcIds
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references come first, then RelatingPort, RelatedPort and RealizingElement
            // in that order. Unset or null entries are skipped.
            foreach (var b in base.ReferencedIfcIds())
                yield return b;

            if (RelatingPort.Data == DataEntry.Value)
            {
                var value = RelatingPort.Value;
                if (!value.IsNull)
                    yield return RelatingPort.Value;

            }

            if (RelatedPort.Data == DataEntry.Value)
            {
                var value = RelatedPort.Value;
                if (!value.IsNull)
                    yield return RelatedPort.Value;

            }

            if (RealizingElement.Data == DataEntry.Value)
            {
                var value = RealizingElement.Value;
                if (!value.IsNull)
                    yield return RealizingElement.Value;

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
            var new_relatedPort_6 = RelatedPort.IfcIdCopy(map);
            var new_realizingElement_7 = RealizingElement.IfcIdCopy(map);

            // The public constructor registers the copy in other, which is why nothing is stored
            // or returned here.
            new IfcRelConnectsPorts(other , newIfcId , 
              GlobalId , new_ownerHistory_2 , new_name_3 , new_description_4 , new_relatingPort_5 , new_relatedPort_6 , new_realizingElement_7 );

        }

        /// <summary>
        /// Has three outcomes. It returns IfcId.Null after removing this object when a port is
        /// unset, null or deprecated. It returns null when nothing changes. Otherwise it returns
        /// the id of a replacement whose RealizingElement has been cleared.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {


            bool hasDeps = false;
            //Resolve RelatingPort
            if (RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            //Resolve RelatedPort
            if (RelatedPort.Data != DataEntry.Value || RelatedPort.Value.IsNull || deprecations.Contains(RelatedPort.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // Only a RealizingElement that holds a value listed in deprecations is cleared. An
            // unset one is left alone and does not force a replacement.
            var new_realizingElement_7 = RealizingElement;
            if (RealizingElement.Data == DataEntry.Value && deprecations.Contains(RealizingElement.Value))
            {
                hasDeps = true;

                new_realizingElement_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            // Without a cleared RealizingElement, null signals that this object stays as it is.
            if (!hasDeps)
                return null;


            // The old object is removed before the replacement, which has the same GlobalId, is
            // added, so the two never sit in the database together.
            Database.RemoveObject(IfcId);

            // The fields are readonly, so clearing RealizingElement means building a new object
            // rather than editing this one. It keeps GlobalId, OwnerHistory, Name, Description and
            // both ports. Its id is taken after the removal: if MaxIfcId() then returns 57, the
            // replacement is #58.
            return new IfcRelConnectsPorts(Database, new IfcId( Database.MaxIfcId() + 1) , GlobalId , OwnerHistory , Name , Description , RelatingPort , RelatedPort , new_realizingElement_7 ).IfcId;
        }

        /// <summary>
        /// Returns true if this has the same data as another
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
                return false;

            if (!(item is IfcRelConnectsPorts c))
                return false;
            // The identity fields are checked first. SameContent then compares the five attributes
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

            if (!(item is IfcRelConnectsPorts c))
                return false;
            if (Name != c.Name) return false;
            if (Description != c.Description) return false;
            if (RelatingPort != c.RelatingPort) return false;
            if (RelatedPort != c.RelatedPort) return false;
            
            if (RealizingElement != c.RealizingElement) return false;
            
            return true;

        }

        /// <summary>
        /// Feeds the same five attributes that SameContent compares into a CRC32 in a fixed order.
        /// Changing the order changes the hash of every new object.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3 , Entry<IfcId> description_4 , Entry<IfcId> relatingPort_5 , Entry<IfcId> relatedPort_6 , Entry<IfcId> realizingElement_7 )
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingPort_5);
            crc.Add(relatedPort_6);
            crc.Add(realizingElement_7);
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
        /// reflects the referenced entities. It then mixes in the hash of any add-ons listed for
        /// this IfcId. GlobalId and OwnerHistory stay out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {

            var result = new Crc32();
            result.AddDeepHash(Database, Name, addOns);
            result.AddDeepHash(Database, Description, addOns);
            result.AddDeepHash(Database, RelatingPort, addOns);
            result.AddDeepHash(Database, RelatedPort, addOns);
            result.AddDeepHash(Database, RealizingElement, addOns);
            // A null dictionary and a missing key both give null here.
            var addOnsHere = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            result.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));
            return result.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: the same five attributes in the same order, each compared across the
        /// two databases. Then the add-on sets are looked up under each object's own IfcId and
        /// compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {

            if (item is null) return false;

            if (!(item is IfcRelConnectsPorts castedItem))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns , castedItem.Database, castedItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns , castedItem.Database, castedItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatingPort, thisAddOns , castedItem.Database, castedItem.RelatingPort, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatedPort, thisAddOns , castedItem.Database, castedItem.RelatedPort, itemAddOns))
                return false;
            if (!Database.DeepEquals(RealizingElement, thisAddOns , castedItem.Database, castedItem.RealizingElement, itemAddOns))
                return false;
            var addOnsHere = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
            var castedAddOnsHere = (itemAddOns != null && itemAddOns.TryGetValue(castedItem.IfcId, out List<IfcId> castedA)) ? castedA : null;
            return Database.DeepEqualsExpressSet(addOnsHere, thisAddOns, castedItem.Database, castedAddOnsHere, itemAddOns, true);
        }

    }
}
