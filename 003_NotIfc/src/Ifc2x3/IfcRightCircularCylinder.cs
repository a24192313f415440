using System;
using System.Linq;
using System.Collections.Generic;
using System.Numerics;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// <para>An IfcRightCircularCylinder is a primitive CSG solid describing a generalised cylindrical with a right circular profile.</para>
    /// <para>Remarks<br/>
    /// The IfcRightCircularCylinder is positioned by its local coordinate system defining the Position attribute, which is inherited from IfcGeometricRepresentationItem :
    /// Z (Axis attribute of IfcAxis2Placement3D) is the axis centroidal to the cylinder
    /// X (RefDirection attribute of IfcAxis2Placement3D) the local X direction  as placed (named XAxis)<br/>
    /// X and Z are orthonormalised within the Position attribute definition. Y is the cross product of Z and X axes (named YAxis) and is not stored explicitly, but is implied by the use of a right-handed coordinate system.
    /// </para>    
    /// </summary>
    /// <param name="Height">
    /// <para>The extrusion height of the cylinder. The extrusion direction is parallel to the Z Axis of the local Position coordinates</para>
    /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
    /// </param>
    /// <param name="Radius">
    /// <para>The radius of the cylinder which extrudes 'height' distance in the Z Axis direction.</para>
    /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
    /// </param>
    /// <remarks>
    /// <para>IfcRightCircularCylinder is a subtype of IfcCsgPrimitive3D. A cylinder (with right circular profile) is required to be instantiated always by use of IfcRightCircularCylinder</para>
    /// <para>The circular profile of radius R is centered at the origin of the local placement coordinate system and it is placed orthogonal to the Z-Axis of the Position coordinate system.<br/>
    /// IfcRightCircularCylinder is a primitive solid with definition of its attributes Height and Radius.<br/>
    /// <br/>
    /// NOTE 1 For parameterization it is recommended to utilise the Local coordinate system of the object rather than the World coordinate system. The Local system is modified during placement and translated to the World coordinate system, while the Position coordinate system remains the same.<br/>
    /// NOTE 2 As cylinder with right circular profile is defined by the subtype constraint all its style and dimensional attributes are determined by its base type attributes. These attributes are therefore not restated at the subtype level, such as XLength etc.<br/>
    /// NOTE 3 Example usage is defined in IFC Technical Guide (12.14 How to model CSG shapes). IFC4 implementers should refer to IfcSimpleSweptDisplacementArea for alternatives.<br/>
    /// <br/>
    /// COORDINATE System of IfcRightCircularCylinder<br/>
    /// The definition of the primitive is realised by connecting a circular profile to a line in the direction of the positive Z axis of the local coordinate system. The line length is interpreted as the Height measure.<br/>
    /// The radius is a positive radius measure, with values greater than zero required.</para>
    /// </remarks>
    public sealed class IfcRightCircularCylinder : IfcCsgPrimitive3D
    {
        /// <summary>
        /// <para>The extrusion height of the cylinder. The extrusion direction is parallel to the Z Axis of the local Position coordinates</para>
        /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
        /// </summary>
        public readonly Entry<double> Height;
        /// <summary>
        /// <para>The radius of the cylinder which extrudes 'height' distance in the Z Axis direction.</para>
        /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
        /// </summary>
        public readonly Entry<double> Radius;
        /// <summary>
        /// Return the IfcClassId (corresponding to the composition type) of this instance, i.e. IfcRightCircularCylinder
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRightCircularCylinder; }
        /// <summary>
        /// <para>An IfcRightCircularCylinder is a primitive CSG solid describing a generalised cylindrical with a right circular profile.</para>
        /// <para>Remarks<br/>
        /// The IfcRightCircularCylinder is positioned by its local coordinate system defining the Position attribute, which is inherited from IfcGeometricRepresentationItem :
        /// Z (Axis attribute of IfcAxis2Placement3D) is the axis centroidal to the cylinder
        /// X (RefDirection attribute of IfcAxis2Placement3D) the local X direction  as placed (named XAxis)<br/>
        /// X and Z are orthonormalised within the Position attribute definition. Y is the cross product of Z and X axes (named YAxis) and is not stored explicitly, but is implied by the use of a right-handed coordinate system.
        /// </para>
        /// </summary>
        /// <param name="Height">
        /// <para>The extrusion height of the cylinder. The extrusion direction is parallel to the Z Axis of the local Position coordinates</para>
        /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
        /// </param>
        /// <param name="Radius">
        /// <para>The radius of the cylinder which extrudes 'height' distance in the Z Axis direction.</para>
        /// <para>IfcPositiveLengthMeasure (see IfcMeasureResource)</para>
        /// </param>
        /// <remarks>
        /// <para>IfcRightCircularCylinder is a subtype of IfcCsgPrimitive3D. A cylinder (with right circular profile) is required to be instantiated always by use of IfcRightCircularCylinder</para>
        /// <para>The circular profile of radius R is centered at the origin of the local placement coordinate system and it is placed orthogonal to the Z-Axis of the Position coordinate system.<br/>
        /// IfcRightCircularCylinder is a primitive solid with definition of its attributes Height and Radius.<br/>
        /// <br/>
        /// NOTE 1 For parameterization it is recommended to utilise the Local coordinate system of the object rather than the World coordinate system. The Local system is modified during placement and translated to the World coordinate system, while the Position coordinate system remains the same.<br/>
        /// NOTE 2 As cylinder with right circular profile is defined by the subtype constraint all its style and dimensional attributes are determined by its base type attributes. These attributes are therefore not restated at the subtype level, such as XLength etc.<br/>
        /// NOTE 3 Example usage is defined in IFC Technical Guide (12.14 How to model CSG shapes). IFC4 implementers should refer to IfcSimpleSweptDisplacementArea for alternatives.<br/>
        /// <br/>
        /// COORDINATE System of IfcRightCircularCylinder<br/>
        /// The definition of the primitive is realised by connecting a circular profile to a line in the direction of the positive Z axis of the local coordinate system. The line length is interpreted as the Height measure.<br/>
        /// The radius is a positive radius measure, with values greater than zero required.</para>
        /// </remarks>
        public IfcRightCircularCylinder(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3) : this(database, id, position_1, height_2, radius_3, ComputeContentHash(position_1, height_2, radius_3))
        {
            // Only this public constructor registers the instance; the private overload leaves it
            // out of the database, so callers that build probe objects use that one instead.
            AddToDatabase();
        }
        /// <summary>
        /// Private constructor, that takes an already computed content hash and does not add the instance to the database.
        /// </summary>
        private IfcRightCircularCylinder(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3, uint contentHash) : base(database, id, position_1, contentHash)
        {
            // Height and Radius are stored as given; the constructor checks neither sign nor
            // presence, so a parsed null or non-positive value reaches the model unchanged.
            Height = height_2;
            Radius = radius_3;
            }
        public static IfcRightCircularCylinder Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3)
        {
            // The hash is computed once and handed to both the probe and the stored instance, so
            // the two always carry the same content hash for the lookup.
            uint hash = ComputeContentHash(position_1, height_2, radius_3);
            // The probe is built with a null database and IfcId.Null so it is never registered; it
            // exists only to ask the database for instances with equal content.
            var existing = db.ExistingIfcId(new IfcRightCircularCylinder(null, IfcId.Null, position_1, height_2, radius_3, hash));
            // When one or more instances with equal content exist, the lowest id among them is
            // reused instead of adding a duplicate, e.g. matches with ids 12 and 7 return the
            // entity with id 7.
            if(existing != null)
                return (IfcRightCircularCylinder)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // A new id is one above the current maximum, e.g. a maximum of 41 gives id 42;
            // registration happens in the next line because the private constructor does not add
            // the instance.
            var s = new IfcRightCircularCylinder(db, new IfcId(db.MaxIfcId() + 1), position_1, height_2, radius_3, hash);
            s.AddToDatabase();
            return s;
        }
        /// <summary>
        /// The guid argument is not used, because this entity has no GlobalId; the parameter keeps
        /// the signature shared with the other parsers.
        /// </summary>
        public static (bool Success, IfcBase item) TryRightCircularCylinderFromIfcString(IfcDatabase database, IfcId id, QGuid ignoredGuid, List<string> data)
        {
            string dataStr;
            bool success = true;

            // A missing field is read as "$", so a record with fewer than three fields still
            // yields an entity, with the absent attributes taken as unset.
            dataStr = data.Count > 0 ? data[0] : "$";
            if (!dataStr.TryFromIfcString(out Entry<IfcId> position_1 ))
            {
                // A failed field is logged, set to a null entry, and parsing goes on, so a single
                // call reports every bad field and still returns an entity, with Success set to
                // false.
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRightCircularCylinder {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = data.Count > 1 ? data[1] : "$";
            if (!dataStr.TryFromIfcString(out Entry<double> height_2 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRightCircularCylinder {id.ToIfcString()} : Cannot parse Entry<double> from {dataStr}");
                height_2 = new Entry<double>(DataEntry.Null, default);
            }
            dataStr = data.Count > 2 ? data[2] : "$";
            if (!dataStr.TryFromIfcString(out Entry<double> radius_3 ))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcRightCircularCylinder {id.ToIfcString()} : Cannot parse Entry<double> from {dataStr}");
                radius_3 = new Entry<double>(DataEntry.Null, default);
            }
            // The public constructor adds the entity to the database even when Success is false,
            // so callers receive an object that is already registered.
            return (success, new IfcRightCircularCylinder(database, id, position_1, height_2, radius_3
            ));
        }
        /// <summary>
        /// The IfcClassName of the instance (i.e. IfcRightCircularCylinder)
        /// </summary>
        public override string ToString() { return $"{IfcId.ToIfcString()}= IFCRIGHTCIRCULARCYLINDER({(ImportIO.ToIfcString(Position))},{(ImportIO.ToIfcString(Height))},{(ImportIO.ToIfcString(Radius))});"; }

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
            // The new id comes from the map, so the map must already hold an entry for this entity
            // before the copy is made.
            IfcId idNew = IfcId.IfcIdCopy(map);
            // Only Position is an entity reference and needs translation through the map; Height
            // and Radius are plain values and are passed through unchanged.
            Entry<IfcId> position_1 = NotIfc.ImportExtensions.IfcIdCopy(Position, map);
            // The result is not stored because the public constructor registers the copy in the
            // other database as a side effect.
            new IfcRightCircularCylinder(other, idNew, position_1, Height, Radius);
        }
        /// <summary>
        /// Returns true, if the given instance has the same content (all members except IfcId)
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Without a GlobalId there is nothing beyond the content to compare, so SameData and
            // SameContent agree for this type.
            return SameContent(item);
        }
        /// <summary>
        /// Returns true, if the given instance has the same content (all members except IfcId)
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is null)
                return false;
            if(!(item is IfcRightCircularCylinder x))
                return false;
            // Position is compared as a reference id, not by the entity it points to; DeepEquals
            // is the comparison that follows the reference.
            if(Position != x.Position)
                return false;
            if(Height != x.Height)
                return false;
            if(Radius != x.Radius)
                return false;
            return true;
        }

        /// <summary>
        /// Compute hash code based on content, given by all members except IfcId
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3)
        {
            // The fields are added in declaration order; changing this order changes every stored
            // content hash, so lookups against existing entities would stop matching.
            Crc32 crc = new Crc32();
            crc.Add(position_1);
            crc.Add(height_2);
            crc.Add(radius_3);
            return crc.Inverse;
        }
        /// <summary>
        /// Return all IfcIds of entities that reference this entity via multiplicity set
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            
            // Position is hashed through the entity it refers to rather than by its id, so equal
            // geometry stored under different ids in two models hashes alike.
            crc.AddDeepHash(Database, Position, addOns);
            
            crc.Add(Height);
            crc.Add(Radius);
            
            // Add-on lists are looked up by this entity's id; a null map or a missing key gives a
            // null list, which is still passed on to be hashed.
            var contentAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, contentAddOns, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
                return false;
            if(!(item is IfcRightCircularCylinder o))
                return false;
            
            // The referenced placement is compared across the two databases with each side's own
            // add-on map, so the ids themselves may differ between models.
            if(!Database.DeepEquals( Position, thisAddOns, o.Database, o.Position, itemAddOns))
                return false;
            
            if(Height != o.Height)
                return false;
            if(Radius != o.Radius)
                return false;
            
            // Each side finds its add-ons under its own id in its own map, and a null list on
            // either side is passed on rather than treated as a mismatch here.
            var thisContentAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisA) ? thisA : null;
            var itemContentAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemA) ? itemA : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisContentAddOns, thisAddOns, o.Database, itemContentAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
