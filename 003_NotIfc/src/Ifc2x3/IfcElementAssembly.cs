using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

// This file is generated, do not edit

namespace NotIfc.Ifc2x3
{
    public sealed class IfcElementAssembly : IfcElement
    {
        public readonly Entry<IfcAssemblyPlaceEnum> AssemblyPlace;
        public readonly Entry<IfcElementAssemblyTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElementAssembly;
        }

        public IfcElementAssembly
            (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
            : this
                (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10))
        {
            AddToDatabase();
        }
        
        private IfcElementAssembly
            (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            AssemblyPlace = assemblyPlace_9;
            PredefinedType = predefinedType_10;
        }

        public static IfcElementAssembly Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) 
            {
                throw new Exception("IfcElementAssembly.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcElementAssembly(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10);
        }

        public static (bool,IfcBase) TryElementAssemblyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string tmpStr;
            // handle string data[1] as Entry<IfcId> ownerHistory_2
            tmpStr = (data.Count > 1) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(tmpStr, out ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[2] as Entry<IfcId> name_3
            tmpStr = (data.Count > 2) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(tmpStr, out name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[3] as Entry<IfcId> description_4
            tmpStr = (data.Count > 3) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(tmpStr, out description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[4] as Entry<IfcId> objectType_5
            tmpStr = (data.Count > 4) ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(tmpStr, out objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[5] as Entry<IfcId> objectPlacement_6
            tmpStr = (data.Count > 5) ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(tmpStr, out objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[6] as Entry<IfcId> representation_7
            tmpStr = (data.Count > 6) ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(tmpStr, out representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[7] as Entry<IfcId> tag_8
            tmpStr = (data.Count > 7) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(tmpStr, out tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[8] as Entry<IfcAssemblyPlaceEnum> assemblyPlace_9
            tmpStr = (data.Count > 8) ? data[8] : "$";
            Entry<IfcAssemblyPlaceEnum> assemblyPlace_9;
            if (!ImportIO.TryFromIfcString(tmpStr, out assemblyPlace_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAssemblyPlaceEnum> from " + tmpStr);
                assemblyPlace_9 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
            }
            // handle string data[9] as Entry<IfcElementAssemblyTypeEnum> predefinedType_10
            tmpStr = (data.Count > 9) ? data[9] : "$";
            Entry<IfcElementAssemblyTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(tmpStr, out predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElementAssemblyTypeEnum> from " + tmpStr);
                predefinedType_10 = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL);
            }
            IfcBase ifcObject = new IfcElementAssembly(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10);
            return (ok, ifcObject);
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCELEMENTASSEMBLY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(AssemblyPlace) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            var o_0 = IfcId.IfcIdCopy(map);
            var o_2 = OwnerHistory.IfcIdCopy(map);
            var o_3 = Name.IfcIdCopy(map);
            var o_4 = Description.IfcIdCopy(map);
            var o_5 = ObjectType.IfcIdCopy(map);
            var o_6 = ObjectPlacement.IfcIdCopy(map);
            var o_7 = Representation.IfcIdCopy(map);
            var o_8 = Tag.IfcIdCopy(map);
            new IfcElementAssembly(other, o_0, GlobalId, o_2, o_3, o_4, o_5, o_6, o_7, o_8, AssemblyPlace, PredefinedType);
        }        

        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcElementAssembly typedItem)
            {
                if (GlobalId == typedItem.GlobalId 
                    && OwnerHistory == typedItem.OwnerHistory 
                    && SameContent(typedItem))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcElementAssembly typedItem)
            {
                if (Name == typedItem.Name 
                    && Description == typedItem.Description 
                    && ObjectType == typedItem.ObjectType 
                    && ObjectPlacement == typedItem.ObjectPlacement 
                    && Representation == typedItem.Representation 
                    && Tag == typedItem.Tag 
                    && AssemblyPlace == typedItem.AssemblyPlace 
                    && PredefinedType == typedItem.PredefinedType)
                {
                    return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
        {
            var h = new Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, objectType_5);
            ImportIO.Add(h, objectPlacement_6);
            ImportIO.Add(h, representation_7);
            ImportIO.Add(h, tag_8);
            h.Add((byte)assemblyPlace_9.Data);
            if (assemblyPlace_9.Data == DataEntry.Value)
            {
                h.Add((byte)assemblyPlace_9.Value);
            }
            h.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                h.Add((byte)predefinedType_10.Value);
            }
            return h.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Tag, addOns);
            h.Add((byte)AssemblyPlace.Data);
            if (AssemblyPlace.Data == DataEntry.Value)
            {
                h.Add((byte)AssemblyPlace.Value);
            }
            h.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                h.Add((byte)PredefinedType.Value);
            }
                        var addOnsOfThis = (addOns != null && addOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcElementAssembly itemTyped))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemTyped.Database, itemTyped.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemTyped.Database, itemTyped.Representation, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemTyped.Database, itemTyped.Tag, itemAddOns))
            {
                return false;
            }
            if (AssemblyPlace != itemTyped.AssemblyPlace)
            {
                return false;
            }
            if (PredefinedType != itemTyped.PredefinedType)
            {
                return false;
            }
            
            var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
            var itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var value2)) ? value2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, itemTyped.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
