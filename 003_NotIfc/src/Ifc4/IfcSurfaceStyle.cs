using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;

namespace NotIfc.Ifc4
{
    /// <summary><para>ENTITY IfcSurfaceStyle</para><para><para>MEANING: </para><para>The <em>IfcSurfaceStyle</em> assigns a surface style by a list of geometric surface style properties. For each geometric representation context or domain, one surface style might be given that applies to that context. Being used as a select type both shading and rendering properties are available.</para><para>NOTE Being <em>IfcPresentationStyle</em> the <em>Name</em> attribute defines the actual predefined type. Although, the attribute is stated as optional, it is mandatory and the used names have to correspond to the names given in <em>IfcSurfaceStyleShading</em> and <em>IfcSurfaceStyleRendering</em>. For instance: a <em>Name</em> = ADD can be given if one of the related properties has the <em>Name</em> = ADD. The optional <em>Side</em> attribute indicates which side (positive, negative, or both) of the surface should be styled.</para></para></summary>
    /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>Side</term><term><para>The side of the surface region the surface style should be applied to. The attribute is optional; if not given the surface style applies to both sides. If the attributes are given on objects that can carry them (<em>IfcElement</em> and <em>IfcAnnotation</em>), then the respective <em>Side</em> attribute is used for styling those objects. This attribute is only valid if the surface style is assigned to an object that can produce geometry (e.g. elements or annotations). This also means, that general surface styles can be assigned without the use of the <em>Side</em> property. When used with other representation items, e.g. <em>IfcFacetedBrep</em> representations, then it is the resonsibility of the software receiving the representation item to map the different styles given for the different sides.</para></term></item><item><term>Styles</term><term><para>Referenced styles that describe the appearance and optical properties of the surface style. Mandatory are <em>IfcSurfaceStyleShading</em> for surface properties and thirdparty lighting calculations, and <em>IfcSurfaceStyleRendering</em> for rendering ray tracing calculations.</para></term></item></list></remarks>
    public sealed class IfcSurfaceStyle : IfcPresentationStyle, IIfcPresentationStyleSelect, IIfcBase, System.IEquatable<IIfcBase>
    {
        /// <summary>(2)</summary>
        public readonly Entry<IfcSurfaceSide> Side;
        /// <summary>(3)</summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Styles;

        /// <summary>ENTITY IfcSurfaceStyle</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>Side</term><term><para>The side of the surface region the surface style should be applied to. The attribute is optional; if not given the surface style applies to both sides. If the attributes are given on objects that can carry them (<em>IfcElement</em> and <em>IfcAnnotation</em>), then the respective <em>Side</em> attribute is used for styling those objects. This attribute is only valid if the surface style is assigned to an object that can produce geometry (e.g. elements or annotations). This also means, that general surface styles can be assigned without the use of the <em>Side</em> property. When used with other representation items, e.g. <em>IfcFacetedBrep</em> representations, then it is the resonsibility of the software receiving the representation item to map the different styles given for the different sides.</para></term></item><item><term>Styles</term><term><para>Referenced styles that describe the appearance and optical properties of the surface style. Mandatory are <em>IfcSurfaceStyleShading</em> for surface properties and thirdparty lighting calculations, and <em>IfcSurfaceStyleRendering</em> for rendering ray tracing calculations.</para></term></item></list></remarks>
        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyle;

