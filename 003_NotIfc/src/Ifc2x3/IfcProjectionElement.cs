/*
 * Represents one IFCPROJECTIONELEMENT record from an IFC 2x3 model. It adds no attributes of its
 * own: all eight are passed to the IfcFeatureElementAddition base, and this class only supplies
 * the class id, the output keyword and the per-attribute parsing, copying, hashing and comparison.
 * New objects come from Spawn, TryProjectionElementFromIfcString or AddCopyTo, and each goes
 * through the public constructor. That constructor computes the content hash from Name through
 * Tag, builds the object and calls AddToDatabase. SameData and SameContent compare stored ids
 * directly, while DeepHash and DeepEquals follow those ids into their databases and include the
 * add-on lists keyed by this entity's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    //--------------------------------------------------------------------

    public sealed class IfcProjectionElement : IfcFeatureElementAddition
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcProjectionElement;
        }

        //--------------------------------------------------------------------

        public IfcProjectionElement(IfcDatabase database, IfcId id,
              QGuid             globalId_1
            , Entry<IfcId>      ownerHistory_2
            , Entry<IfcId>      name_3
            , Entry<IfcId>      description_4
            , Entry<IfcId>      objectType_5
            , Entry<IfcId>      objectPlacement_6
            , Entry<IfcId>      representation_7
            , Entry<IfcId>      tag_8
            )
          : this(database, id
              , globalId_1
              , ownerHistory_2
              , name_3
              , description_4
              , objectType_5
              , objectPlacement_6
              , representation_7
              , tag_8
                , ComputeContentHash(
                  name_3
              , description_4
              , objectType_5
              , objectPlacement_6
              , representation_7
              , tag_8
              )
          )
        {
            // AddToDatabase runs only after the whole chain of constructors has finished, so the
            // base holds every attribute and the hash before the element enters the database.
            AddToDatabase();
        }

        //--------------------------------------------------------------------

        IfcProjectionElement(IfcDatabase database, IfcId id
          , QGuid           globalId_1
          , Entry<IfcId>    ownerHistory_2
          , Entry<IfcId>    name_3
          , Entry<IfcId>    description_4
          , Entry<IfcId>    objectType_5
          , Entry<IfcId>    objectPlacement_6
          , Entry<IfcId>    representation_7
          , Entry<IfcId>    tag_8
          , uint            contentHash
          ) : base ( database, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
                , contentHash
          )
        {
        }

        //--------------------------------------------------------------------

        public static IfcProjectionElement Spawn(IfcDatabase db,
              QGuid         globalId_1
            , Entry<IfcId>  ownerHistory_2
            , Entry<IfcId>  name_3
            , Entry<IfcId>  description_4
            , Entry<IfcId>  objectType_5
            , Entry<IfcId>  objectPlacement_6
            , Entry<IfcId>  representation_7
            , Entry<IfcId>  tag_8
        )
        {
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
      {
                throw new Exception("IfcProjectionElement.Spawn : database already contains guid "+globalId_1.IfcGuid);
            }

            // Duplicate guids are rejected above; the new id is the database maximum plus one, so
            // a database whose highest id is 7 gives this element id 8.
            return new IfcProjectionElement(db, new IfcId(db.MaxIfcId() + 1)
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , objectPlacement_6
                , representation_7
                , tag_8
            );
        }

        //--------------------------------------------------------------------

        public static (bool, IfcBase) TryProjectionElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string pstr;
            bool r = true;
            // data[0] is skipped because globalId_1 is parsed by the caller; indices 1 to 7 map in
            // order to OwnerHistory through Tag, and any index beyond the list is read as "$".
            pstr = ( data.Count > 1) ? data[1] : "$";
            // When a field cannot be parsed, an error naming the entity id and the raw text is
            // logged, r becomes false and a Null entry stands in, and the remaining fields are
            // still parsed.
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_ownerHistory_2))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 2) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_name_3))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 3) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_description_4))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 4) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_objectType_5))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 5) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_objectPlacement_6))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 6) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_representation_7))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 7) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_tag_8))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectionElement "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Returns the element together with the flag; because the public constructor is used,
            // a partly failed line still creates and adds an element.
            return (r, new IfcProjectionElement(database, id, globalId_1
                , le1_ownerHistory_2
                , le1_name_3
                , le1_description_4
                , le1_objectType_5
                , le1_objectPlacement_6
                , le1_representation_7
                , le1_tag_8
            ));
        }

        //--------------------------------------------------------------------

        public override string ToString()
        {
            // The fields are written in constructor order. Name, Description, ObjectType and Tag
            // use SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
            // Representation use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCPROJECTIONELEMENT("
 +( global::ImportIO.ToIfcString(GlobalId)           + ","
 + ImportIO.ToIfcString(OwnerHistory)           + ","
 + ImportIO.SelectToIfcString(Name, Database )           + ","
 + ImportIO.SelectToIfcString(Description, Database )           + ","
 + ImportIO.SelectToIfcString(ObjectType, Database )           + ","
 + ImportIO.ToIfcString(ObjectPlacement)           + ","
 + ImportIO.ToIfcString(Representation)           + ","
 + ImportIO.SelectToIfcString(Tag, Database ))
 +");";
        }

        //--------------------------------------------------------------------

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No attributes are declared here, so the base class supplies the complete list.
            return base.ReferencedIfcIds();
        }

        //--------------------------------------------------------------------

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // Every id is remapped through map, including ObjectPlacement and Representation,
            // before the copy is constructed in other; GlobalId is kept as is.
            var id = IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var newName_3 = Name.IfcIdCopy(map);
            var newDescription_4 = Description.IfcIdCopy(map);
            var newObjectType_5 = ObjectType.IfcIdCopy(map);
            var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation_7 = Representation.IfcIdCopy(map);
            var newTag_8 = Tag.IfcIdCopy(map);
            // The public constructor recomputes the hash and adds the copy to other; the new
            // object itself is not kept here.
            new IfcProjectionElement(other, (IfcId)id, GlobalId
                , newOwnerHistory_2
                , newName_3
                , newDescription_4
                , newObjectType_5
                , newObjectPlacement_6
                , newRepresentation_7
                , newTag_8
            );
        }
        //--------------------------------------------------------------------

        public override bool SameData(IIfcBase item)
        {
            // A match requires the same GlobalId and OwnerHistory in addition to everything
            // SameContent checks; null or another class gives false.
            if (item == null) return false;
            if (!(item is IfcProjectionElement r)) return false;
            if (GlobalId            != r.GlobalId) return false;
            if (OwnerHistory            != r.OwnerHistory) return false;
            return SameContent(r);
        }

        //--------------------------------------------------------------------

        public override bool SameContent(IIfcBase item)
        {
            // Only Name through Tag are compared, as raw ids, so elements that differ only in guid
            // or owner history count as equal content.
            if (item == null) return false;
            if (!(item is IfcProjectionElement r)) return false;
            if (Name            != r.Name) return false;
            if (Description            != r.Description) return false;
            if (ObjectType            != r.ObjectType) return false;
            if (ObjectPlacement            != r.ObjectPlacement) return false;
            if (Representation            != r.Representation) return false;
            if (Tag            != r.Tag) return false;
            return true;
        }

        //--------------------------------------------------------------------
        private static uint ComputeContentHash(
              Entry<IfcId>  name_3
            , Entry<IfcId>  description_4
            , Entry<IfcId>  objectType_5
            , Entry<IfcId>  objectPlacement_6
            , Entry<IfcId>  representation_7
            , Entry<IfcId>  tag_8
            )
        {
            // CRC32 over exactly the attributes that SameContent compares, in parameter order, so
            // equal content gives an equal hash.
            var crc = new Crc32();
            crc.Add( name_3);
            crc.Add( description_4);
            crc.Add( objectType_5);
            crc.Add( objectPlacement_6);
            crc.Add( representation_7);
            crc.Add( tag_8);
            return crc.Inverse;
        }

        //--------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            // A projection element is never registered as an add-on of another entity.
            return Enumerable.Empty<IfcId>();
        }
        //--------------------------------------------------------------------

        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Each attribute is hashed through the entity it refers to in Database, so the result
            // does not depend on the raw id numbers.
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns );
            crc.AddDeepHash(Database, Description, addOns );
            crc.AddDeepHash(Database, ObjectType, addOns );
            crc.AddDeepHash(Database, ObjectPlacement, addOns );
            crc.AddDeepHash(Database, Representation, addOns );
            crc.AddDeepHash(Database, Tag, addOns );
            List<IfcId> descs;
            // Looks up the add-on list stored under this element's id, passing null when the map
            // is absent or has no entry.
            var e_objDefProperties = (addOns != null) && addOns.TryGetValue( IfcId, out descs) ? descs : null;
            crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, e_objDefProperties, addOns, true));
            return crc.Inverse;
        }

        //--------------------------------------------------------------------

        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // Any item that is not an IfcProjectionElement, including null, is unequal; after
            // that, the six attributes are compared deeply, one at a time.
            var other = item as IfcProjectionElement;
            if ( other == null)
            {
                return false;
            }
            if (!Database.DeepEquals( Name,             thisAddOns, other.Database, other.Name,            itemAddOns))return false;
            if (!Database.DeepEquals( Description,             thisAddOns, other.Database, other.Description,            itemAddOns))return false;
            if (!Database.DeepEquals( ObjectType,             thisAddOns, other.Database, other.ObjectType,            itemAddOns))return false;
            if (!Database.DeepEquals( ObjectPlacement,             thisAddOns, other.Database, other.ObjectPlacement,            itemAddOns))return false;
            if (!Database.DeepEquals( Representation,             thisAddOns, other.Database, other.Representation,            itemAddOns))return false;
            if (!Database.DeepEquals( Tag,             thisAddOns, other.Database, other.Tag,            itemAddOns))return false;

            List<IfcId> thisList;
            // Each side reads its add-on list from its own map under its own id, and the two sets
            // are compared across the two databases.
            var thisDescs = ( ( thisAddOns != null) && thisAddOns.TryGetValue( IfcId, out thisList)) ? thisList : null;

            List<IfcId> otherList;
            var otherDescs = ( ( itemAddOns != null) && itemAddOns.TryGetValue( other.IfcId, out otherList)) ? otherList : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, thisDescs, thisAddOns, other.Database, otherDescs, itemAddOns, true);

          }

    }

}
