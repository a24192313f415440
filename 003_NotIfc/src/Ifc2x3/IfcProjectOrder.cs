/*
 * Represents one IFCPROJECTORDER record from an IFC 2x3 model and moves it between three forms:
 * text fields parsed from an import line, an object stored in an IfcDatabase, and the text line
 * written back out by ToString. Every path to a new object, whether Spawn,
 * TryProjectOrderFromIfcString or AddCopyTo, goes through the public constructor. That constructor
 * computes the content hash from the six non-identity attributes, sets the fields through the
 * private constructor and then calls AddToDatabase. The class has two kinds of comparison.
 * SameData and SameContent compare the stored ids directly, while DeepHash and DeepEquals follow
 * those ids into their databases and also take in the add-on lists keyed by this entity's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    //--------------------------------------------------------------------

    public sealed class IfcProjectOrder : IfcControl
    {
        /// <summary>
        /// The ID attribute, held as an entry that refers to another entity by id; it is part of
        /// the content hash, SameContent, DeepEquals and ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> ID;
        /// <summary>
        /// An enum attribute stored by value rather than as a reference, so copying and comparison
        /// use it unchanged.
        /// </summary>
        public readonly Entry<IfcProjectOrderTypeEnum> PredefinedType;
        /// <summary>
        /// The Status attribute, handled exactly like ID: an id reference that is hashed, compared
        /// and reported by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Status;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcProjectOrder;
        }

        //--------------------------------------------------------------------

        public IfcProjectOrder(IfcDatabase database, IfcId id,
              QGuid             globalId_1
            , Entry<IfcId>      ownerHistory_2
            , Entry<IfcId>      name_3
            , Entry<IfcId>      description_4
            , Entry<IfcId>      objectType_5
            , Entry<IfcId>      iD_6
            , Entry<IfcProjectOrderTypeEnum>      predefinedType_7
            , Entry<IfcId>      status_8
            )
          : this(database, id
              , globalId_1
              , ownerHistory_2
              , name_3
              , description_4
              , objectType_5
              , iD_6
              , predefinedType_7
              , status_8
                , ComputeContentHash(
                  name_3
              , description_4
              , objectType_5
              , iD_6
              , predefinedType_7
              , status_8
              )
          )
        {
            // Runs only here, after the chained private constructor has assigned ID,
            // PredefinedType and Status, so the object is fully built when AddToDatabase sees it;
            // the private constructor alone never calls it.
            AddToDatabase();
        }

        //--------------------------------------------------------------------

        IfcProjectOrder(IfcDatabase database, IfcId id
          , QGuid           globalId_1
          , Entry<IfcId>    ownerHistory_2
          , Entry<IfcId>    name_3
          , Entry<IfcId>    description_4
          , Entry<IfcId>    objectType_5
          , Entry<IfcId>    iD_6
          , Entry<IfcProjectOrderTypeEnum>    predefinedType_7
          , Entry<IfcId>    status_8
          , uint            contentHash
          ) : base ( database, id
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , contentHash
          )
        {
            // These three fields are set after the base constructor has already received the
            // content hash, which is why the hash is computed from the parameters and not from the
            // fields.
            ID = iD_6;
            PredefinedType = predefinedType_7;
            Status = status_8;
        }

        //--------------------------------------------------------------------

        public static IfcProjectOrder Spawn(IfcDatabase db,
              QGuid         globalId_1
            , Entry<IfcId>  ownerHistory_2
            , Entry<IfcId>  name_3
            , Entry<IfcId>  description_4
            , Entry<IfcId>  objectType_5
            , Entry<IfcId>  iD_6
            , Entry<IfcProjectOrderTypeEnum>  predefinedType_7
            , Entry<IfcId>  status_8
        )
        {
            // Refuses a GlobalId that the database already maps to an id, so one guid never maps
            // to two entities through Spawn.
            if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
      {
                throw new Exception("IfcProjectOrder.Spawn : database already contains guid "+globalId_1.IfcGuid);
            }

            // New ids continue from the current maximum: if MaxIfcId() returns 41, the new order
            // gets id 42.
            return new IfcProjectOrder(db, new IfcId(db.MaxIfcId() + 1)
                , globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , objectType_5
                , iD_6
                , predefinedType_7
                , status_8
            );
        }

        //--------------------------------------------------------------------

        public static (bool, IfcBase) TryProjectOrderFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string pstr;
            bool r = true;
            // Field i comes from data[i], and data[0] is not read here because the global id
            // arrives already parsed as globalId_1; a missing trailing field is read as "$". For
            // example, a list of three strings parses data[1] and data[2] and treats fields 3 to 7
            // as "$".
            pstr = ( data.Count > 1) ? data[1] : "$";
            // A field that fails to parse is logged, marks the whole result as failed and is
            // replaced by a Null entry, and parsing carries on so every bad field in the line is
            // reported.
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_ownerHistory_2))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 2) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_name_3))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 3) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_description_4))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 4) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_objectType_5))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 5) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_iD_6))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_iD_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            pstr = ( data.Count > 6) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcProjectOrderTypeEnum> le1_predefinedType_7))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProjectOrderTypeEnum> from "+pstr);
                // The enum fallback uses the NULL member instead of IfcId.Null, but otherwise
                // follows the same pattern as the id fields.
                le1_predefinedType_7 = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Null, IfcProjectOrderTypeEnum.NULL);
            }

            pstr = ( data.Count > 7) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(pstr, out Entry<IfcId> le1_status_8))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder "+ ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+pstr);
                le1_status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and added to the database even when r is false, so callers must
            // check the flag instead of relying on a missing object.
            return (r, new IfcProjectOrder(database, id, globalId_1
                , le1_ownerHistory_2
                , le1_name_3
                , le1_description_4
                , le1_objectType_5
                , le1_iD_6
                , le1_predefinedType_7
                , le1_status_8
            ));
        }

        //--------------------------------------------------------------------

        public override string ToString()
        {
            // Writes the attributes in constructor order, separated by commas. Name, Description,
            // ObjectType, ID and Status go through SelectToIfcString with the database, while
            // GlobalId, OwnerHistory and PredefinedType use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCPROJECTORDER("
 +( global::ImportIO.ToIfcString(GlobalId)           + ","
 + ImportIO.ToIfcString(OwnerHistory)           + ","
 + ImportIO.SelectToIfcString(Name, Database )           + ","
 + ImportIO.SelectToIfcString(Description, Database )           + ","
 + ImportIO.SelectToIfcString(ObjectType, Database )           + ","
 + ImportIO.SelectToIfcString(ID, Database )           + ","
 + ImportIO.ToIfcString(PredefinedType)           + ","
 + ImportIO.SelectToIfcString(Status, Database ))
 +");";
        }

        //--------------------------------------------------------------------

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
      {
                yield return id;
            }
            // Besides whatever the base yields, only ID and Status are reported, and each only
            // when it holds a value whose id is not null.
            if (ID.Data == DataEntry.Value) { var id = ID.Value; if ( !id.IsNull) yield return ID.Value; }
            if (Status.Data == DataEntry.Value) { var id = Status.Value; if ( !id.IsNull) yield return Status.Value; }
        }

        //--------------------------------------------------------------------

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            // Every id, this entity's own and each reference, is translated through map before the
            // copy is built in other.
            var id = IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var newName_3 = Name.IfcIdCopy(map);
            var newDescription_4 = Description.IfcIdCopy(map);
            var newObjectType_5 = ObjectType.IfcIdCopy(map);
            var newIDEntry_6 = ID.IfcIdCopy(map);
            var newStatus_8 = Status.IfcIdCopy(map);
            // GlobalId and PredefinedType are passed across unchanged, and because the public
            // constructor is used, the copy gets a freshly computed hash and is added to other.
            new IfcProjectOrder(other, (IfcId)id, GlobalId
                , newOwnerHistory_2
                , newName_3
                , newDescription_4
                , newObjectType_5
                , newIDEntry_6
                , PredefinedType
                , newStatus_8
            );
        }
        //--------------------------------------------------------------------

        public override bool SameData(IIfcBase item)
        {
            // Adds identity (GlobalId and OwnerHistory) to the checks in SameContent; a null item
            // or one of another class is never equal.
            if (item == null) return false;
            if (!(item is IfcProjectOrder r)) return false;
            if (GlobalId            != r.GlobalId) return false;
            if (OwnerHistory            != r.OwnerHistory) return false;
            return SameContent(r);
        }

        //--------------------------------------------------------------------

        public override bool SameContent(IIfcBase item)
        {
            // Leaves out GlobalId and OwnerHistory, so two orders with different guids but the
            // same attribute ids count as the same content. These are the same six attributes that
            // ComputeContentHash covers.
            if (item == null) return false;
            if (!(item is IfcProjectOrder r)) return false;
            if (Name            != r.Name) return false;
            if (Description            != r.Description) return false;
            if (ObjectType            != r.ObjectType) return false;
            if (ID            != r.ID) return false;
            if (PredefinedType            != r.PredefinedType) return false;
            if (Status            != r.Status) return false;
            return true;
        }

        //--------------------------------------------------------------------
        private static uint ComputeContentHash(
              Entry<IfcId>  name_3
            , Entry<IfcId>  description_4
            , Entry<IfcId>  objectType_5
            , Entry<IfcId>  iD_6
            , Entry<IfcProjectOrderTypeEnum>  predefinedType_7
            , Entry<IfcId>  status_8
            )
        {
            // CRC32 over the six content attributes in a fixed order, so changing the order or the
            // field list changes every stored hash.
            var crc = new Crc32();
            crc.Add( name_3);
            crc.Add( description_4);
            crc.Add( objectType_5);
            crc.Add( iD_6);
            // The enum is hashed as its Data tag byte, followed by its value byte only when a
            // value is present; a Null entry adds just the tag.
            crc.Add((byte)predefinedType_7.Data);
            if ( predefinedType_7.Data == DataEntry.Value)
              { crc.Add((byte)predefinedType_7.Value);}
            crc.Add( status_8);
            return crc.Inverse;
        }

        //--------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            // An order is never an add-on of another entity, so it is never listed under another
            // entity's id in the add-ons map.
            return Enumerable.Empty<IfcId>();
        }
        //--------------------------------------------------------------------

        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike ComputeContentHash, each reference is hashed through the entity it points to
            // in Database, so equal structures in different databases can hash the same.
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns );
            crc.AddDeepHash(Database, Description, addOns );
            crc.AddDeepHash(Database, ObjectType, addOns );
            crc.AddDeepHash(Database, ID, addOns );
            crc.Add((byte)PredefinedType.Data);
            if ( PredefinedType.Data == DataEntry.Value)
              { crc.Add((byte)PredefinedType.Value);}
            crc.AddDeepHash(Database, Status, addOns );
            List<IfcId> descs;
            // The add-on list for this entity's id is folded into the hash; with no map, or no
            // entry for this id, null is passed.
            var e_objDefProperties = (addOns != null) && addOns.TryGetValue( IfcId, out descs) ? descs : null;
            crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, e_objDefProperties, addOns, true));
            return crc.Inverse;
        }

        //--------------------------------------------------------------------

        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            // Returns false at the first difference: the four referenced attributes are compared
            // deeply, then PredefinedType, then Status, then the two add-on sets.
            var other = item as IfcProjectOrder;
            if ( other == null)
            {
                return false;
            }
            if (!Database.DeepEquals( Name,             thisAddOns, other.Database, other.Name,            itemAddOns))return false;
            if (!Database.DeepEquals( Description,             thisAddOns, other.Database, other.Description,            itemAddOns))return false;
            if (!Database.DeepEquals( ObjectType,             thisAddOns, other.Database, other.ObjectType,            itemAddOns))return false;
            if (!Database.DeepEquals( ID,             thisAddOns, other.Database, other.ID,            itemAddOns))return false;
            // Compared directly because the enum is a value, not a reference into a database.
            if ( PredefinedType != other.PredefinedType)
            {
                return false;
            }

            if (!Database.DeepEquals( Status,             thisAddOns, other.Database, other.Status,            itemAddOns))return false;

            List<IfcId> thisList;
            // Each side looks up its own add-on list under its own id in its own map, since the
            // two entities may sit in different databases with different ids.
            var thisDescs = ( ( thisAddOns != null) && thisAddOns.TryGetValue( IfcId, out thisList)) ? thisList : null;

            List<IfcId> otherList;
            var otherDescs = ( ( itemAddOns != null) && itemAddOns.TryGetValue( other.IfcId, out otherList)) ? otherList : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, thisDescs, thisAddOns, other.Database, otherDescs, itemAddOns, true);

          }

    }

}
