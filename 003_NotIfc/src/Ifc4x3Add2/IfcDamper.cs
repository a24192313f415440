namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// A damper element. Unlike the geometry types, it carries a GlobalId, and Spawn rejects a
    /// repeated GlobalId instead of reusing an entry with equal content.
    /// </summary>
    public sealed class IfcDamper : IfcFlowController
    {

        // Attributes

        public readonly Entry<IfcDamperTypeEnum> PredefinedType;

        // IfcBase

        /// <summary>
        /// A unique identifier for the IFC type of self.
        /// </summary>
        /// <returns>enum value</returns>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDamper;
        }

        /// <summary>
        /// Internal constructor to create self from a unique IfcId and all necessary associated IFC objects.  Also direct IfcId references can be used as parameter.
        /// </summary>
        /// <param name="database">Required to access the IfcDatabase for local lookups.</param>
        /// <param name="id">A unique id, preferably obtained by calling GetFreeIfcId globally on IfcDatabase or IfcModel.</param>
        /// <param name="globalId_1">IFC-file Express data type: IfcGloballyUniqueId. Can be null.</param>
        /// <param name="ownerHistory_2">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="name_3">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="description_4">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="objectType_5">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="objectPlacement_6">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="representation_7">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="tag_8">IFC-file Express data type: Entry(IfcId). Can be null.</param>
        /// <param name="predefinedType_9">IFC-file Express data type: Entry(IfcDamperTypeEnum). Can be null.</param>
        public IfcDamper(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDamperTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// GlobalId and OwnerHistory go to the base class but are not part of the content hash
        /// passed in here.
        /// </summary>
        private IfcDamper(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDamperTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        public static IfcDamper Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDamperTypeEnum> predefinedType_9)
        {
            // A GlobalId already in the database stops creation with an exception. No
            // content-based reuse is tried.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcDamper.Spawn : database already contains guid " +  globalId_1.IfcGuid);
            }
            // The public constructor registers the instance itself, so no separate AddToDatabase
            // call follows.
            var c = new IfcDamper(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return c;
        }

        /// <summary>
        /// Creates an IfcDamper from data as obtained from an IFC-file.
        /// </summary>
        /// <param name="database">The database in which the IFC object is loaded.</param>
        /// <param name="id">The IfcId value of the new object.</param>
        /// <param name="globalId_1">The unique identifier according to the IFC-file.</param>
        /// <param name="data">List of string values that as they occur in the IFC-file.</param>
        /// <returns>Returns a tuple of success and the newly created self.</returns>
        public static (bool, IfcBase) TryDamperFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool b = true;

            // Index 0 holds the GlobalId, which the caller has already parsed and passed in, so
            // attribute parsing starts at index 1.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Every attribute follows the same rule. A missing value reads as "$", and a failed
            // parse logs a warning, stores a null entry and clears the success flag.
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            // The enum has its own null fallback, IfcDamperTypeEnum.NULL, paired with
            // DataEntry.Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDamperTypeEnum> predefinedType_9))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDamperTypeEnum> from " + s);
                predefinedType_9 = new Entry<IfcDamperTypeEnum>(DataEntry.Null, IfcDamperTypeEnum.NULL);
            }

            // Built and registered even after parse failures, so the caller must check the flag
            // rather than the returned object.
            return (b, new IfcDamper(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// The SPF (Step Physical File) equivalent of the instance.
        /// </summary>
        /// <returns>string that can be used in a STEP physical file (aka SPF, IFC-file).</returns>
        public override string ToString()
        {
            // The write order must match the read order: GlobalId first, then data[1] through
            // data[8]. Name, Description, ObjectType and Tag are written with the database passed
            // in, unlike the other references.
            return ImportIO.ToIfcString(this.IfcId) +
                "= IFCDAMPER(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + 
                ImportIO.ToIfcString(this.OwnerHistory) + "," +
                ImportIO.SelectToIfcString(this.Name,Database) + "," + 
                ImportIO.SelectToIfcString(this.Description,Database) + "," + 
                ImportIO.SelectToIfcString(this.ObjectType,Database) + "," + 
                ImportIO.ToIfcString(this.ObjectPlacement) + "," + 
                ImportIO.ToIfcString(this.Representation) + "," + 
                ImportIO.SelectToIfcString(this.Tag,Database) + "," + 
                ImportIO.ToIfcString(this.PredefinedType) + ");";
        }

        /// <summary>
        /// This method checks which objects (of type IfcComponent) are referenced directly by this IFC object.
        /// </summary>
        /// <returns>A list of directly referenced models`.</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// AddCopyTo is called when a model is copied.  The call comes from the IfcModel.AddCopyTo so before creating a copy, check that IfcModel.
        /// </summary>
        /// <param name="map">The id translation map.</param>
        /// <param name="other">The model to copy this instance to.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference is translated through the id map. GlobalId and PredefinedType carry
            // over unchanged, so the copy keeps the source's GlobalId.
            var copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name = ImportExtensions.IfcIdCopy(Name, map);
            var description = ImportExtensions.IfcIdCopy(Description, map);
            var objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            var objectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var representation = ImportExtensions.IfcIdCopy(Representation, map);
            var tag = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcDamper(other, copyId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
        }

        /// <summary>
        /// Compares data (but not id and identity) with another instance.
        /// </summary>
        /// <param name="item">The instance to compare with.</param>
        /// <returns>Returns true if the types of items match and their data is equal.</returns>
        public override bool SameData(IIfcBase item)
        {
            // Full data equality is GlobalId and OwnerHistory on top of content equality. Two
            // dampers differing only in GlobalId are SameContent but not SameData.
            if (item is IfcDamper _item)
            {
                if (this.GlobalId != _item.GlobalId)
                {
                    return false;
                }
                if (this.OwnerHistory != _item.OwnerHistory)
                {
                    return false;
                }
                return this.SameContent(_item);
            }

            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcDamper _item)
            {
                if (this.Name != _item.Name)
                {
                    return false;
                }
                if (this.Description != _item.Description)
                {
                    return false;
                }
                if (this.ObjectType != _item.ObjectType)
                {
                    return false;
                }
                if (this.ObjectPlacement != _item.ObjectPlacement)
                {
                    return false;
                }
                if (this.Representation != _item.Representation)
                {
                    return false;
                }
                if (this.Tag != _item.Tag)
                {
                    return false;
                }
                if (this.PredefinedType != _item.PredefinedType)
                {
                    return false;
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, matching SameContent, so dampers that differ only
        /// in those fields hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDamperTypeEnum> predefinedType_9)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, objectType_5);
            ImportIO.Add(c, objectPlacement_6);
            ImportIO.Add(c, representation_7);
            ImportIO.Add(c, tag_8);
            // The enum is hashed as its state byte, then its value byte only when a value is
            // present. For example, a null entry adds one byte whatever placeholder it holds,
            // while a set entry adds two bytes.
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                c.Add((byte)predefinedType_9.Value);
            }
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
		}

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            uint r = 0;
            var c = new Crc32();
            // Follows each reference to its content rather than hashing ids. GlobalId and
            // OwnerHistory stay out, as in the content hash.
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
            // The enum is hashed here the same way as in ComputeContentHash, so entries that
            // compare equal also hash equal.
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                c.Add((byte)PredefinedType.Value);
            }
            List<IfcId> addOnList = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out var found))
            {
                addOnList = found;
            }
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            r = c.Inverse;
            return r;
        }

        // now test equality of self itself
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcDamper _item))
            {
                return false;
            }


            // Each reference is compared by the content it points to in its own database, in the
            // same order the deep hash adds them.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _item.Database, _item.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _item.Database, _item.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, _item.Database, _item.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, _item.Database, _item.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, _item.Database, _item.Representation, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, _item.Database, _item.Tag, itemAddOns))
            {
                return false;
            }
            // The enum holds no reference, so direct comparison of state and value is enough.
            if (this.PredefinedType != _item.PredefinedType)
            {
                return false;
            }
            List<IfcId> thisAddOnList = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound))
            {
                thisAddOnList = thisFound;
            }
            List<IfcId> itemAddOnList = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out var itemFound))
            {
                itemAddOnList = itemFound;
            }
            // Reached only when every attribute matches. Equality then depends on the add-ons
            // attached to each damper, looked up by each one's own id.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, _item.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
