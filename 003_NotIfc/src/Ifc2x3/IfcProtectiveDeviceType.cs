/*
 * Defines a type entity that adds one enumerated predefined type to the attributes it inherits. An
 * instance is built through the public constructor, which computes a content hash and then
 * registers the object in its database. Spawn and the string parser both end in that constructor.
 * Spawn picks a fresh id, while the parser takes the id it is given and fills any unparsable
 * attribute with a null entry. ToString writes the entity back as one line. SameContent and
 * ComputeContentHash cover the same attributes. DeepHash and DeepEquals walk the referenced
 * entities and the add-on lists through the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Guid = Obtevia.QGuid;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcProtectiveDeviceType : IfcFlowControllerType
   {
      /// <summary>
      /// Readonly and set only in the private constructor, so it is fixed once the content hash has
      /// been computed from it.
      /// </summary>
      public readonly Entry<IfcProtectiveDeviceTypeEnum> PredefinedType;

      #region overrides
      /// <summary>
      /// Returns the <see cref="IfcClassId"/>. For IfcProtectiveDeviceType this is IfcClassId.IfcProtectiveDeviceType.
      /// </summary>
      /// <returns></returns>
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcProtectiveDeviceType;
      }
      #endregion // overrides

      /// <summary>
      /// The hash covers every attribute except the global id and owner history, matching what
      /// SameContent compares. AddToDatabase runs only after the chained constructors have set
      /// every field, so the database never sees a half-built object.
      /// </summary>
      public IfcProtectiveDeviceType(IfcDatabase database, IfcId id, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
      {
         AddToDatabase();
      }

      /// <summary>
      /// Takes the precomputed hash and does not register the object; in this file it is reached
      /// only through the public constructor.
      /// </summary>
      private IfcProtectiveDeviceType(IfcDatabase database, IfcId id, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
      {
         PredefinedType = predefinedType_10;
      }

      /// <summary>
      /// Throws if the global id is already present. Otherwise the new id is one above the
      /// database's current maximum, e.g. a maximum of 41 gives 42. The public constructor then
      /// adds the object to db.
      /// </summary>
      public static IfcProtectiveDeviceType Spawn(IfcDatabase db, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
            throw new Exception( "IfcProtectiveDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid );

         return new IfcProtectiveDeviceType( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
      }

      /// <summary>
      /// Attribute k is read from data[k] for k from 1 to 9; data[0] is not read here because the
      /// global id arrives as globalId_1. Any index at or beyond data.Count is read as "$", so a
      /// five-element list leaves indices 5 to 9 as "$".
      /// </summary>
      public static (bool result, IfcBase created) TryProtectiveDeviceTypeFromIfcString( IfcDatabase database, IfcId id, Guid globalId_1, List<string> data )
      {
         bool success = true;
         string s;

         // 1. OwnerHistory : optional IfcOwnerHistory

         s = (1 < data.Count) ? data[1] : "$";
         // On a parse failure the error is logged, success becomes false and a null entry is
         // substituted, so parsing goes on and every bad attribute is reported in one pass.
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 2. Name : optional label

         s = (2 < data.Count) ? data[2] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 3. Description : optional text

         s = (3 < data.Count) ? data[3] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 4. ApplicableOccurrence : optional text

         s = (4 < data.Count) ? data[4] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> applicableOccurrence_5 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 5. HasPropertySets : optional set [1:?] of IfcPropertySetDefinition

         s = (5 < data.Count) ? data[5] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
            // Collection attributes fall back to an empty id collection, not a null collection, so
            // later code that walks the collection still gets a value.
            hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
         }

         // 6. RepresentationMaps : optional list [1:?] of IfcRepresentationMap

         s = (6 < data.Count) ? data[6] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
            representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
         }

         // 7. Tag : optional label

         s = (7 < data.Count) ? data[7] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_8 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 8. ElementType : optional label

         s = (8 < data.Count) ? data[8] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> elementType_9 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
            elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

         // 9. PredefinedType : IfcProtectiveDeviceTypeEnum

         s = (9 < data.Count) ? data[9] : "$";
         if ( !ImportIO.TryFromIfcString( s, out Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10 ) )
         {
            success = false;
            Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProtectiveDeviceTypeEnum> from " + s );
            // The enum attribute falls back to its NULL member, with the entry also flagged as
            // null.
            predefinedType_10 = new Entry<IfcProtectiveDeviceTypeEnum>( DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL );
         }

         // The entity is constructed, and therefore added to the database, even when success is
         // false; the caller must check the flag.
         return (success, new IfcProtectiveDeviceType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ));
      }
      
      public override string ToString()
      {
         // Owner history, id references and collections use ToIfcString, while label and text
         // attributes go through SelectToIfcString with the database passed in.
         return $"{IfcId.ToIfcString()}= IFCPROTECTIVEDEVICETYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
      }

      /// <summary>
      /// Only the inherited references are yielded; the predefined type is an enum value and adds
      /// no entity ids.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach ( IfcId id in base.ReferencedIfcIds() )
            yield return id;
      }

      /// <summary>
      /// Every id, including this object's own, is translated through map while GlobalId and
      /// PredefinedType are carried over unchanged. The public constructor registers the copy in
      /// other, so nothing needs to be returned.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id_00 = SharedExtensions.IfcIdCopy( IfcId, map );
         Entry<IfcId> owner_history_01 = OwnerHistory.IfcIdCopy( map );
         Entry<IfcId> name = Name.IfcIdCopy( map );
         Entry<IfcId> description = Description.IfcIdCopy( map );
         Entry<IfcId> applicable_occurrence = ApplicableOccurrence.IfcIdCopy( map );
         Entry<ReadOnlyCollection<IfcId>> has_property_sets = HasPropertySets.IfcIdCopy( map );
         Entry<ReadOnlyCollection<IfcId>> representation_maps = RepresentationMaps.IfcIdCopy( map );
         Entry<IfcId> tag = Tag.IfcIdCopy( map );
         Entry<IfcId> element_type = ElementType.IfcIdCopy( map );
         IfcProtectiveDeviceType clone = new IfcProtectiveDeviceType( other, id_00, GlobalId, owner_history_01, name, description, applicable_occurrence, has_property_sets, representation_maps, tag, element_type, PredefinedType );
      }

      /// <summary>
      /// Equal data also requires the same global id and owner history; the remaining attributes
      /// are left to SameContent.
      /// </summary>
      public override bool SameData( IIfcBase item )
      {
         if ( item != null )
            if ( item is IfcProtectiveDeviceType o )
               if ( GlobalId == o.GlobalId )
                  if ( OwnerHistory == o.OwnerHistory )
                     return SameContent( o );
         return false;
      }

      /// <summary>
      /// Tests whether another instance of IfcProtectiveDeviceType has the same content.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      public override bool SameContent( IIfcBase item )
      {
         // The property sets are compared as an unordered set and the representation maps as an
         // ordered list, in the same way ComputeContentHash treats them.
         if ( item != null )
            if ( item is IfcProtectiveDeviceType o )
               if ( Name == o.Name )
                  if ( Description == o.Description )
                     if ( ApplicableOccurrence == o.ApplicableOccurrence )
                        if ( HasPropertySets.ContentEqualsExpressSet( o.HasPropertySets ) )
                           if ( RepresentationMaps.ContentEquals( o.RepresentationMaps ) )
                              if ( Tag == o.Tag )
                                 if ( ElementType == o.ElementType )
                                    return PredefinedType == o.PredefinedType;
         return false;
      }

      /// <summary>
      /// The attributes are added in the same order and with the same set-versus-list treatment
      /// that SameContent uses, so equal content gives an equal hash.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
      {
         Crc32 crc = new Crc32();
         crc.Add( name_3 );
         crc.Add( description_4 );
         crc.Add( applicableOccurrence_5 );
         crc.AddExpressSet( hasPropertySets_6 );
         crc.Add( representationMaps_7 );
         crc.Add( tag_8 );
         crc.Add( elementType_9 );
         // The Data flag is hashed first, and the enum value only when the entry holds one, so a
         // null entry's placeholder value never changes the hash.
         crc.Add( (byte) predefinedType_10.Data );
         if ( predefinedType_10.Data == DataEntry.Value ) crc.Add( (byte) predefinedType_10.Value );
         return crc.Inverse;
      }

      /// <summary>
      /// Returns no ids, so this entity is not treated as an add-on to any other entity.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }

      /// <summary>
      /// Each reference is hashed by following it through Database rather than by its raw id, so
      /// identical structures under different ids give the same hash.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc = new Crc32();

         crc.AddDeepHash( Database, Name, addOns );
         crc.AddDeepHash( Database, Description, addOns );
         crc.AddDeepHash( Database, ApplicableOccurrence, addOns );
         crc.AddDeepHashExpressSet( Database, HasPropertySets, addOns );
         crc.AddDeepHash( Database, RepresentationMaps, addOns );
         crc.AddDeepHash( Database, Tag, addOns );
         crc.AddDeepHash( Database, ElementType, addOns );
         crc.Add( (byte) PredefinedType.Data );
         if ( PredefinedType.Data == DataEntry.Value ) crc.Add( (byte) PredefinedType.Value );

         List<IfcId> addon;
         // The add-on list for this entity is looked up by its own id. When addOns is null or has
         // no entry for the id, null is passed on.
         addon = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> addonx ) ? addonx : null;
         crc.Add( Database.DeepHashExpressSet( addon, addOns, true ) );

         return crc.Inverse;
      }

      /// <summary>
      /// Each comparison resolves references in this entity's database on one side and in
      /// o.Database on the other, so entities from two different databases can be compared.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if ( item == null ) return false;

         if ( !(item is IfcProtectiveDeviceType o) ) return false;

         if ( !Database.DeepEquals( Name, thisAddOns, o.Database, o.Name, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( Description, thisAddOns, o.Database, o.Description, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns ) )
            return false;

         if ( !Database.DeepEqualsExpressSet( HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( Tag, thisAddOns, o.Database, o.Tag, itemAddOns ) )
            return false;

         if ( !Database.DeepEquals( ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns ) )
            return false;

         // The enum needs no lookup and is compared directly as an entry.
         if ( PredefinedType != o.PredefinedType )
            return false;

         List<IfcId> thisAddOn, itemAddOn;
         thisAddOn = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> thisAddOnx ) ? thisAddOnx : null;
         itemAddOn = itemAddOns != null && itemAddOns.TryGetValue( o.IfcId, out List<IfcId> itemAddOnx ) ? itemAddOnx : null;
         // When all attributes match, the result depends on whether the two entities' add-on lists
         // are equal as unordered sets.
         return Database.DeepEqualsExpressSet( thisAddOn, thisAddOns, o.Database, itemAddOn, itemAddOns, true );
      }
   }
}
