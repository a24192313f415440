/*
 * Defines a proxy product that carries an object-type enum and a tag reference on top of the
 * inherited product attributes. Objects are created through the public constructor, which hashes
 * the content and registers the object in its database. Spawn and the string parser both pass
 * through that constructor. ToString writes the entity back as one line, and ReferencedIfcIds adds
 * the tag to the inherited references. SameContent, ComputeContentHash, DeepHash and DeepEquals
 * all visit the attributes in the same order, with the proxy type between the representation and
 * the tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Guid = Obtevia.QGuid;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcProxy : IfcProduct
   {
      /// <summary>
      /// Set once in the private constructor and included in the content hash, so it cannot change
      /// after registration.
      /// </summary>
      public readonly Entry<IfcObjectTypeEnum> ProxyType;
      /// <summary>
      /// Holds an id reference rather than text; ToString writes it through SelectToIfcString, and
      /// ReferencedIfcIds reports it.
      /// </summary>
      public readonly Entry<IfcId> Tag;

      #region overrides
      /// <summary>
      /// Returns the <see cref="IfcClassId"/>. For IfcProxy this is IfcClassId.IfcProxy.
      /// </summary>
      /// <returns></returns>
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcProxy;
      }
      #endregion // overrides

      /// <summary>
      /// Hashes everything except the global id and owner history, then registers the object with
      /// AddToDatabase only after the chained constructors have set every field.
      /// </summary>
      public IfcProxy(IfcDatabase database, IfcId id, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9))
      {
         AddToDatabase();
      }

      /// <summary>
      /// Receives the already computed hash and does not register the object, so the public
      /// constructor is the way in.
      /// </summary>
      private IfcProxy(IfcDatabase database, IfcId id, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
      {
         ProxyType = proxyType_8;
         Tag = tag_9;
      }

      /// <summary>
      /// Refuses a global id that db already holds. Otherwise the id is the current maximum plus
      /// one, e.g. a maximum of 100 gives 101.
      /// </summary>
      public static IfcProxy Spawn(IfcDatabase db, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
            throw new Exception( "IfcProxy.Spawn : database already contains guid " + globalId_1.IfcGuid );

         return new IfcProxy( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9 );
      }

      /// <summary>
      /// data[k] supplies attribute k for k from 1 to 8, and data[0] is skipped because the global
      /// id is passed in separately. An index past the end of data reads as "$", so an empty list
      /// reads every attribute as "$".
      /// </summary>
      public static (bool result, IfcBase created) TryProxyFromIfcString( IfcDatabase database, IfcId id, Guid globalId_1, List<string> data )
      {
         bool success = true;
         string s;

         // 1. OwnerHistory : optional IfcOwnerHistory

         s = (1 < data.Count) ? data[1] : "$";
         // A failed parse is logged, clears success and leaves a null entry, so the parser goes on
         // and reports later failures as well.
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 2. Name : optional label

         s = (2 < data.Count) ? data[2] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 3. Description : optional text

         s = (3 < data.Count) ? data[3] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 4. ObjectType : optional label

         s = (4 < data.Count) ? data[4] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectType_5 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 5. ObjectPlacement : optional type IfcObjectPlacement

         s = (5 < data.Count) ? data[5] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> objectPlacement_6 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 6. Representation : optional type IfcProductRepresentation

         s = (6 < data.Count) ? data[6] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> representation_7 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 7. ProxyType : IfcObjectTypeEnum

         s = (7 < data.Count) ? data[7] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcObjectTypeEnum> proxyType_8 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + s );
            // The proxy type falls back to the NULL enum member inside a null entry.
            proxyType_8 = new Entry<IfcObjectTypeEnum>( DataEntry.Null, IfcObjectTypeEnum.NULL );
         }

         // 8. Tag : optional label

         s = (8 < data.Count) ? data[8] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_9 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProxy " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            tag_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // The object is built, and so added to the database, whatever success says; callers must
         // check the returned flag.
         return (success, new IfcProxy( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9 ));
      }
      
      public override string ToString()
      {
         // The object placement and representation are written with ToIfcString, while the name,
         // description, object type and tag use SelectToIfcString with the database.
         return $"{IfcId.ToIfcString()}= IFCPROXY({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{ProxyType.ToIfcString()},{Tag.SelectToIfcString(Database)});";
      }

      /// <summary>
      /// Inherited references come first; the tag is added only when its entry holds a value and
      /// that id is not null.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach ( IfcId id in base.ReferencedIfcIds() )
            yield return id;

         if ( Tag.Data == DataEntry.Value )
            if ( !Tag.Value.IsNull )
               yield return Tag.Value;
      }

      /// <summary>
      /// Each id reference and the object's own id are remapped through map, while the global id
      /// and proxy type are copied unchanged. The constructor registers the copy in other.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id_00 = SharedExtensions.IfcIdCopy( IfcId, map );
         Entry<IfcId> owner_history_01 = OwnerHistory.IfcIdCopy( map );
         Entry<IfcId> name = Name.IfcIdCopy( map );
         Entry<IfcId> description = Description.IfcIdCopy( map );
         Entry<IfcId> object_type = ObjectType.IfcIdCopy( map );
         Entry<IfcId> object_placement = ObjectPlacement.IfcIdCopy( map );
         Entry<IfcId> representation = Representation.IfcIdCopy( map );
         Entry<IfcId> tag = Tag.IfcIdCopy( map );
         IfcProxy clone = new IfcProxy( other, id_00, GlobalId, owner_history_01, name, description, object_type, object_placement, representation, ProxyType, tag );
      }

      /// <summary>
      /// Data equality also needs a matching global id and owner history before the content check.
      /// </summary>
      public override bool SameData( IIfcBase item )
      {
         if ( item != null )
            if ( item is IfcProxy o )
               if ( GlobalId == o.GlobalId )
                  if ( OwnerHistory == o.OwnerHistory )
                     return SameContent( o );
         return false;
      }

      /// <summary>
      /// Tests whether another instance of IfcProxy has the same content.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      public override bool SameContent( IIfcBase item )
      {
         // Every attribute here is a single entry, so all are compared with ==, with no set or
         // list comparison.
         if ( item != null )
            if ( item is IfcProxy o )
               if ( Name == o.Name )
                  if ( Description == o.Description )
                     if ( ObjectType == o.ObjectType )
                        if ( ObjectPlacement == o.ObjectPlacement )
                           if ( Representation == o.Representation )
                              if ( ProxyType == o.ProxyType )
                                 return Tag == o.Tag;
         return false;
      }

      /// <summary>
      /// The proxy type's Data flag is always hashed, but its value only when Data is Value. Its
      /// position before the tag must stay in step with DeepHash.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9)
      {
         Crc32 crc = new Crc32();
         crc.Add( name_3 );
         crc.Add( description_4 );
         crc.Add( objectType_5 );
         crc.Add( objectPlacement_6 );
         crc.Add( representation_7 );
         crc.Add( (byte) proxyType_8.Data );
         if ( proxyType_8.Data == DataEntry.Value ) crc.Add( (byte) proxyType_8.Value );
         crc.Add( tag_9 );
         return crc.Inverse;
      }

      /// <summary>
      /// An empty result means this entity is never an add-on to another.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }

      /// <summary>
      /// References are hashed by following them through Database, so the result depends on the
      /// referenced entities' content rather than on their ids.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc = new Crc32();

         crc.AddDeepHash( Database, Name, addOns );
         crc.AddDeepHash( Database, Description, addOns );
         crc.AddDeepHash( Database, ObjectType, addOns );
         crc.AddDeepHash( Database, ObjectPlacement, addOns );
         crc.AddDeepHash( Database, Representation, addOns );
         crc.Add( (byte) ProxyType.Data );
         if ( ProxyType.Data == DataEntry.Value ) crc.Add( (byte) ProxyType.Value );
         crc.AddDeepHash( Database, Tag, addOns );

         List<IfcId> addon;
         // A null addOns map, or one without this entity's id, gives a null add-on list for the
         // final hash step.
         addon = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> addonx ) ? addonx : null;
         crc.Add( Database.DeepHashExpressSet( addon, addOns, true ) );

         return crc.Inverse;
      }

      /// <summary>
      /// Entries on this side resolve through Database and those of o through o.Database, which
      /// lets entities in separate databases be compared.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if ( item == null ) return false;

         if ( !(item is IfcProxy o) ) return false;

         if ( !Database.DeepEquals( Name, thisAddOns, o.Database, o.Name, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( Description, thisAddOns, o.Database, o.Description, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( Representation, thisAddOns, o.Database, o.Representation, itemAddOns ) )
            return false;

         // The enum entry is compared directly, with no lookup through a database.
         if ( ProxyType != o.ProxyType )
            return false;

         if ( !Database.DeepEquals( Tag, thisAddOns, o.Database, o.Tag, itemAddOns ) )
            return false;

         List<IfcId> thisAddOn, itemAddOn;
         thisAddOn = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> thisAddOnx ) ? thisAddOnx : null;
         itemAddOn = itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out List<IfcId> itemAddOnx ) ? itemAddOnx : null;
         // Once every attribute matches, equality rests on the two add-on lists compared as
         // unordered sets.
         return Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, o.Database, itemAddOn, itemAddOns, true );
      }
   }
}
