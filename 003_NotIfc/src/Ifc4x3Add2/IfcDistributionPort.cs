// This file is generated from IfcDistributionPort.template.cs
// Do not edit. Make changes to the derived class instead

using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDistributionPort : IfcPort
    {
        public readonly Entry<IfcFlowDirectionEnum> FlowDirection;
        public readonly Entry<IfcDistributionPortTypeEnum> PredefinedType;
        public readonly Entry<IfcDistributionSystemEnum> SystemType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionPort;
        }

        
        public 
        IfcDistributionPort(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8, Entry<IfcDistributionPortTypeEnum> predefinedType_9, Entry<IfcDistributionSystemEnum> systemType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10))
        {
            AddToDatabase();
        }
        
        private
        IfcDistributionPort(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8, Entry<IfcDistributionPortTypeEnum> predefinedType_9, Entry<IfcDistributionSystemEnum> systemType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            FlowDirection = flowDirection_8;
            PredefinedType = predefinedType_9;
            SystemType = systemType_10;
        }
        
        public static IfcDistributionPort Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8, Entry<IfcDistributionPortTypeEnum> predefinedType_9, Entry<IfcDistributionSystemEnum> systemType_10)
        {
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcDistributionPort.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcDistributionPort(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10);
        }

        public static (bool, IfcBase) TryDistributionPortFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataString;
            bool success = true;
            dataString = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            dataString = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcFlowDirectionEnum> flowDirection_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcFlowDirectionEnum> from " + dataString);
                flowDirection_8 = new Entry<IfcFlowDirectionEnum>(DataEntry.Null, IfcFlowDirectionEnum.NULL);
            }
            dataString = 8 < data.Count ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcDistributionPortTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum> from " + dataString);
                predefinedType_9 = new Entry<IfcDistributionPortTypeEnum>(DataEntry.Null, IfcDistributionPortTypeEnum.NULL);
            }
            dataString = 9 < data.Count ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcDistributionSystemEnum> systemType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionSystemEnum> from " + dataString);
                systemType_10 = new Entry<IfcDistributionSystemEnum>(DataEntry.Null, IfcDistributionSystemEnum.NULL);
            }
            return (success, new IfcDistributionPort(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8, predefinedType_9, systemType_10));
        }

        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCDISTRIBUTIONPORT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + FlowDirection.ToIfcString() + "," + PredefinedType.ToIfcString() + "," + SystemType.ToIfcString() + ");";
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
            new IfcDistributionPort(other, copiedIfcId, GlobalId, copiedOwnerHistory, copiedName, copiedDescription, copiedObjectType, copiedObjectPlacement, copiedRepresentation, FlowDirection, PredefinedType, SystemType);
        }

        public override bool SameData(IIfcBase item)
        {
            if(item == null)
                return false;
            var other = item as IfcDistributionPort;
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
            var other = item as IfcDistributionPort;
            if(other == null)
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
            if(FlowDirection != other.FlowDirection)
                return false;
            if(PredefinedType != other.PredefinedType)
                return false;
            if(SystemType != other.SystemType)
                return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8, Entry<IfcDistributionPortTypeEnum> predefinedType_9, Entry<IfcDistributionSystemEnum> systemType_10)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            crc.Add((byte)flowDirection_8.Data);
            if (flowDirection_8.Data == DataEntry.Value)
                crc.Add((byte) flowDirection_8.Value);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte) predefinedType_9.Value);
            crc.Add((byte)systemType_10.Data);
            if (systemType_10.Data == DataEntry.Value)
                crc.Add((byte) systemType_10.Value);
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
            crc.Add((byte)FlowDirection.Data);
            if(FlowDirection.Data == DataEntry.Value)
                crc.Add((byte) FlowDirection.Value);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                crc.Add((byte) PredefinedType.Value);
            crc.Add((byte)SystemType.Data);
            if(SystemType.Data == DataEntry.Value)
                crc.Add((byte) SystemType.Value);
            var thisAddOns = (addOns == null) ? null : addOns.TryGetValue(IfcId, out var value) ? value : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
                return false;
            var other = item as IfcDistributionPort;
            if(other == null)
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
            if(FlowDirection != other.FlowDirection) return false;
            if(PredefinedType != other.PredefinedType) return false;
            if(SystemType != other.SystemType) return false;
            var thisDerivedAddons = (thisAddOns == null) ? null : thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
            var itemDerivedAddons = (itemAddOns == null) ? null : itemAddOns.TryGetValue(other.IfcId, out var itemValue) ? itemValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDerivedAddons, thisAddOns, other.Database, itemDerivedAddons, itemAddOns, true);
        }
    }
}
