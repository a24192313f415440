using System;
using System.Linq;
using System.Collections.Generic;
using System.Numerics;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// <para>The building element IfcRoof is a spatial subdivision element that is part of a composite roof. The instances are semantically further defined by the IfcRoofType.</para>
    /// <para>IfcRoof provides a major subdivision of building elements that form a single exterior space enclosing building element. Roofs are not usually bendable in the x-y plane} (except for domed shapes) and are usually not uniform in shape.</para>
    /// <para>IfcRoof wraps an IfcRoofType subtype which is normally valued by the following predefined types:<br/>
    /// FLAT_ROOF<br/>
    /// SHED_ROOF<br/>
    /// GABLE_ROOF<br/>
    /// HIP_ROOF<br/>
    /// HIPPED_GABLE_ROOF<br/>
    /// GAMBREL_ROOF<br/>
    /// MANSARD_ROOF<br/>
    /// BARREL_ROOF<br/>
    /// RAINBOW_ROOF<br/>
    /// BUTTERFLY_ROOF<br/>
    /// PAVILION_ROOF<br/>
    /// DOME_ROOF<br/>
    /// FREEFORM<br/>
    /// USERDEFINED</para>
    /// <para>Definition from IAI: A roof is that part of a building envelope that forms its cover against the open air. The outer surface of the roof is an exterior part of the accommodation of the building. A roof is also a construction that provides for the stability of the building as a whole, or at least for itself, against a variety of influences, such as wind, snow or rain. It offers to the occupants of the building a fixed resistance against the outside air, the wind, the rain, the snow and the sun. It must be able to uphold the worst attacks of these foes and to withstand them for a long period, except from a slight repair now and then.</para>
    /// <para>Usage is as rooting element of a spatial/geometric breakdown structure:<br/>
    /// IfcSite --&gt; IfcBuilding --&gt; IfcBuildingStorey --&gt; IfcRoof --&gt; (IfcRoof, IfcBuildingElementPart)<br/>
    /// Where further roof subdivisions require a decomposition to IfcRoof or IfcBuildingElementPart.</para>
    /// <para>Any building element needs to be related to a materials resource using the IfcRelAssociatesMaterial relationship.</para>
    /// </summary>
    /// <param name="ShapeType">
    /// <para>The shape of the roof.</para>
    /// <para>IfcRoofTypeEnum</para>
    /// </param>
    /// <remarks>
    /// <para>Note that this entity is new in IFC2x2 addendum 2. For IFC2x2 addendum 1 IfcRoof is a conceptual subtype of IfcBuildingElement.</para>
    /// </remarks>
    public sealed class IfcRoof : IfcBuildingElement
    {
        /// <summary>
        /// <para>The shape of the roof.</para>
        /// <para>IfcRoofTypeEnum</para>
        /// </summary>
        public readonly Entry<IfcRoofTypeEnum> ShapeType;
        /// <summary>
        /// Return the IfcClassId (corresponding to the composition type) of this instance, i.e. IfcRoof
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRoof; }
        /// <summary>
        /// <para>The building element IfcRoof is a spatial subdivision element that is part of a composite roof. The instances are semantically further defined by the IfcRoofType.</para>
        /// <para>IfcRoof provides a major subdivision of building elements that form a single exterior space enclosing building element. Roofs are not usually bendable in the x-y plane} (except for domed shapes) and are usually not uniform in shape.</para>
        /// <para>IfcRoof wraps an IfcRoofType subtype which is normally valued by the following predefined types:<br/>
        /// FLAT_ROOF<br/>
        /// SHED_ROOF<br/>
        /// GABLE_ROOF<br/>
        /// HIP_ROOF<br/>
        /// HIPPED_GABLE_ROOF<br/>
        /// GAMBREL_ROOF<br/>
        /// MANSARD_ROOF<br/>
        /// BARREL_ROOF<br/>
        /// RAINBOW_ROOF<br/>
        /// BUTTERFLY_ROOF<br/>
        /// PAVILION_ROOF<br/>
        /// DOME_ROOF<br/>
        /// FREEFORM<br/>
        /// USERDEFINED</para>
        /// <para>Definition from IAI: A roof is that part of a building envelope that forms its cover against the open air. The outer surface of the roof is an exterior part of the accommodation of the building. A roof is also a construction that provides for the stability of the building as a whole, or at least for itself, against a variety of influences, such as wind, snow or rain. It offers to the occupants of the building a fixed resistance against the outside air, the wind, the rain, the snow and the sun. It must be able to uphold the worst attacks of these foes and to withstand them for a long period, except from a slight repair now and then.</para>
        /// <para>Usage is as rooting element of a spatial/geometric breakdown structure:<br/>
        /// IfcSite --&gt; IfcBuilding --&gt; IfcBuildingStorey --&gt; IfcRoof --&gt; (IfcRoof, IfcBuildingElementPart)<br/>
        /// Where further roof subdivisions require a decomposition to IfcRoof or IfcBuildingElementPart.</para>
        /// <para>Any building element needs to be related to a materials resource using the IfcRelAssociatesMaterial relationship.</para>
        /// </summary>
        /// <param name="ShapeType">
        /// <para>The shape of the roof.</para>
        /// <para>IfcRoofTypeEnum</para>
        /// </param>
        /// <remarks>
        /// <para>Note that this entity is new in IFC2x2 addendum 2. For IFC2x2 addendum 1 IfcRoof is a conceptual subtype of IfcBuildingElement.</para>
        /// </remarks>
        public IfcRoof(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> shapeType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9))
        {
            // Only this public constructor registers the instance, and the parser and Spawn both
            // rely on that.
            AddToDatabase();
        }
        /// <summary>
        /// Private constructor, that takes an already computed content hash and does not add the instance to the database.
        /// </summary>
        private IfcRoof(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> shapeType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            // ShapeType is the only attribute held here; the other eight are stored by the base
            // classes.
            ShapeType = shapeType_9;
            }
        /// <summary>
        /// Create a new object of type IfcRoof with given content. Throws, if the database already contains an instance with the given GlobalId.
        /// </summary>
        /// <param name="db">Database within this operation is performed</param>
        /// <param name="globalId_1">Attribute from IfcRoot : Globally unique identifier of the instance</param>
        /// <param name="ownerHistory_2">Attribute from IfcRoot : Ownership history of the instance</param>
        /// <param name="name_3">Attribute from IfcRoot : Name of the instance</param>
        /// <param name="description_4">Attribute from IfcRoot : Descriptive text of the instance</param>
        /// <param name="objectType_5">Attribute from IfcObjectDefinition : Name of the type</param>
        /// <param name="objectPlacement_6">
        /// <para>Attribute from IfcProduct : Position of the product in the world coordinate system</para>
        /// <para>This attribute is optional.</para>
        /// </param>
        /// <param name="representation_7">
        /// <para>Attribute from IfcProduct : Shape description of the product</para>
        /// <para>This attribute is optional.</para>
        /// </param>
        /// <param name="tag_8">Attribute from IfcElement : Key value which is used to identify this entity</param>
        /// <param name="shapeType_9">Attribute from IfcRoof : The shape of the roof.</param>
        public static IfcRoof Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> shapeType_9)
        {
            // Roof identity comes from the GlobalId, so a repeated guid is rejected instead of
            // being reused as content-based Spawn methods do.
            var existing = db.GetIfcIdForGuid(globalId_1);
            if(existing != null)
                throw new Exception($"IfcRoof.Spawn : database already contains guid {globalId_1.IfcGuid}");

            // The new id is one above the current maximum, e.g. a maximum of 99 gives id 100, and
            // the public constructor both registers and returns the roof.
            return new IfcRoof(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9);
        }
        public static (bool Success, IfcBase item) TryRoofFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataStr;
            bool success = true;

            // Parsing begins at index 1 because field 0, the GlobalId, has already been read by
            // the caller and is passed in as globalId_1.
            dataStr = data.Count > 1 ? data[1] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> ownerHistory_2 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                // Every failed field is logged and replaced by a null entry, and parsing
                // continues, so one call reports all bad fields and the roof is still built and
                // registered with Success set to false.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 2 ? data[2] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> name_3 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 3 ? data[3] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> description_4 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 4 ? data[4] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> objectType_5 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 5 ? data[5] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> objectPlacement_6 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 6 ? data[6] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> representation_7 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 7 ? data[7] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> tag_8 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 8 ? data[8] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcRoofTypeEnum> shapeType_9 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRoof {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcRoofTypeEnum> from {dataStr}");
                // A failed shape type falls back to IfcRoofTypeEnum.NULL inside a null entry, so
                // the fallback can still be written back out as unset.
                shapeType_9 = new Entry<IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL);
            }
            return (success, new IfcRoof(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, shapeType_9
            ));
        }
        /// <summary>
        /// The IfcClassName of the instance (i.e. IfcRoof)
        /// </summary>
        public override string ToString() { return $"{IfcId.ToIfcString()}= IFCROOF({(global::ImportIO.ToIfcString(GlobalId))},{(ImportIO.ToIfcString(OwnerHistory))},{(ImportIO.SelectToIfcString(Name, Database))},{(ImportIO.SelectToIfcString(Description, Database))},{(ImportIO.SelectToIfcString(ObjectType, Database))},{(ImportIO.ToIfcString(ObjectPlacement))},{(ImportIO.ToIfcString(Representation))},{(ImportIO.SelectToIfcString(Tag, Database))},{(ImportIO.ToIfcString(ShapeType))});"; }

        /// <summary>
        /// Return all IfcIds that are referenced by this IfcDataStorage
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Copies the current entity to another model
        /// </summary>
        /// <param name="map">The map that contains the references from the this instance model to the target model</param>
        /// <param name="other">The target model</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The map must already hold this roof's id; all seven reference attributes are
            // translated through the same map, so their targets must already have been copied too.
            IfcId idNew = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = NotIfc.ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = NotIfc.ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = NotIfc.ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = NotIfc.ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag_8 = NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
            // GlobalId and ShapeType are copied unchanged, so the copy keeps the source guid in
            // the target model.
            new IfcRoof(other, idNew, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ShapeType);
        }
        /// <summary>
        /// Returns true, if the given instance has both the same GlobalId and the same content (all members except IfcId)
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item is null)
                return false;
            if(!(item is IfcRoof x))
                return false;
            // GlobalId and OwnerHistory are checked only here; SameContent leaves them out, so two
            // roofs with different guids can still have the same content.
            if(GlobalId != x.GlobalId)
                return false;
            if(OwnerHistory != x.OwnerHistory)
                return false;

            return SameContent(x);
        }
        /// <summary>
        /// Returns true, if the given instance has the same content (all members except IfcId)
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is null)
                return false;
            if(!(item is IfcRoof x))
                return false;
            if(Name != x.Name)
                return false;
            if(Description != x.Description)
                return false;
            if(ObjectType != x.ObjectType)
                return false;
            if(ObjectPlacement != x.ObjectPlacement)
                return false;
            if(Representation != x.Representation)
                return false;
            if(Tag != x.Tag)
                return false;
            if(ShapeType != x.ShapeType)
                return false;
            return true;
        }

        /// <summary>
        /// Compute hash code based on content, given by all members except IfcId
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> shapeType_9)
        {
            // The content hash leaves out GlobalId and OwnerHistory, to match SameContent; the
            // fields are added in declaration order, and reordering them changes every stored
            // hash.
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The data state is hashed before the value, and the value only when it is present, so
            // an unset entry does not depend on whatever enum value it holds.
            crc.Add((byte)shapeType_9.Data);
            if(shapeType_9.Data == DataEntry.Value)
                crc.Add((byte)shapeType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Return all IfcIds of entities that reference this entity via multiplicity set
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            
            // The references are hashed through the entities they point to, so equal content under
            // different ids hashes alike; GlobalId and OwnerHistory are left out, as in the
            // content hash.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            // The shape type is hashed in the same way as in ComputeContentHash: state byte first,
            // then the value only when present.
            crc.Add((byte)ShapeType.Data);
            if(ShapeType.Data == DataEntry.Value)
                crc.Add((byte)ShapeType.Value);
            
            var contentAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, contentAddOns, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
                return false;
            if(!(item is IfcRoof o))
                return false;
            
            // Each reference is compared across the two databases by content, and the method
            // returns at the first difference, so later and costlier checks are skipped.
            if(!Database.DeepEquals( Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            if(!Database.DeepEquals( Description, thisAddOns, o.Database, o.Description, itemAddOns))
                return false;
            if(!Database.DeepEquals( ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
                return false;
            if(!Database.DeepEquals( ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
                return false;
            if(!Database.DeepEquals( Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
                return false;
            if(!Database.DeepEquals( Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
                return false;
            
            if(ShapeType != o.ShapeType)
                return false;
            
            // Each side reads its add-ons under its own id from its own map, and a null map on
            // either side gives a null list rather than an early false.
            var thisContentAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisA) ? thisA : null;
            var itemContentAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemA) ? itemA : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisContentAddOns, thisAddOns, o.Database, itemContentAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
