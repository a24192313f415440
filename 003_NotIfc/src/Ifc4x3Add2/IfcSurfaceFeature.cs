/*
 * Defines the surface feature entity: the inherited identity and product attributes plus an
 * optional predefined type, registered in an IfcDatabase whenever the public constructor runs. New
 * instances come from Spawn, which refuses a GlobalId already in the database, from the string
 * parser, which turns attribute tokens into entries, or from AddCopyTo. Two hashes serve
 * comparison. The content hash is built from the attributes after GlobalId and OwnerHistory and
 * fixed at construction. The deep hash follows references and add-ons through the database.
 * SameContent and DeepEquals are the matching equality checks.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Obtevia;
    using ifc = NotIfc.Ifc4x3Add2;

    public sealed class IfcSurfaceFeature : IfcFeatureElement
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSurfaceFeature;
        }

        /// <summary>
        /// Held as an Entry so an unset attribute can be told apart from a set enum value; the
        /// hashes check its Data flag before reading Value.
        /// </summary>
        public readonly Entry<IfcSurfaceFeatureTypeEnum> PredefinedType;


        /// <summary>
        /// The content hash leaves out GlobalId and OwnerHistory, so features that differ only in
        /// those hash alike. Every caller of this constructor, Spawn, the parser and AddCopyTo
        /// included, registers the object through AddToDatabase.
        /// </summary>
        public IfcSurfaceFeature(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
            : this(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,  predefinedType_9 ))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash, hands the inherited attributes to the base class and stores
        /// PredefinedType; it does not register the object.
        /// </summary>
        private IfcSurfaceFeature(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        public static IfcSurfaceFeature Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
        {
            // A GlobalId may occur only once per database, so a duplicate throws instead of
            // returning the existing entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcSurfaceFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // The new id is one above the current maximum: with a maximum of 41 the feature gets
            // 42. The public constructor does the registration.
            return new IfcSurfaceFeature(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data holds the GlobalId, which the caller has already parsed into globalId_1,
        /// so reading starts at index 1 and a missing token counts as "$". A token that fails to
        /// parse is logged, clears success and is replaced by a null entry. The object is still
        /// built and registered, so callers must check success.
        /// </summary>
        public static (bool success, IfcBase item) TrySurfaceFeatureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s;

            bool success = true;


            s = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 4 ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 5 ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 6 ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 7 ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
            s = data.Count > 8 ? data[8] : "$";
            // The enum fallback pairs a null data flag with the NULL member.
            if(!ImportIO.TryFromIfcString(s, out Entry<ifc.IfcSurfaceFeatureTypeEnum> predefinedType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSurfaceFeatureTypeEnum> from " + s); predefinedType_9 = new Entry<ifc.IfcSurfaceFeatureTypeEnum>( DataEntry.Null, ifc.IfcSurfaceFeatureTypeEnum.NULL ); }
            return (success, new IfcSurfaceFeature(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
        /// owning database; the other references use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSURFACEFEATURE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString( this.OwnerHistory ) + "," + ImportIO.SelectToIfcString( this.Name, this.Database ) + "," + ImportIO.SelectToIfcString( this.Description, this.Database ) + "," + ImportIO.SelectToIfcString( this.ObjectType, this.Database ) + "," + ImportIO.ToIfcString( this.ObjectPlacement ) + "," + ImportIO.ToIfcString( this.Representation ) + "," + ImportIO.SelectToIfcString( this.Tag, this.Database ) + "," + ImportIO.ToIfcString( this.PredefinedType ) + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and names no other entity, so the base class list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The own id and every reference are renamed through map, while GlobalId and
        /// PredefinedType pass unchanged. The new object registers itself in the other database
        /// through the public constructor, so its reference is not kept.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = this.Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
            new IfcSurfaceFeature(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match before the content check, because SameContent
        /// leaves them out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item != null)
            {
                var v = item as IfcSurfaceFeature;
                if (v != null)
                {
                    if(this.GlobalId == v.GlobalId)
                        if(this.OwnerHistory == v.OwnerHistory)
                            return this.SameContent(v);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares exactly the attributes that feed ComputeContentHash, so features equal here
        /// share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item != null)
            {
                var v = item as IfcSurfaceFeature;
                if (v != null)
                {
                    if(this.Name == v.Name)
                        if(this.Description == v.Description)
                            if(this.ObjectType == v.ObjectType)
                                if(this.ObjectPlacement == v.ObjectPlacement)
                                    if(this.Representation == v.Representation)
                                        if(this.Tag == v.Tag)
                                            if(this.PredefinedType == v.PredefinedType)
                                                return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add( name_3 );
            crc.Add( description_4 );
            crc.Add( objectType_5 );
            crc.Add( objectPlacement_6 );
            crc.Add( representation_7 );
            crc.Add( tag_8 );
            // The Data flag is added every time, the enum value only when one is set, so a null
            // entry hashes the same whatever its Value holds.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// A surface feature is an add-on to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference goes through AddDeepHash with the database and
        /// the add-on map instead of being added as a plain entry. PredefinedType is hashed as in
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 r = new Crc32();
            r.AddDeepHash(this.Database, this.Name, addOns );
            r.AddDeepHash(this.Database, this.Description, addOns );
            r.AddDeepHash(this.Database, this.ObjectType, addOns );
            r.AddDeepHash(this.Database, this.ObjectPlacement, addOns );
            r.AddDeepHash(this.Database, this.Representation, addOns );
            r.AddDeepHash(this.Database, this.Tag, addOns );
            r.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value)
                r.Add((byte)this.PredefinedType.Value);

            List<IfcId> addOnsList;
            // Add-ons are keyed by this feature's IfcId. A null map or a missing key yields a null
            // list, which is still passed to DeepHashExpressSet.
            addOnsList = (addOns != null && addOns.TryGetValue(this.IfcId, out addOnsList)) ? addOnsList : null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsList, addOns, true));
            return r.Inverse;
        }

        /// <summary>
        /// Checks the same attributes in the same order as DeepHash and stops at the first
        /// difference. References are resolved in each object's own database, which may differ, as
        /// after AddCopyTo.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var all = item as Ifc4x3Add2.IfcSurfaceFeature;
            if (all == null)
                return false;
            if(!this.Database.DeepEquals( this.Name, thisAddOns, all.Database, all.Name, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.Description, thisAddOns, all.Database, all.Description, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.ObjectType, thisAddOns, all.Database, all.ObjectType, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.ObjectPlacement, thisAddOns, all.Database, all.ObjectPlacement, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.Representation, thisAddOns, all.Database, all.Representation, itemAddOns ))
                return false;
            if(!this.Database.DeepEquals( this.Tag, thisAddOns, all.Database, all.Tag, itemAddOns ))
                return false;
            if(this.PredefinedType != all.PredefinedType )
                return false;

            List<IfcId> addOnsList;
            List<IfcId> otherAddOnsList;
            // Each side looks up its add-ons by its own IfcId in its own map, since the two ids
            // need not match.
            addOnsList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out addOnsList)) ? addOnsList : null;
            otherAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(all.IfcId, out otherAddOnsList)) ? otherAddOnsList : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsList, thisAddOns, all.Database, otherAddOnsList, itemAddOns, true))
                return false;

            return true;
        }

        /// <summary>
        /// Scans every IfcRelAdheresToElement in the database on each read and keeps those whose
        /// RelatedSurfaceFeatures is set, not null and contains this IfcId. Nothing is cached, so
        /// each read costs time in proportion to the number of such relations.
        /// </summary>
        public IEnumerable<IfcRelAdheresToElement> AdheresToElement => Database.GetAllEntitiesOfType( IfcClassId.IfcRelAdheresToElement ).Select(x=>(IfcRelAdheresToElement)x).Where(x => x.RelatedSurfaceFeatures.Data == DataEntry.Value && x.RelatedSurfaceFeatures.Value != null && x.RelatedSurfaceFeatures.Value.Contains(this.IfcId));
    }
}
