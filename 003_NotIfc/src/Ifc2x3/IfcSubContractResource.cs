/*
 * Represents an IFC 2x3 subcontract resource: the construction-resource attributes plus a
 * subcontractor and a job description reference. Objects enter an IfcDatabase in two ways. Spawn
 * allocates the next free id, and the parser builds an object from the attribute strings of an
 * entity line. Both routes end in the public constructor, which hashes the content attributes and
 * registers the object. The other members handle export, reference walking, copying between
 * databases, and shallow or deep equality, where GlobalId and OwnerHistory count as identity
 * rather than content.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSubContractResource : IfcConstructionResource
    {
        /// <summary>
        /// ReferencedIfcIds reports this reference and JobDescription only when the entry is a
        /// Value holding a non-null id.
        /// </summary>
        public readonly Entry<IfcId> SubContractor;
        public readonly Entry<IfcId> JobDescription;
        
        public override IfcClassId ClassId() => IfcClassId.IfcSubContractResource;
        
        /// <summary>
        /// Hashes every attribute except GlobalId and OwnerHistory, which matches what SameContent
        /// compares, then calls AddToDatabase. Every object built here lands in the given database,
        /// including those made by the parser and by AddCopyTo.
        /// </summary>
        public IfcSubContractResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<IfcId> subContractor_10, Entry<IfcId> jobDescription_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, subContractor_10, jobDescription_11, ComputeContentHash(name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, subContractor_10, jobDescription_11))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Only stores fields and passes the precomputed hash to the base; it does not call
        /// AddToDatabase itself.
        /// </summary>
        private IfcSubContractResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<IfcId> subContractor_10, Entry<IfcId> jobDescription_11, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, contentHash)
        {
            SubContractor = subContractor_10;
            JobDescription = jobDescription_11;
        }
        
        /// <summary>Creates a new instance of IfcSubContractResource in <paramref name="db"/></summary>
        public static IfcSubContractResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<IfcId> subContractor_10, Entry<IfcId> jobDescription_11)
        {
            // A guid already present is rejected with an exception rather than reused; the pattern
            // variable only serves as the match test.
            if (db.GetIfcIdForGuid(globalId_1) is IfcId id)
            {
                throw new Exception($"{nameof(IfcSubContractResource)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
            }
            // The new id is one past the current maximum, so a database whose highest id is 41
            // gives this object 42; the public constructor then registers it.
            return new IfcSubContractResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, subContractor_10, jobDescription_11);
        }
        
        /// <summary>
        /// Index 0 of data is not read, because the global id arrives already parsed in globalId_1.
        /// The remaining attributes are read from index 1 in declaration order.
        /// </summary>
        public static (bool valid, IfcBase value) TrySubContractResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string val;
            bool valid = true;
            // An attribute missing from a short list is parsed as if written $. With only 5 items,
            // for example, indices 5 onward all take that path.
            val = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> ownerHistory_2))
            {
                // A failed attribute does not abort the parse. The result is flagged invalid, a
                // warning is raised and the attribute becomes a Null entry, so the object is still
                // built and added.
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 4 ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 5 ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> resourceIdentifier_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                resourceIdentifier_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 6 ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> resourceGroup_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                resourceGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 7 ? data[7] : "$";
            // The fallback for this enum attribute uses the enum's own NULL member as its value.
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcResourceConsumptionEnum> resourceConsumption_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcResourceConsumptionEnum> from {val}");
                resourceConsumption_8 = new Entry<IfcResourceConsumptionEnum>(DataEntry.Null, IfcResourceConsumptionEnum.NULL);
            }
            val = data.Count > 8 ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> baseQuantity_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                baseQuantity_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 9 ? data[9] : "$";
            // Unlike the other attributes, SubContractor is parsed with TrySelectFromIfcString,
            // which also receives the database.
            if(!ImportIO.TrySelectFromIfcString(val, database, out Entry<IfcId> subContractor_10))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {val}");
                subContractor_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            val = data.Count > 10 ? data[10] : "$";
            if(!ImportIO.TryFromIfcString(val, out Entry<IfcId> jobDescription_11))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {val}");
                jobDescription_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // valid reports whether every attribute parsed; the object is returned and registered
            // either way.
            return (valid, new IfcSubContractResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, resourceIdentifier_6, resourceGroup_7, resourceConsumption_8, baseQuantity_9, subContractor_10, jobDescription_11));
        }
        
        /// <summary>
        /// Writes the id, the keyword and the eleven attributes in the same order the parser reads
        /// them.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCSUBCONTRACTRESOURCE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ResourceIdentifier.SelectToIfcString(Database)},{ResourceGroup.SelectToIfcString(Database)},{ResourceConsumption.ToIfcString()},{BaseQuantity.ToIfcString()},{SubContractor.SelectToIfcString(Database)},{JobDescription.SelectToIfcString(Database)});";
        
        /// <summary>
        /// Yields the base type's references first, then SubContractor and JobDescription. An entry
        /// that is not a Value, or that holds a null id, is skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            if(SubContractor.Data == DataEntry.Value)
            {
                var idVal = SubContractor.Value;
                if(!idVal.IsNull)
                {
                    yield return SubContractor.Value;
                }
            }
            if(JobDescription.Data == DataEntry.Value)
            {
                var idVal = JobDescription.Value;
                if(!idVal.IsNull)
                {
                    yield return JobDescription.Value;
                }
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and each id-bearing attribute are translated through map.
            // GlobalId and ResourceConsumption carry no id and are reused unchanged.
            var copyId = IfcId.IfcIdCopy(map);
            var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copyName_3 = Name.IfcIdCopy(map);
            var copyDescription_4 = Description.IfcIdCopy(map);
            var copyObjectType_5 = ObjectType.IfcIdCopy(map);
            var copyResourceIdentifier_6 = ResourceIdentifier.IfcIdCopy(map);
            var copyResourceGroup_7 = ResourceGroup.IfcIdCopy(map);
            var copyBaseQuantity_9 = BaseQuantity.IfcIdCopy(map);
            var copySubContractor_10 = SubContractor.IfcIdCopy(map);
            var copyJobDescription_11 = JobDescription.IfcIdCopy(map);
            // The public constructor rehashes the copied content and registers the copy in other,
            // so no reference to it is kept here.
            new IfcSubContractResource(other, copyId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5, copyResourceIdentifier_6, copyResourceGroup_7, ResourceConsumption, copyBaseQuantity_9, copySubContractor_10, copyJobDescription_11);
        }
        
        /// <summary>
        /// Full equality adds GlobalId and OwnerHistory to the content comparison; an item of any
        /// other type compares unequal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item is IfcSubContractResource other)
            {
                return (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other));
            }
            return false;
        }
        
        /// <summary>
        /// Compares exactly the attributes that feed ComputeContentHash, so two objects with the
        /// same content also share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is IfcSubContractResource other)
            {
                return Name == other.Name &&
                Description == other.Description &&
                ObjectType == other.ObjectType &&
                ResourceIdentifier == other.ResourceIdentifier &&
                ResourceGroup == other.ResourceGroup &&
                ResourceConsumption == other.ResourceConsumption &&
                BaseQuantity == other.BaseQuantity &&
                SubContractor == other.SubContractor &&
                JobDescription == other.JobDescription;
            }
            return false;
        }
        
        /// <summary>
        /// Feeds a CRC-32 in a fixed attribute order, so reordering the calls changes every
        /// computed hash.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, Entry<IfcId> subContractor_10, Entry<IfcId> jobDescription_11)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, resourceIdentifier_6);
            ImportIO.Add(hash, resourceGroup_7);
            // The enum's Data state is hashed first, and its value byte is added only when Data is
            // Value. A null entry therefore contributes one byte and a set entry two.
            hash.Add((byte)resourceConsumption_8.Data);
            if(resourceConsumption_8.Data == DataEntry.Value)
            {
                hash.Add((byte)resourceConsumption_8.Value);
            }
            ImportIO.Add(hash, baseQuantity_9);
            ImportIO.Add(hash, subContractor_10);
            ImportIO.Add(hash, jobDescription_11);
            return hash.Inverse;
        }
            
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
            
        /// <summary>
        /// Follows the same attribute order as ComputeContentHash, but each reference goes through
        /// AddDeepHash with the database and addOns instead of being added directly. The hash of
        /// this object's add-on list is mixed in last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ResourceIdentifier, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ResourceGroup, addOns);
            hash.Add((byte)ResourceConsumption.Data);
            if(ResourceConsumption.Data == DataEntry.Value)
            {
                hash.Add((byte)ResourceConsumption.Value);
            }
            ImportDeepComparison.AddDeepHash(hash, Database, BaseQuantity, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, SubContractor, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, JobDescription, addOns);
            // addOns may be null; in that case, as when it has no entry for this id, a null list
            // is hashed.
            var addOnsForThis = addOns == null ? null : (addOns.TryGetValue(IfcId, out var x) ? x : null);
            hash.Add(Database.DeepHashExpressSet(addOnsForThis, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// Checks the attributes in the same order as DeepHash and returns false at the first
        /// mismatch. References are compared across the two databases using each side's add-on map,
        /// and the add-on lists of both objects are compared last.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if(item == null)
            {
                return false;
            }
            if(!(item is IfcSubContractResource other))
            {
                return false;
            }
            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(ResourceIdentifier, thisAddOns, other.Database, other.ResourceIdentifier, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(ResourceGroup, thisAddOns, other.Database, other.ResourceGroup, itemAddOns))
            {
                return false;
            }
            // The enum holds no reference, so plain equality is enough here.
            if(ResourceConsumption != other.ResourceConsumption)
            {
                return false;
            }
            if(!Database.DeepEquals(BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(SubContractor, thisAddOns, other.Database, other.SubContractor, itemAddOns))
            {
                return false;
            }
            if(!Database.DeepEquals(JobDescription, thisAddOns, other.Database, other.JobDescription, itemAddOns))
            {
                return false;
            }
            // Either map may be null or lack the object's id; that side is then passed as a null
            // list.
            var addOnsForThis = thisAddOns == null ? null : (thisAddOns.TryGetValue(IfcId, out var x) ? x : null);
            var addOnsForOther = itemAddOns == null ? null : (itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null);
            return Database.DeepEqualsExpressSet(addOnsForThis, thisAddOns, other.Database, addOnsForOther, itemAddOns, true);
        }
    }
}