        /// <summary>ENTITY IfcSurfaceStyle</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>Side</term><term><para>The side of the surface region the surface style should be applied to. The attribute is optional; if not given the surface style applies to both sides. If the attributes are given on objects that can carry them (<em>IfcElement</em> and <em>IfcAnnotation</em>), then the respective <em>Side</em> attribute is used for styling those objects. This attribute is only valid if the surface style is assigned to an object that can produce geometry (e.g. elements or annotations). This also means, that general surface styles can be assigned without the use of the <em>Side</em> property. When used with other representation items, e.g. <em>IfcFacetedBrep</em> representations, then it is the resonsibility of the software receiving the representation item to map the different styles given for the different sides.</para></term></item><item><term>Styles</term><term><para>Referenced styles that describe the appearance and optical properties of the surface style. Mandatory are <em>IfcSurfaceStyleShading</em> for surface properties and thirdparty lighting calculations, and <em>IfcSurfaceStyleRendering</em> for rendering ray tracing calculations.</para></term></item></list></remarks>
        public IfcSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_3)
                 : this(database, id, name_1, side_2, styles_3, ComputeContentHash(name_1, side_2, styles_3)) { AddToDatabase(); }
        /// <summary>ENTITY IfcSurfaceStyle</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>Side</term><term><para>The side of the surface region the surface style should be applied to. The attribute is optional; if not given the surface style applies to both sides. If the attributes are given on objects that can carry them (<em>IfcElement</em> and <em>IfcAnnotation</em>), then the respective <em>Side</em> attribute is used for styling those objects. This attribute is only valid if the surface style is assigned to an object that can produce geometry (e.g. elements or annotations). This also means, that general surface styles can be assigned without the use of the <em>Side</em> property. When used with other representation items, e.g. <em>IfcFacetedBrep</em> representations, then it is the resonsibility of the software receiving the representation item to map the different styles given for the different sides.</para></term></item><item><term>Styles</term><term><para>Referenced styles that describe the appearance and optical properties of the surface style. Mandatory are <em>IfcSurfaceStyleShading</em> for surface properties and thirdparty lighting calculations, and <em>IfcSurfaceStyleRendering</em> for rendering ray tracing calculations.</para></term></item></list></remarks>
        IfcSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_3, uint contentHash)
                 : base(database, id, name_1, contentHash)
        {
            Side = side_2;
            Styles = styles_3;
        }

        /// <summary>ENTITY IfcSurfaceStyle</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>Side</term><term><para>The side of the surface region the surface style should be applied to. The attribute is optional; if not given the surface style applies to both sides. If the attributes are given on objects that can carry them (<em>IfcElement</em> and <em>IfcAnnotation</em>), then the respective <em>Side</em> attribute is used for styling those objects. This attribute is only valid if the surface style is assigned to an object that can produce geometry (e.g. elements or annotations). This also means, that general surface styles can be assigned without the use of the <em>Side</em> property. When used with other representation items, e.g. <em>IfcFacetedBrep</em> representations, then it is the resonsibility of the software receiving the representation item to map the different styles given for the different sides.</para></term></item><item><term>Styles</term><term><para>Referenced styles that describe the appearance and optical properties of the surface style. Mandatory are <em>IfcSurfaceStyleShading</em> for surface properties and thirdparty lighting calculations, and <em>IfcSurfaceStyleRendering</em> for rendering ray tracing calculations.</para></term></item></list></remarks>
        public static IfcSurfaceStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_3)
        {
            var hash = ComputeContentHash(name_1, side_2, styles_3);
            // The probe instance has a null database and a null id so it is built only to be
            // looked up by content; this constructor overload does not call AddToDatabase, so the
            // probe never enters any store.
            var existing = db.ExistingIfcId(new IfcSurfaceStyle(null, IfcId.Null, name_1, side_2, styles_3, hash));
            if (existing != null)
                return (IfcSurfaceStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new entry takes the id one above the current maximum, so ids in a store grow by
            // one per spawned entry.
            var s = new IfcSurfaceStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, side_2, styles_3, hash);
            // The private constructor used here does not register the object, so this explicit
            // call is what puts it into the store; removing it would return an object the database
            // does not know.
            s.AddToDatabase();
            return s;
        }

        public static (bool valid, IfcBase obj) TrySurfaceStyleFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool valid = true;
            string s;
            // Every field is parsed even after an earlier failure so that all unreadable values
            // are reported in one pass; a missing field is treated as "$" and a failed one is
            // replaced by a null entry.
            s = data.Count > 0 ? data[0] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> name_1)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; if (!s.TryFromIfcString(out Entry<IfcSurfaceSide> side_2)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcSurfaceSide> from " + s); side_2 = new Entry<IfcSurfaceSide>(DataEntry.Null, IfcSurfaceSide.NULL); }
            // Styles is read as a list of references resolved against the database, and an
            // unreadable list falls back to an empty collection rather than null.
            s = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_3)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s); styles_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            // The object is built and added to the database even when valid is false; the flag
            // only tells the caller that at least one field was replaced.
            return (valid, new IfcSurfaceStyle(database, id, name_1, side_2, styles_3));
        }

        public override string ToString() => IfcId.ToIfcString() + "= IFCSURFACESTYLE(" + Name.SelectToIfcString(Database) + "," + Side.ToIfcString() + "," + Styles.SelectToIfcString(Database) + ");";
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids referenced by the base class, such as Name, come first, then the non-null style
            // ids.
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            // Styles is only walked when it actually holds a value, so an omitted or derived list
            // yields no ids.
            if (Styles.Data == DataEntry.Value && Styles.Value != null)
            {
                foreach (var id in Styles.Value.Where(id => !id.IsNull)) yield return id;
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All ids, including this entry's own, are translated through the map, so the map must
            // already hold entries for every referenced id before this is called.
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var styles_3 = Styles.IfcIdCopy(map);

            // The public constructor registers the copy in the other store, so the result does not
            // need to be kept.
            var obj = new IfcSurfaceStyle(other, id, name_1, Side, styles_3);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are copied into the target first, so the hash and lookup below are
                // computed on target ids rather than on ids of this store.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var styles_3 = Styles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Side holds no reference, so it is passed through unchanged while Name and Styles
                // use their remapped values.
                var hash = ComputeContentHash(name_1, Side, styles_3);
                var existing = target.ExistingIfcId(new IfcSurfaceStyle(null, IfcId.Null, name_1, Side, styles_3, hash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order so that, among several equal
                    // matches, the lowest id is always chosen, matching the choice made in Spawn.
                    foreach (var other in existing.OrderBy(x => x.Id))
                    {
                        var obj = (IfcSurfaceStyle)target.GetObject(other);
                        // The content hash only narrows the search; a deep comparison, including
                        // attached add-ons, decides whether an existing entry really is the same.
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            // Recording the mapping before returning makes later calls for this id
                            // skip all work, because the method starts by checking the map.
                            map.Add(this.IfcId, other);
                            return;
                        }
                    }
                }

                var s = new IfcSurfaceStyle(target, new IfcId(target.MaxIfcId() + 1), name_1, Side, styles_3, hash);
                s.AddToDatabase();
                // The map entry is added only after the new object is registered, so add-ons
                // spawned below can resolve this object through the map.
                map.Add(this.IfcId, s.IfcId);

                // Add-ons are copied only when a new entry was created; when an existing equal
                // entry is reused, the deep comparison already covered its add-ons.
                if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
                    foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // Does not support add-on injections, is not an add-on itself.
        }
        /// <summary>
        /// For this entity data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            // Styles is compared as an unordered set, so two entries listing the same styles in a
            // different order count as the same content.
            if (item is IfcSurfaceStyle typed &&
                Name == typed.Name &&
                Side == typed.Side &&
                Styles.ContentEqualsExpressSet(typed.Styles))
                return true;
            return false;
        }
        /// <summary>
        /// The hash must agree with SameContent: equal content has to give an equal hash, otherwise
        /// the lookup by content would miss a duplicate.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcSurfaceSide> side_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_3)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_1);
            // The presence flag is hashed before the value, so an absent Side and a present Side
            // whose value byte matches the flag still hash differently.
            c.Add((byte)side_2.Data);
            if (side_2.Data == DataEntry.Value)
                c.Add((byte)side_2.Value);
            // Styles is hashed as a set, consistent with the unordered comparison in SameContent.
            ImportExtensions.AddExpressSet(c, styles_3);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Referenced entries are hashed by their content rather than by their ids, so equal
        /// structures in different stores give the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var addOnHash = new Crc32();
            ImportDeepComparison.AddDeepHash(addOnHash, Database, Name, addOns);
            addOnHash.Add((byte)Side.Data);
            if (Side.Data == DataEntry.Value)
                addOnHash.Add((byte)Side.Value);
            ImportDeepComparison.AddDeepHashExpressSet(addOnHash, Database, Styles, addOns);

            // With a null add-on dictionary or no entry for this id, the add-on part is hashed as
            // a null list, so the hash stays defined when no add-ons are tracked.
            var addOnIds = addOns?.TryGetValue(IfcId, out var _hashAddOnIds) == true ? _hashAddOnIds : null;
            // Add-ons are hashed as an unordered set, matching the set comparison at the end of
            // DeepEquals.
            addOnHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

            return addOnHash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSurfaceStyle typed)) return false;
            // Each field is compared across the two stores by following references, so differing
            // ids with equal targets still count as equal.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
            // Side holds no reference, so plain equality is enough.
            if (Side != typed.Side) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, typed.Database, typed.Styles, itemAddOns)) return false;
            // A missing dictionary or a missing entry yields null on either side, and the final
            // set comparison then decides how an absent list compares with an empty one.
            var thisAddOnIds = thisAddOns?.TryGetValue(IfcId, out var _listA) == true ? _listA : null;
            var itemAddOnIds = itemAddOns?.TryGetValue(typed.IfcId, out var _listB) == true ? _listB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, typed.Database, itemAddOnIds, itemAddOns, true);
        }
    }


    /// <summary><para>ENTITY IfcSurfaceStyleLighting</para></summary>
    /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>DiffuseTransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted.  The index names are used to refer to the colour components.</para></term></item><item><term>DiffuseReflectionColour</term><term><para>XYZ colour used to modify the incoming light as it is reflected. The index names are used to refer to the colour components.</para></term></item><item><term>TransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted. The index names are used to refer to the colour components.</para></term></item><item><term>ReflectanceColour</term><term><para>XYZ colour used to modify the incoming light as it is specularly reflected off the direct illumination of the light. The index names are used to refer to the colour components.</para></term></item></list></remarks>
    public sealed class IfcSurfaceStyleLighting : IfcPresentationItem, IIfcSurfaceStyleElementSelect, IIfcBase, System.IEquatable<IIfcBase>
    {
        /// <summary>(1, XYZ)
        /// </summary>
        public readonly Entry<IfcId> DiffuseTransmissionColour;
        /// <summary>(2, XYZ)
        /// </summary>
        public readonly Entry<IfcId> DiffuseReflectionColour;
        /// <summary>(3, XYZ)
        /// </summary>
        public readonly Entry<IfcId> TransmissionColour;
        /// <summary>(4, XYZ)
        /// </summary>
        public readonly Entry<IfcId> ReflectanceColour;

        /// <summary>ENTITY IfcSurfaceStyleLighting</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>DiffuseTransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted.  The index names are used to refer to the colour components.</para></term></item><item><term>DiffuseReflectionColour</term><term><para>XYZ colour used to modify the incoming light as it is reflected. The index names are used to refer to the colour components.</para></term></item><item><term>TransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted. The index names are used to refer to the colour components.</para></term></item><item><term>ReflectanceColour</term><term><para>XYZ colour used to modify the incoming light as it is specularly reflected off the direct illumination of the light. The index names are used to refer to the colour components.</para></term></item></list></remarks>
        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyleLighting;

        /// <summary>ENTITY IfcSurfaceStyleLighting</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>DiffuseTransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted.  The index names are used to refer to the colour components.</para></term></item><item><term>DiffuseReflectionColour</term><term><para>XYZ colour used to modify the incoming light as it is reflected. The index names are used to refer to the colour components.</para></term></item><item><term>TransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted. The index names are used to refer to the colour components.</para></term></item><item><term>ReflectanceColour</term><term><para>XYZ colour used to modify the incoming light as it is specularly reflected off the direct illumination of the light. The index names are used to refer to the colour components.</para></term></item></list></remarks>
        public IfcSurfaceStyleLighting(IfcDatabase database, IfcId id, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4)
                 : this(database, id, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4)) { AddToDatabase(); }
        /// <summary>ENTITY IfcSurfaceStyleLighting</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>DiffuseTransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted.  The index names are used to refer to the colour components.</para></term></item><item><term>DiffuseReflectionColour</term><term><para>XYZ colour used to modify the incoming light as it is reflected. The index names are used to refer to the colour components.</para></term></item><item><term>TransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted. The index names are used to refer to the colour components.</para></term></item><item><term>ReflectanceColour</term><term><para>XYZ colour used to modify the incoming light as it is specularly reflected off the direct illumination of the light. The index names are used to refer to the colour components.</para></term></item></list></remarks>
        IfcSurfaceStyleLighting(IfcDatabase database, IfcId id, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4, uint contentHash)
                 : base(database, id, contentHash)
        {
            DiffuseTransmissionColour = diffuseTransmissionColour_1;
            DiffuseReflectionColour = diffuseReflectionColour_2;
            TransmissionColour = transmissionColour_3;
            ReflectanceColour = reflectanceColour_4;
        }

        /// <summary>ENTITY IfcSurfaceStyleLighting</summary>
        /// <remarks><para>Pre-defined Property Sets</para><para>Not specified.</para><para></para><para>Attributes</para><list type="table"><listheader><term>Name</term><term>Description</term></listheader><item><term>DiffuseTransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted.  The index names are used to refer to the colour components.</para></term></item><item><term>DiffuseReflectionColour</term><term><para>XYZ colour used to modify the incoming light as it is reflected. The index names are used to refer to the colour components.</para></term></item><item><term>TransmissionColour</term><term><para>XYZ colour used to modify the incoming light as it is transmitted. The index names are used to refer to the colour components.</para></term></item><item><term>ReflectanceColour</term><term><para>XYZ colour used to modify the incoming light as it is specularly reflected off the direct illumination of the light. The index names are used to refer to the colour components.</para></term></item></list></remarks>
        public static IfcSurfaceStyleLighting Spawn(IfcDatabase db, Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4)
        {
            var hash = ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4);
            // The probe has a null database and a null id and is built only for the lookup; this
            // constructor overload does not register it.
            var existing = db.ExistingIfcId(new IfcSurfaceStyleLighting(null, IfcId.Null, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, hash));
            if (existing != null)
                return (IfcSurfaceStyleLighting)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var s = new IfcSurfaceStyleLighting(db, new IfcId(db.MaxIfcId() + 1), diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, hash);
            // The private constructor does not register the object, so this call is what adds it
            // to the store.
            s.AddToDatabase();
            return s;
        }

        public static (bool valid, IfcBase obj) TrySurfaceStyleLightingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool valid = true;
            string s;
            // All four colour fields are parsed even after a failure so that every bad value is
            // reported; a missing field counts as "$" and a failed one becomes a null entry.
            s = data.Count > 0 ? data[0] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> diffuseTransmissionColour_1)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); diffuseTransmissionColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> diffuseReflectionColour_2)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); diffuseReflectionColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> transmissionColour_3)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); transmissionColour_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> reflectanceColour_4)) { valid = false; Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); reflectanceColour_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // The object is registered even when valid is false; the flag only reports that some
            // field was replaced.
            return (valid, new IfcSurfaceStyleLighting(database, id, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4));
        }

        public override string ToString() => IfcId.ToIfcString() + "= IFCSURFACESTYLELIGHTING(" + DiffuseTransmissionColour.ToIfcString() + "," + DiffuseReflectionColour.ToIfcString() + "," + TransmissionColour.ToIfcString() + "," + ReflectanceColour.ToIfcString() + ");";
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId id;
            // Only present, non-null colour references are reported, so omitted colours add
            // nothing.
            if (DiffuseTransmissionColour.Data == DataEntry.Value) { id = DiffuseTransmissionColour.Value; if (!id.IsNull) yield return DiffuseTransmissionColour.Value; }
            if (DiffuseReflectionColour.Data == DataEntry.Value) { id = DiffuseReflectionColour.Value; if (!id.IsNull) yield return DiffuseReflectionColour.Value; }
            if (TransmissionColour.Data == DataEntry.Value) { id = TransmissionColour.Value; if (!id.IsNull) yield return TransmissionColour.Value; }
            if (ReflectanceColour.Data == DataEntry.Value) { id = ReflectanceColour.Value; if (!id.IsNull) yield return ReflectanceColour.Value; }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this entry's own id, is translated through the map, which
            // must therefore already cover them.
            var id = IfcId.IfcIdCopy(map);
            var diffuseTransmissionColour_1 = DiffuseTransmissionColour.IfcIdCopy(map);
            var diffuseReflectionColour_2 = DiffuseReflectionColour.IfcIdCopy(map);
            var transmissionColour_3 = TransmissionColour.IfcIdCopy(map);
            var reflectanceColour_4 = ReflectanceColour.IfcIdCopy(map);

            // The public constructor registers the copy in the other store, so the local variable
            // is not used further.
            var obj = new IfcSurfaceStyleLighting(other, id, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // All four colour references are copied into the target first, so the duplicate
                // lookup below works on target ids.
                var diffuseTransmissionColour_1 = DiffuseTransmissionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var diffuseReflectionColour_2 = DiffuseReflectionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var transmissionColour_3 = TransmissionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var reflectanceColour_4 = ReflectanceColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hash = ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4);
                var existing = target.ExistingIfcId(new IfcSurfaceStyleLighting(null, IfcId.Null, diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, hash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order so that the lowest equal id is
                    // always reused.
                    foreach (var other in existing.OrderBy(x => x.Id))
                    {
                        var obj = (IfcSurfaceStyleLighting)target.GetObject(other);
                        // A matching hash is not enough; the deep comparison confirms that the
                        // candidate really has the same content and add-ons.
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            // The mapping is recorded before returning, so a later call for this
                            // id stops at the first check.
                            map.Add(this.IfcId, other);
                            return;
                        }
                    }
                }

                var s = new IfcSurfaceStyleLighting(target, new IfcId(target.MaxIfcId() + 1), diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4, hash);
                s.AddToDatabase();
                // The mapping is added after registration so that add-ons spawned next can find
                // this object.
                map.Add(this.IfcId, s.IfcId);

                // Add-ons are carried over only for a newly created entry.
                if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
                    foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // Does not support add-on injections, is not an add-on itself.
        }
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            // Colours are compared field by field in their fixed order; unlike the style list,
            // positions matter here.
            if (item is IfcSurfaceStyleLighting typed &&
                DiffuseTransmissionColour == typed.DiffuseTransmissionColour &&
                DiffuseReflectionColour == typed.DiffuseReflectionColour &&
                TransmissionColour == typed.TransmissionColour &&
                ReflectanceColour == typed.ReflectanceColour)
                return true;
            return false;
        }
        /// <summary>
        /// The fields are hashed in the same order as SameContent compares them, so equal content
        /// always gives an equal hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> diffuseTransmissionColour_1, Entry<IfcId> diffuseReflectionColour_2, Entry<IfcId> transmissionColour_3, Entry<IfcId> reflectanceColour_4)
        {
            var c = new Crc32();
            ImportIO.Add(c, diffuseTransmissionColour_1);
            ImportIO.Add(c, diffuseReflectionColour_2);
            ImportIO.Add(c, transmissionColour_3);
            ImportIO.Add(c, reflectanceColour_4);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Colour references are hashed by the content they point to, so equal structures in
        /// different stores hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var addOnHash = new Crc32();
            ImportDeepComparison.AddDeepHash(addOnHash, Database, DiffuseTransmissionColour, addOns);
            ImportDeepComparison.AddDeepHash(addOnHash, Database, DiffuseReflectionColour, addOns);
            ImportDeepComparison.AddDeepHash(addOnHash, Database, TransmissionColour, addOns);
            ImportDeepComparison.AddDeepHash(addOnHash, Database, ReflectanceColour, addOns);

            // With no add-on dictionary or no entry for this id, a null list is hashed, so the
            // result is still defined.
            var addOnIds = addOns?.TryGetValue(IfcId, out var _hashAddOnIds) == true ? _hashAddOnIds : null;
            addOnHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

            return addOnHash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSurfaceStyleLighting typed)) return false;
            // The fields are compared in the same order as they are hashed, with the cheap type
            // checks done first.
            if (!ImportDeepComparison.DeepEquals(Database, DiffuseTransmissionColour, thisAddOns, typed.Database, typed.DiffuseTransmissionColour, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, DiffuseReflectionColour, thisAddOns, typed.Database, typed.DiffuseReflectionColour, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TransmissionColour, thisAddOns, typed.Database, typed.TransmissionColour, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ReflectanceColour, thisAddOns, typed.Database, typed.ReflectanceColour, itemAddOns)) return false;
            // A missing dictionary or entry gives null here, and the final set comparison settles
            // add-on equality.
            var thisAddOnIds = thisAddOns?.TryGetValue(IfcId, out var _listA) == true ? _listA : null;
            var itemAddOnIds = itemAddOns?.TryGetValue(typed.IfcId, out var _listB) == true ? _listB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, typed.Database, itemAddOnIds, itemAddOns, true);
        }
    }
}
