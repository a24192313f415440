// This file is generated from IfcDistributionFlowElement.template.cs
// Do not edit. Make changes to the derived class instead

using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcDistributionFlowElement : IfcDistributionElement
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionFlowElement;
        }

        
        public 
        IfcDistributionFlowElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }
        
        protected
        IfcDistributionFlowElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }
        
        public static IfcDistributionFlowElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcDistributionFlowElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcDistributionFlowElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        public static (bool, IfcBase) TryDistributionFlowElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataString;
            bool success = true;
            dataString = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new IfcDistributionFlowElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCDISTRIBUTIONFLOWELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");";
        }
    
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copiedIfcId = IfcId.IfcIdCopy(map);
            var copiedOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var copiedName = Name.IfcIdCopy(map);
            var copiedDescription = Description.IfcIdCopy(map);
            var copiedObjectType = ObjectType.IfcIdCopy(map);
            var copiedObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var copiedRepresentation = Representation.IfcIdCopy(map);
            var copiedTag = Tag.IfcIdCopy(map);
            new IfcDistributionFlowElement(other, copiedIfcId, GlobalId, copiedOwnerHistory, copiedName, copiedDescription, copiedObjectType, copiedObjectPlacement, copiedRepresentation, copiedTag);
        }

        public override bool SameData(IIfcBase item)
        {
            if(item == null)
                return false;
            var other = item as IfcDistributionFlowElement;
            if(other == null)
                return false;
            if(GlobalId != other.GlobalId)
                return false;
            if(OwnerHistory != other.OwnerHistory)
                return false;
            return SameContent(other);
        }

        public override bool SameContent(IIfcBase item)
        {
            if(item == null)
                return false;
            var other = item as IfcDistributionFlowElement;
            if(other == null)
                return false;
            if(IfcClassId.IfcDistributionFlowElement != other.ClassId())
                return false;
            if(Name != other.Name)
                return false;
            if(Description != other.Description)
                return false;
            if(ObjectType != other.ObjectType)
                return false;
            if(ObjectPlacement != other.ObjectPlacement)
                return false;
            if(Representation != other.Representation)
                return false;
            if(Tag != other.Tag)
                return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            return crc.Inverse;
        }

        /// <summary>
        /// Start of nontrivial virtual function implementation
        /// </summary>

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            var thisAddOns = (addOns == null) ? null : addOns.TryGetValue(IfcId, out var value) ? value : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
                return false;
            var other = item as IfcDistributionFlowElement;
            if(other == null)
                return false;
            if(IfcClassId.IfcDistributionFlowElement != other.ClassId())
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
                return false;
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            var thisDerivedAddons = (thisAddOns == null) ? null : thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
            var itemDerivedAddons = (itemAddOns == null) ? null : itemAddOns.TryGetValue(other.IfcId, out var itemValue) ? itemValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDerivedAddons, thisAddOns, other.Database, itemDerivedAddons, itemAddOns, true);
        }

        public IEnumerable<IfcRelFlowControlElements> HasControlElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x => (IfcRelFlowControlElements)x).Where(x => (x.RelatingFlowElement.Data == DataEntry.Value) && (x.RelatingFlowElement.Value == IfcId));
    }
}
