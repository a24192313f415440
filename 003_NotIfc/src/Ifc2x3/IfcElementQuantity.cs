using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

// This file is generated, do not edit

namespace NotIfc.Ifc2x3
{
    public sealed class IfcElementQuantity : IfcPropertySetDefinition
    {
        public readonly Entry<IfcId> MethodOfMeasurement;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Quantities;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElementQuantity;
        }

        public IfcElementQuantity
            (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6)
            : this
                (database, id, globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6, ComputeContentHash(name_3, description_4, methodOfMeasurement_5, quantities_6))
        {
            AddToDatabase();
        }
        
        private IfcElementQuantity
            (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            MethodOfMeasurement = methodOfMeasurement_5;
            Quantities = quantities_6;
        }

        public static IfcElementQuantity Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) 
            {
                throw new Exception("IfcElementQuantity.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcElementQuantity(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6);
        }

        public static (bool,IfcBase) TryElementQuantityFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string tmpStr;
            // handle string data[1] as Entry<IfcId> ownerHistory_2
            tmpStr = (data.Count > 1) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(tmpStr, out ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[2] as Entry<IfcId> name_3
            tmpStr = (data.Count > 2) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(tmpStr, out name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[3] as Entry<IfcId> description_4
            tmpStr = (data.Count > 3) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(tmpStr, out description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[4] as Entry<IfcId> methodOfMeasurement_5
            tmpStr = (data.Count > 4) ? data[4] : "$";
            Entry<IfcId> methodOfMeasurement_5;
            if (!ImportIO.TryFromIfcString(tmpStr, out methodOfMeasurement_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpStr);
                methodOfMeasurement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // handle string data[5] as Entry<ReadOnlyCollection<IfcId>> quantities_6
            tmpStr = (data.Count > 5) ? data[5] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6;
            if (!ImportIO.TryFromIfcString(tmpStr, out quantities_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementQuantity " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmpStr);
                quantities_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            IfcBase ifcObject = new IfcElementQuantity(database, id, globalId_1, ownerHistory_2, name_3, description_4, methodOfMeasurement_5, quantities_6);
            return (ok, ifcObject);
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCELEMENTQUANTITY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(MethodOfMeasurement, Database) + "," + ImportIO.ToIfcString(Quantities) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (MethodOfMeasurement.Data == DataEntry.Value)
            {
                var v = MethodOfMeasurement.Value;
                if (!v.IsNull) 
                {
                    yield return MethodOfMeasurement.Value;
                }
            }
            if (Quantities.Data == DataEntry.Value && Quantities.Value != null)
            {
                foreach (var id in Quantities.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            var o_0 = IfcId.IfcIdCopy(map);
            var o_2 = OwnerHistory.IfcIdCopy(map);
            var o_3 = Name.IfcIdCopy(map);
            var o_4 = Description.IfcIdCopy(map);
            var o_5 = MethodOfMeasurement.IfcIdCopy(map);
            var o_6 = Quantities.IfcIdCopy(map);
            new IfcElementQuantity(other, o_0, GlobalId, o_2, o_3, o_4, o_5, o_6);
        }        

        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcElementQuantity typedItem)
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
            if (item != null && item is IfcElementQuantity typedItem)
            {
                if (Name == typedItem.Name 
                    && Description == typedItem.Description 
                    && MethodOfMeasurement == typedItem.MethodOfMeasurement 
                    && Quantities.ContentEqualsExpressSet(typedItem.Quantities))
                {
                    return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> methodOfMeasurement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> quantities_6)
        {
            var h = new Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, methodOfMeasurement_5);
            h.AddExpressSet(quantities_6);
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
            ImportDeepComparison.AddDeepHash(h, Database, MethodOfMeasurement, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(h, Database, Quantities, addOns);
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
            if (!(item is IfcElementQuantity itemTyped))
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
            if (!ImportDeepComparison.DeepEquals(Database, MethodOfMeasurement, thisAddOns, itemTyped.Database, itemTyped.MethodOfMeasurement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Quantities, thisAddOns, itemTyped.Database, itemTyped.Quantities, itemAddOns))
            {
                return false;
            }

            var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value1)) ? value1 : null;
            var itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var value2)) ? value2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, itemTyped.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
