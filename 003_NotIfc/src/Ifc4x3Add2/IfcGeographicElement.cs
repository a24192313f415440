#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcGeographicElement :
        IfcElement
    {
        public readonly Entry<IfcGeographicElementTypeEnum> PredefinedType; // = IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeographicElement;
        }

        public IfcGeographicElement(
            IfcDatabase? database, IfcId id,
            Obtevia.QGuid globalId_1, // IN(IfcRoot,GlobalId) : IfcGloballyUniqueId
            Entry<IfcId> ownerHistory_2, // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
            Entry<IfcId> name_3, // IN(IfcRoot,Name) : IfcLabel
            Entry<IfcId> description_4, // IN(IfcRoot,Description) : IfcText
            Entry<IfcId> objectType_5, // IN(IfcObject,ObjectType) : IfcLabel
            Entry<IfcId> objectPlacement_6, // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            Entry<IfcId> representation_7, // IN(IfcProduct,Representation) : IfcProductRepresentation
            Entry<IfcId> tag_8, // IN(IfcElement,Tag) : IfcIdentifier
            Entry<IfcGeographicElementTypeEnum> predefinedType_9) // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
            : this(database, id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9,
                ComputeContentHash(
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9))
        {
            AddToDatabase();
        }

        private IfcGeographicElement(
            IfcDatabase? database, IfcId id,
            Obtevia.QGuid globalId_1, // IN(IfcRoot,GlobalId) : IfcGloballyUniqueId
            Entry<IfcId> ownerHistory_2, // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
            Entry<IfcId> name_3, // IN(IfcRoot,Name) : IfcLabel
            Entry<IfcId> description_4, // IN(IfcRoot,Description) : IfcText
            Entry<IfcId> objectType_5, // IN(IfcObject,ObjectType) : IfcLabel
            Entry<IfcId> objectPlacement_6, // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            Entry<IfcId> representation_7, // IN(IfcProduct,Representation) : IfcProductRepresentation
            Entry<IfcId> tag_8, // IN(IfcElement,Tag) : IfcIdentifier
            Entry<IfcGeographicElementTypeEnum> predefinedType_9, // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
            uint contentHash)
            : base(database, id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        public static IfcGeographicElement Spawn(IfcDatabase? db,
            Obtevia.QGuid globalId_1, // IN(IfcRoot,GlobalId) : IfcGloballyUniqueId
            Entry<IfcId> ownerHistory_2, // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
            Entry<IfcId> name_3, // IN(IfcRoot,Name) : IfcLabel
            Entry<IfcId> description_4, // IN(IfcRoot,Description) : IfcText
            Entry<IfcId> objectType_5, // IN(IfcObject,ObjectType) : IfcLabel
            Entry<IfcId> objectPlacement_6, // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            Entry<IfcId> representation_7, // IN(IfcProduct,Representation) : IfcProductRepresentation
            Entry<IfcId> tag_8, // IN(IfcElement,Tag) : IfcIdentifier
            Entry<IfcGeographicElementTypeEnum> predefinedType_9) // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
        {
            var existingIfcId = db.GetIfcIdForGuid(globalId_1);
            if (existingIfcId.HasValue)
            {
                throw new Exception($"IfcGeographicElement.Spawn : database already contains guid {globalId_1.IfcGuid}");
            }

            return new IfcGeographicElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        public static (bool ok, IfcBase spawn) TryGeographicElementFromIfcString(IfcDatabase? database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var check = true;

            string ifcString;

            ifcString = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2; // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
            if (!ImportIO.TryFromIfcString(ifcString, out ownerHistory_2))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3; // IN(IfcRoot,Name) : IfcLabel
            if (!ImportIO.TryFromIfcString(ifcString, out name_3))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4; // IN(IfcRoot,Description) : IfcText
            if (!ImportIO.TryFromIfcString(ifcString, out description_4))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5; // IN(IfcObject,ObjectType) : IfcLabel
            if (!ImportIO.TryFromIfcString(ifcString, out objectType_5))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6; // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            if (!ImportIO.TryFromIfcString(ifcString, out objectPlacement_6))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7; // IN(IfcProduct,Representation) : IfcProductRepresentation
            if (!ImportIO.TryFromIfcString(ifcString, out representation_7))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8; // IN(IfcElement,Tag) : IfcIdentifier
            if (!ImportIO.TryFromIfcString(ifcString, out tag_8))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 8 < data.Count ? data[8] : "$";
            Entry<IfcGeographicElementTypeEnum> predefinedType_9; // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
            if (!ImportIO.TryFromIfcString(ifcString, out predefinedType_9))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcGeographicElementTypeEnum> from {ifcString}");
                predefinedType_9 = new Entry<IfcGeographicElementTypeEnum>(DataEntry.Null, IfcGeographicElementTypeEnum.NULL);
            }

            return (check, new IfcGeographicElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            return //
                $"{ImportIO.ToIfcString(IfcId)}= IFCGEOGRAPHICELEMENT(" +
                $"{(global::ImportIO.ToIfcString(GlobalId))}," +
                $"{ImportIO.ToIfcString(OwnerHistory)}," +
                $"{ImportIO.SelectToIfcString(Name, Database)}," +
                $"{ImportIO.SelectToIfcString(Description, Database)}," +
                $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
                $"{ImportIO.ToIfcString(ObjectPlacement)}," +
                $"{ImportIO.ToIfcString(Representation)}," +
                $"{ImportIO.SelectToIfcString(Tag, Database)}," +
                $"{ImportIO.ToIfcString(PredefinedType)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId>? map, IfcDatabase? other)
        {
            var ifcId_primary = this.IfcId.IfcIdCopy(map);
            var globalId_1 = this.GlobalId;
            var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map); // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
            var name_3 = this.Name.IfcIdCopy(map); // IN(IfcRoot,Name) : IfcLabel
            var description_4 = this.Description.IfcIdCopy(map); // IN(IfcRoot,Description) : IfcText
            var objectType_5 = this.ObjectType.IfcIdCopy(map); // IN(IfcObject,ObjectType) : IfcLabel
            var objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map); // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            var representation_7 = this.Representation.IfcIdCopy(map); // IN(IfcProduct,Representation) : IfcProductRepresentation
            var tag_8 = this.Tag.IfcIdCopy(map); // IN(IfcElement,Tag) : IfcIdentifier
            var predefinedType_9 = this.PredefinedType; // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum

            var ifcGeographicElement = new IfcGeographicElement(other, ifcId_primary,
                globalId_1,
                ownerHistory_2, // IN(IfcRoot,OwnerHistory) : IfcOwnerHistory
                name_3, // IN(IfcRoot,Name) : IfcLabel
                description_4, // IN(IfcRoot,Description) : IfcText
                objectType_5, // IN(IfcObject,ObjectType) : IfcLabel
                objectPlacement_6, // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
                representation_7, // IN(IfcProduct,Representation) : IfcProductRepresentation
                tag_8, // IN(IfcElement,Tag) : IfcIdentifier
                predefinedType_9); // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
        }

        public override bool SameData(IIfcBase item)
        {
            if (item is IfcGeographicElement other)
            {
                if (this.GlobalId != other.GlobalId) return false;
                if (this.OwnerHistory != other.OwnerHistory) return false;
                return SameContent(other);
            }
            return false;
        }

        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcGeographicElement other)
            {
                if (this.Name != other.Name) return false;
                if (this.Description != other.Description) return false;
                if (this.ObjectType != other.ObjectType) return false;
                if (this.ObjectPlacement != other.ObjectPlacement) return false;
                if (this.Representation != other.Representation) return false;
                if (this.Tag != other.Tag) return false;
                if (this.PredefinedType != other.PredefinedType) return false;

                return true;
            }
            return false;
        }

        static uint ComputeContentHash(
            Entry<IfcId> name_3, // IN(IfcRoot,Name) : IfcLabel
            Entry<IfcId> description_4, // IN(IfcRoot,Description) : IfcText
            Entry<IfcId> objectType_5, // IN(IfcObject,ObjectType) : IfcLabel
            Entry<IfcId> objectPlacement_6, // IN(IfcProduct,ObjectPlacement) : IfcObjectPlacement
            Entry<IfcId> representation_7, // IN(IfcProduct,Representation) : IfcProductRepresentation
            Entry<IfcId> tag_8, // IN(IfcElement,Tag) : IfcIdentifier
            Entry<IfcGeographicElementTypeEnum> predefinedType_9) // IN(IfcGeographicElement,PredefinedType) : IfcGeographicElementTypeEnum
        {
            var crc32 = new Obtevia.Crc32();

            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);

            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, this.Name, addOns);
            crc32.AddDeepHash(Database, this.Description, addOns);
            crc32.AddDeepHash(Database, this.ObjectType, addOns);
            crc32.AddDeepHash(Database, this.ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, this.Representation, addOns);
            crc32.AddDeepHash(Database, this.Tag, addOns);
            crc32.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) crc32.Add((byte)this.PredefinedType.Value);
            var set = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
            crc32.Add(Database.DeepHashExpressSet(set, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns,
            IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcGeographicElement other)) return false;

            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (this.PredefinedType != other.PredefinedType) return false;

            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
            return this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
}
