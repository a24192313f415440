using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// A pavement element. It has a globally unique id, so Spawn never reuses an existing instance
    /// and instead refuses a duplicate guid.
    /// </summary>
    public sealed class IfcPavement : global::NotIfc.Ifc4x3Add2.IfcBuiltElement
    {
        /// <summary>
        /// Identification of the predefined types of a pavement element from which the required type is to be selected.
        /// </summary>
        public readonly global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> PredefinedType;

        /// <summary>
        /// Get the class id of this instance.
        /// </summary>
        /// <returns>The class id</returns>
        public override global::NotIfc.Ifc4x3Add2.IfcClassId ClassId()
        {
            return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcPavement;
        }

        /// <summary>
        /// Constructor for IfcPavement.
        /// </summary>
        /// <param name="database">The instance database.</param>
        /// <param name="id">The IfcId of the instance. The value NotIfc.IfcId.Null can be given as IfcId which will generate a unique identifier for the instance.</param>
        /// <param name="globalId_1">Assignment of a globally unique identifier within the entire software world, see IfcGloballyUniqueId.</param>
        /// <param name="ownerHistory_2">Assignment of the information about the current ownership of the object, see IfcOwnerHistory.</param>
        /// <param name="name_3">Optional name of the object, given either by the informal name, or by a classification reference. It might be provided in addition to the ObjectType.</param>
        /// <param name="description_4">Optional description of the object. Further details might be given using the IfcPropertySet(s) that are related to the object.</param>
        /// <param name="objectType_5">Optional type of the object. It might be provided in addition to the IfcTypeObject, or if no IfcTypeObject is available.</param>
        /// <param name="objectPlacement_6">Optional placement (including orientation in 2D or 3D) in space. If no ObjectPlacement is given, the object is placed at the origin of the geometric representation space.</param>
        /// <param name="representation_7">Optional shape representation of the element (including, for example, 'Axis', 'FootPrint' or 'Body' representation).</param>
        /// <param name="tag_8">Optional identifying tag of the element.</param>
        /// <param name="predefinedType_9">Identification of the predefined types of a pavement element from which the required type is to be selected.</param>
        public IfcPavement(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::Obtevia.QGuid globalId_1, global::NotIfc.Entry<global::NotIfc.IfcId> ownerHistory_2, global::NotIfc.Entry<global::NotIfc.IfcId> name_3, global::NotIfc.Entry<global::NotIfc.IfcId> description_4, global::NotIfc.Entry<global::NotIfc.IfcId> objectType_5, global::NotIfc.Entry<global::NotIfc.IfcId> objectPlacement_6, global::NotIfc.Entry<global::NotIfc.IfcId> representation_7, global::NotIfc.Entry<global::NotIfc.IfcId> tag_8, global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> predefinedType_9):
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Only the public constructor registers the instance; the private one only assigns
            // fields.
            AddToDatabase();
        }

        private IfcPavement(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::Obtevia.QGuid globalId_1, global::NotIfc.Entry<global::NotIfc.IfcId> ownerHistory_2, global::NotIfc.Entry<global::NotIfc.IfcId> name_3, global::NotIfc.Entry<global::NotIfc.IfcId> description_4, global::NotIfc.Entry<global::NotIfc.IfcId> objectType_5, global::NotIfc.Entry<global::NotIfc.IfcId> objectPlacement_6, global::NotIfc.Entry<global::NotIfc.IfcId> representation_7, global::NotIfc.Entry<global::NotIfc.IfcId> tag_8, global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Find an instance with same content in the database. If such instance is found it is returned. 
        /// If no instance is found it is created.
        /// </summary>
        /// <param name="db">The instance database.</param>
        /// <param name="globalId_1">Assignment of a globally unique identifier within the entire software world, see IfcGloballyUniqueId.</param>
        /// <param name="ownerHistory_2">Assignment of the information about the current ownership of the object, see IfcOwnerHistory.</param>
        /// <param name="name_3">Optional name of the object, given either by the informal name, or by a classification reference. It might be provided in addition to the ObjectType.</param>
        /// <param name="description_4">Optional description of the object. Further details might be given using the IfcPropertySet(s) that are related to the object.</param>
        /// <param name="objectType_5">Optional type of the object. It might be provided in addition to the IfcTypeObject, or if no IfcTypeObject is available.</param>
        /// <param name="objectPlacement_6">Optional placement (including orientation in 2D or 3D) in space. If no ObjectPlacement is given, the object is placed at the origin of the geometric representation space.</param>
        /// <param name="representation_7">Optional shape representation of the element (including, for example, 'Axis', 'FootPrint' or 'Body' representation).</param>
        /// <param name="tag_8">Optional identifying tag of the element.</param>
        /// <param name="predefinedType_9">Identification of the predefined types of a pavement element from which the required type is to be selected.</param>
        /// <returns>An instance (of IfcPavement) with given content.</returns>
        public static global::NotIfc.Ifc4x3Add2.IfcPavement Spawn(global::NotIfc.Ifc4x3Add2.IfcDatabase db, global::Obtevia.QGuid globalId_1, global::NotIfc.Entry<global::NotIfc.IfcId> ownerHistory_2, global::NotIfc.Entry<global::NotIfc.IfcId> name_3, global::NotIfc.Entry<global::NotIfc.IfcId> description_4, global::NotIfc.Entry<global::NotIfc.IfcId> objectType_5, global::NotIfc.Entry<global::NotIfc.IfcId> objectPlacement_6, global::NotIfc.Entry<global::NotIfc.IfcId> representation_7, global::NotIfc.Entry<global::NotIfc.IfcId> tag_8, global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> predefinedType_9)
        {
            // Pavements are identified by guid, not content, so a guid that already exists is an
            // error rather than a match.
            var existingObj = db.GetIfcIdForGuid(globalId_1);
            if (existingObj != null)
                throw new Exception("IfcPavement.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum. The public constructor adds the instance
            // to the database, so nothing more is needed here.
            var newObj = new global::NotIfc.Ifc4x3Add2.IfcPavement(db, new global::NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return newObj;
        }

        /// <summary>
        /// Side effect-free attempt to make an instance from ifc exchange data in conformance with the schema.
        /// It will never throw an exception but rather the boolean part of the return type signals a successful conversion (true) or not (false).
        /// In case of a non-successful conversion, the instance will be made without setting the non-conforming data entries.
        /// </summary>
        /// <param name="database">The instance database.</param>
        /// <param name="id">The IfcId of the instance. The value NotIfc.IfcId.Null can be given as IfcId which will generate a unique identifier for the instance.</param>
        /// <param name="globalId_1">Assignment of a globally unique identifier within the entire software world, see IfcGloballyUniqueId.</param>
        /// <param name="data">The list of strings with encoded data.</param>
        /// <returns>A boolean and the new instance.</returns>
        public static (Boolean, global::NotIfc.Ifc4x3Add2.IfcBase) TryPavementFromIfcString(global::NotIfc.Ifc4x3Add2.IfcDatabase database, global::NotIfc.IfcId id, global::Obtevia.QGuid globalId_1, global::System.Collections.Generic.List<string> data)
        {
            string s;
            Boolean success = true;
            // Parsing starts at index 1 because field 0 is the global id, which the caller has
            // already parsed and passes in as globalId_1.
            s = 1 < data.Count ? data[1] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // On a parse error the field becomes a null entry, the error is reported and
                // success becomes false, but parsing goes on so every bad field is reported.
                ownerHistory_2 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 2 < data.Count ? data[2] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 3 < data.Count ? data[3] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 4 < data.Count ? data[4] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(s, out objectType_5))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 5 < data.Count ? data[5] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 6 < data.Count ? data[6] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(s, out representation_7))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 7 < data.Count ? data[7] : "$";
            global::NotIfc.Entry<global::NotIfc.IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s, out tag_8))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new global::NotIfc.Entry<global::NotIfc.IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null); // null it
            }

            s = 8 < data.Count ? data[8] : "$";
            global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(s, out predefinedType_9))
            {
                success = false;
                global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPavement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPavementTypeEnum> from " + s);
                // An enum that fails to parse becomes a null entry holding the enum's NULL member.
                predefinedType_9 = new global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum>(global::NotIfc.DataEntry.Null, global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum.NULL); // null it
            }


            // The public constructor adds the instance to the database whatever the success flag
            // says.
            return (success, new global::NotIfc.Ifc4x3Add2.IfcPavement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            return
             ImportIO.ToIfcString(IfcId) + "= IFCPAVEMENT(" + 
            global::ImportIO.ToIfcString(GlobalId) + "," + 
            ImportIO.ToIfcString(OwnerHistory) + "," + 
            ImportIO.SelectToIfcString(Name, Database) + "," + 
            ImportIO.SelectToIfcString(Description, Database) + "," + 
            ImportIO.SelectToIfcString(ObjectType, Database) + "," + 
            ImportIO.ToIfcString(ObjectPlacement) + "," + 
            ImportIO.ToIfcString(Representation) + "," + 
            ImportIO.SelectToIfcString(Tag, Database) + "," + 
            ImportIO.ToIfcString(PredefinedType) +
            ");";
        }

        /// <summary>
        /// Return the sequence of IfcIds that are used as tokens in the instance (not including HasProperties or IsRelatedBy)
        /// </summary>
        public override global::System.Collections.Generic.IEnumerable<global::NotIfc.IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and holds no reference, so only the base class references
            // are returned.
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
        }

        public override void AddCopyTo(global::System.Collections.Generic.Dictionary<global::NotIfc.IfcId, global::NotIfc.IfcId> map, IfcDatabase other)
        {
            // Every id-valued field is mapped into the target database. GlobalId and
            // PredefinedType hold no instance ids and are copied as they are.
            NotIfc.IfcId copyId = IfcId.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyName = Name.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyDescription = Description.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyObjectType = ObjectType.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyRepresentation = Representation.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> copyTag = Tag.IfcIdCopy(map);
            new IfcPavement(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType);
        }

        /// <summary>
        /// Data equality adds the global id and owner history to the content check; SameContent
        /// leaves both out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var p = item as IfcPavement;
            if (p == null)
                return false;

            if (p.GlobalId != GlobalId)
                return false;
            if (p.OwnerHistory != OwnerHistory)
                return false;

            return SameContent(p);
        }

        /// <summary>
        /// Compares the same fields that ComputeContentHash hashes, so instances that compare equal
        /// here also hash equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var p = item as IfcPavement;
            if (p == null)
                return false;

            if (Name != p.Name)
                return false;

            if (Description != p.Description)
                return false;

            if (ObjectType != p.ObjectType)
                return false;

            if (ObjectPlacement != p.ObjectPlacement)
                return false;

            if (Representation != p.Representation)
                return false;

            if (Tag != p.Tag)
                return false;

            if (PredefinedType != p.PredefinedType) return false;

            return true;

        }

        private static uint ComputeContentHash(global::NotIfc.Entry<global::NotIfc.IfcId> name_3, global::NotIfc.Entry<global::NotIfc.IfcId> description_4, global::NotIfc.Entry<global::NotIfc.IfcId> objectType_5, global::NotIfc.Entry<global::NotIfc.IfcId> objectPlacement_6, global::NotIfc.Entry<global::NotIfc.IfcId> representation_7, global::NotIfc.Entry<global::NotIfc.IfcId> tag_8, global::NotIfc.Entry<global::NotIfc.Ifc4x3Add2.IfcPavementTypeEnum> predefinedType_9)
        {
            var hash = new global::Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The entry state is hashed before the value, and the value only when one is present.
            // A null entry and a set value therefore hash differently, and an unused value field
            // can't change the hash.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                hash.Add((byte)predefinedType_9.Value);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Field order and the enum handling must match ComputeContentHash, except that id fields
        /// are hashed by what they refer to.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);

            List<IfcId> tmpThis1;
            // Add-ons of this instance go into the hash, so an add-on that differs changes the
            // deep hash.
            var addOns1 = addOns != null && addOns.TryGetValue(IfcId, out tmpThis1) ? tmpThis1 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns1, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            var p = item as IfcPavement;
            if (p == null)
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, p.Database, p.Name, itemAddOns))
                return false;

            if (!Database.DeepEquals(Description, thisAddOns, p.Database, p.Description, itemAddOns))
                return false;

            if (!Database.DeepEquals(ObjectType, thisAddOns, p.Database, p.ObjectType, itemAddOns))
                return false;

            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, p.Database, p.ObjectPlacement, itemAddOns))
                return false;

            if (!Database.DeepEquals(Representation, thisAddOns, p.Database, p.Representation, itemAddOns))
                return false;

            if (!Database.DeepEquals(Tag, thisAddOns, p.Database, p.Tag, itemAddOns))
                return false;

            // The enum holds no reference, so it is compared directly instead of through the
            // database.
            if (PredefinedType != p.PredefinedType)
                return false;

            List<IfcId> tmpThis1;
            // A missing add-on entry on either side counts as null before the two add-on sets are
            // compared.
            var addon1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out tmpThis1) ? tmpThis1 : null;
            List<IfcId> tmpItem1;
            var addon2 = itemAddOns != null && itemAddOns.TryGetValue(p.IfcId, out tmpItem1) ? tmpItem1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addon1, thisAddOns, p.Database, addon2, itemAddOns, true))
                return false;

            return true;

        }
    }
}
