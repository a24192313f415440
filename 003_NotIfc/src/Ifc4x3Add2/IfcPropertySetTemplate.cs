#pragma warning disable CS0219 // Variable is assigned but its value is never used
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// SName : IfcPropertySetTemplate
    /// </summary>
    public sealed class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
    {
        /// <summary>
        /// AName : TemplateType
        /// </summary>
        public readonly Entry<IfcPropertySetTemplateTypeEnum> TemplateType;
        /// <summary>
        /// AName : ApplicableEntity
        /// </summary>
        public readonly Entry<IfcId> ApplicableEntity;
        /// <summary>
        /// AName : HasPropertyTemplates
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertyTemplates;

        /// <summary>
        /// The IfcClassId value of the class
        /// </summary>
        /// <returns>The classId</returns>
        public override IfcClassId ClassId() => IfcClassId.IfcPropertySetTemplate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">The database for this step object</param>
        /// <param name="id">The id of the step object</param>
        /// <param name="globalId_1">GlobalId</param>
        /// <param name="ownerHistory_2">OwnerHistory</param>
        /// <param name="name_3">Name</param>
        /// <param name="description_4">Description</param>
        /// <param name="templateType_5">TemplateType</param>
        /// <param name="applicableEntity_6">ApplicableEntity</param>
        /// <param name="hasPropertyTemplates_7">HasPropertyTemplates</param>
        public IfcPropertySetTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7, ComputeContentHash(name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7))
        {
            // Registration happens after the private constructor has set every field, so the
            // database never holds a half-built template.
            AddToDatabase();
        }

        private IfcPropertySetTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            TemplateType = templateType_5;
            ApplicableEntity = applicableEntity_6;
            HasPropertyTemplates = hasPropertyTemplates_7;
        }

        /// <summary>
        /// Spawns a new <see cref="IfcPropertySetTemplate"/> in the provided database
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="globalId_1">GlobalId</param>
        /// <param name="ownerHistory_2">OwnerHistory</param>
        /// <param name="name_3">Name</param>
        /// <param name="description_4">Description</param>
        /// <param name="templateType_5">TemplateType</param>
        /// <param name="applicableEntity_6">ApplicableEntity</param>
        /// <param name="hasPropertyTemplates_7">HasPropertyTemplates</param>
        /// <returns>The new object</returns>
        public static IfcPropertySetTemplate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
        {
            // A global id may appear only once per database; a duplicate guid throws and nothing
            // is added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcPropertySetTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is the current maximum plus one, so if the maximum is 41 the template
            // gets id 42.
            return new IfcPropertySetTemplate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7);
        }

        /// <summary>
        /// Tries to parse an IfcPropertySetTemplate from an Ifc string
        /// </summary>
        /// <param name="database">The database that the returned object will be part of</param>
        /// <param name="id">The Ifc id that the returned object will have</param>
        /// <param name="globalId_1">globalId_1, Guid</param>
        /// <param name="data">The Ifc string token list (post label)</param>
        /// <returns>success / failure, the object as IfcBase</returns>
        public static (bool, IfcBase) TryPropertySetTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;
            // Index 0 is the global id, parsed by the caller; a missing trailing token counts as
            // "$", the unset marker.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // Each attribute that fails to parse is logged and set to null, and parsing goes
                // on so every error is reported in one pass.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcPropertySetTemplateTypeEnum> templateType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPropertySetTemplateTypeEnum> from " + s);
                // The enum fallback carries the NULL member alongside a null data flag, so no real
                // template type is implied.
                templateType_5 = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Null, IfcPropertySetTemplateTypeEnum.NULL);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableEntity_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableEntity_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                hasPropertyTemplates_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The template is created and registered even after parse errors; the success flag is
            // the only sign of failure.
            return (success, new IfcPropertySetTemplate(database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7));
        }

        /// <summary>
        /// The codified string for this object as it would appear in an Ifc file
        /// </summary>
        /// <returns>The string as it would appear in a file</returns>
        public override string ToString() => 
            ImportIO.ToIfcString(IfcId) + "= " + "IFCPROPERTYSETTEMPLATE" + "(" +
                global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.ToIfcString(TemplateType) + ","
                + ImportIO.SelectToIfcString(ApplicableEntity, Database) + ","
                + ImportIO.ToIfcString(HasPropertyTemplates) + ");";

        /// <summary>
        /// Gets all IfcIds referenced by this object
        /// </summary>
        /// <returns>The Ifc id's</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            // A set ApplicableEntity with a null id is skipped, as are null ids inside
            // HasPropertyTemplates.
            if (ApplicableEntity.Data == DataEntry.Value && !ApplicableEntity.Value.IsNull)
                yield return ApplicableEntity.Value;
            if (HasPropertyTemplates.Data == DataEntry.Value && HasPropertyTemplates.Value != null)
            {
                foreach (var id in HasPropertyTemplates.Value.Where((id) => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Adds a copy of this object to the pameters database
        /// </summary>
        /// <param name="map">The map of id's</param>
        /// <param name="other">The other database (if not null, then add the copied object also to this databse)</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newid = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableEntity_6 = ImportExtensions.IfcIdCopy(ApplicableEntity, map);
            var hasPropertyTemplates_7 = ImportExtensions.IfcIdCopy(HasPropertyTemplates, map);
            // TemplateType is an enum value, not a reference, so it is copied as is while every id
            // attribute is remapped.
            new IfcPropertySetTemplate(other, newid, GlobalId, ownerHistory_2, name_3, description_4, TemplateType, applicableEntity_6, hasPropertyTemplates_7);
        }

        /// <summary>
        /// Comparator
        /// </summary>
        /// <param name="item">The item to be compared</param>
        /// <returns>Whether or not it has the same data</returns>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcPropertySetTemplate pc)
            {
                // Identity fields are checked here; everything else is left to SameContent so the
                // two comparisons stay in step.
                if (GlobalId == pc.GlobalId
                    && OwnerHistory == pc.OwnerHistory)
                    return SameContent(pc);
            }
            return false;
        }

        /// <summary>
        /// Comparator
        /// </summary>
        /// <param name="item">The item to be compared</param>
        /// <returns>Whether or not it has the same content</returns>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcPropertySetTemplate pc)
            {
                // Id attributes are compared as raw ids, so this only makes sense for items in the
                // same database; DeepEquals resolves them instead.
                if (Name == pc.Name
                    && Description == pc.Description
                    && TemplateType == pc.TemplateType
                    && ApplicableEntity == pc.ApplicableEntity)
                    return ImportExtensions.ContentEqualsExpressSet(HasPropertyTemplates, pc.HasPropertyTemplates);
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            // The data flag is hashed before the value, and the value only when it is set, so an
            // unset type and a set type hash differently.
            c.Add((byte)templateType_5.Data);
            if (templateType_5.Data == DataEntry.Value)
            {
                c.Add((byte)templateType_5.Value);
            }
            ImportIO.Add(c, applicableEntity_6);
            // The template list is hashed as a set, so its order does not change the hash, in line
            // with SameContent.
            ImportExtensions.AddExpressSet(c, hasPropertyTemplates_7);
            return c.Inverse;
        }

        /// <summary>
        /// An enumeration of the entities that add on to this one
        /// </summary>
        /// <returns>The list of entities that add on to this one</returns>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Calculates a hash based on the contents of this entity, the entities it refers to, and the entities that add on to those
        /// </summary>
        /// <param name="addOns">The Dictionary of add on entities</param>
        /// <param name="callAsAddOn">Whether or not this function called as an addon</param>
        /// <returns>The calculated deep hash</returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
            // The enum is hashed the same way as in ComputeContentHash, flag first and then the
            // value only when set; keep the two in step.
            hasher.Add((byte)TemplateType.Data);
            if (TemplateType.Data == DataEntry.Value)
            {
                hasher.Add((byte)TemplateType.Value);
            }
            ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableEntity, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertyTemplates, addOns);
            // No map or no entry for this id gives null add-ons, which the set hash still accepts.
            var entityAddOns = addOns != null && addOns.TryGetValue(IfcId, out var foundAddons) ? foundAddons : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, entityAddOns, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="IIfcBase"/> object, have the same data.
        /// </summary>
        /// <param name="thisAddOns">The Dictionary of add on entities for the first item</param>
        /// <param name="item">The second object with which to make the comparison</param>
        /// <param name="itemAddOns">The Dictionary of add on entities for the second item</param>
        /// <param name="callAsAddOn">Whether or not this function called as an addon</param>
        /// <returns>true if the data of the current instance is equal to that of item; otherwise, false</returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcPropertySetTemplate entity))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
            {
                return false;
            }
            
            // TemplateType holds no references, so it is compared directly rather than through the
            // deep helpers.
            if (TemplateType != entity.TemplateType)
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableEntity, thisAddOns, entity.Database, entity.ApplicableEntity, itemAddOns))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertyTemplates, thisAddOns, entity.Database, entity.HasPropertyTemplates, itemAddOns))
            {
                return false;
            }
            
            // Each item's add-ons are looked up under its own id, because equal items in different
            // databases can have different ids.
            var entityAddOnsA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundAddonsA) ? foundAddonsA : null;
            var entityAddOnsB = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var foundAddonsB) ? foundAddonsB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, entityAddOnsA, thisAddOns, entity.Database, entityAddOnsB, itemAddOns, true);
        }

        /// <summary>
        /// Returns the <see cref="IfcRelDefinesByTemplate"/>s that this item is used to define
        /// </summary>
        public IEnumerable<IfcRelDefinesByTemplate> Defines => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByTemplate).Select(x => (IfcRelDefinesByTemplate)x).Where(x => x.RelatingTemplate.Data == DataEntry.Value && x.RelatingTemplate.Value == IfcId);
    }
}
