using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// 8.8.3.24 IfcOpeningElement
    /// Corresponding HTML definition
    /// </summary>
    public sealed class IfcOpeningElement : IfcFeatureElementSubtraction
    {
        #region Constructor
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOpeningElement;
        }

        /// <summary>
        /// The public constructor registers the element. The content hash leaves out GlobalId and
        /// OwnerHistory.
        /// </summary>
        public IfcOpeningElement(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this(database, id,
                  globalId_1, ownerHistory_2,
                  name_3, description_4,
                  objectType_5, objectPlacement_6,
                  representation_7, tag_8,
                  ComputeContentHash(name_3, description_4,
                objectType_5, objectPlacement_6,
                representation_7, tag_8))
        {
            AddToDatabase();
        }

        private IfcOpeningElement(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            uint contentHash) : base(database, id,
                globalId_1, ownerHistory_2,
                name_3, description_4,
                objectType_5, objectPlacement_6,
                representation_7, tag_8,
                contentHash)
        {
        }

        /// <summary>
        /// Elements are identified by GUID, not by content. Spawn throws when the GUID is already
        /// in the database rather than reusing an existing object.
        /// </summary>
        public static IfcOpeningElement Spawn(IfcDatabase db,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception($"IfcOpeningElement.Spawn : database already contains guid {globalId_1.IfcGuid}");
            // New ids follow the current maximum. With a maximum of 41 the element gets 42.
            return new IfcOpeningElement(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2,
                name_3, description_4,
                objectType_5, objectPlacement_6,
                representation_7, tag_8);
        }

        public static (bool Success, IfcBase item) TryOpeningElementFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId, List<string> data)
        {
            bool allOk = true;
            // The GlobalId arrives separately as globalId, so parsing starts at data[1]. Missing
            // trailing attributes are read as "$".
            var dataStr = 1 < data.Count ? data[1] : "$";
            // Each attribute that fails to parse is logged and replaced by a null entry. Parsing
            // continues with the remaining attributes, and Success ends up false while the element
            // is still built.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> ownerHistory_2))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_3))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_4))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectType_5))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectPlacement_6))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> representation_7))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> tag_8))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (allOk, new IfcOpeningElement(database, id,
                globalId, ownerHistory_2,
                name_3, description_4,
                objectType_5, objectPlacement_6,
                representation_7, tag_8));
        }

        #endregion
        #region ToString
        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written as select values, which take the
            // database. GlobalId, OwnerHistory, ObjectPlacement and Representation are written as
            // plain references.
            return $"{IfcId.ToIfcString()}= IFCOPENINGELEMENT({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},"
                + $"{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},"
                + $"{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},"
                + $"{Tag.SelectToIfcString(Database)});";
        }
        #endregion

        #region Quality
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach ( var id in base.ReferencedIfcIds() )
                 yield return id;
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The GlobalId is kept unchanged while every reference is translated through map. The
            // copy registers itself in other through the public constructor.
            var thisId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var _ = new IfcOpeningElement(other, thisId,
                GlobalId, ownerHistory_2,
                name_3, description_4,
                objectType_5, objectPlacement_6,
                representation_7, tag_8);
        }
        /// <summary>
        /// Data equality requires the same GlobalId and OwnerHistory on top of equal content.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item is IfcOpeningElement x)
                if (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
                    return SameContent(x);
            return false;
        }
        /// <summary>
        /// Content equality ignores GlobalId and OwnerHistory. This is the same set of attributes
        /// the content hash covers.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcOpeningElement x)
                if (Name == x.Name && Description == x.Description
                        && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement
                        && Representation == x.Representation && Tag == x.Tag)
                    return true;
            return false;
        }
        /// <summary>
        /// GlobalId and OwnerHistory are left out to match SameContent. Adding either would give
        /// equal-content elements different hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crcToHash = new Crc32();
            crcToHash.Add(name_3);
            crcToHash.Add(description_4);
            crcToHash.Add(objectType_5);
            crcToHash.Add(objectPlacement_6);
            crcToHash.Add(representation_7);
            crcToHash.Add(tag_8);
            return crcToHash.Inverse;
        }

        #endregion

        #region Deep comparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Array.Empty<IfcId>();
        }

        /// <summary>
        /// Deep-hashes the six content attributes and then the add-ons registered against this id.
        /// The order must match DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crcToHash = new Crc32();
            crcToHash.AddDeepHash(Database, Name, addOns);
            crcToHash.AddDeepHash(Database, Description, addOns);
            crcToHash.AddDeepHash(Database, ObjectType, addOns);
            crcToHash.AddDeepHash(Database, ObjectPlacement, addOns);
            crcToHash.AddDeepHash(Database, Representation, addOns);
            crcToHash.AddDeepHash(Database, Tag, addOns);
            var addOnsHere = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnHere) ? addOnHere : null;
            crcToHash.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));
            return crcToHash.Inverse;
        }

        /// <summary>
        /// Checks the same six attributes as DeepHash, then compares the add-on sets of both ids. A
        /// missing entry on either side counts as null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item,
            Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcOpeningElement x))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
                return false;
            var thisAdds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tAdd) ? tAdd : null;
            var otherAdds = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var oAdd) ? oAdd : null;
            return Database.DeepEqualsExpressSet(thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true);
        }
        #endregion
        #region Query
        /// <summary>
        /// Scans every IfcRelFillsElement in the database each time it is enumerated, because the
        /// query is lazy. Relations whose RelatingOpeningElement is unset are skipped.
        /// </summary>
        public IEnumerable<IfcRelFillsElement> HasFillings =>
                Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x)
                .Where(x => x.RelatingOpeningElement.Data == DataEntry.Value && x.RelatingOpeningElement.Value == IfcId);
        #endregion
    }
}
