/*
 * Holds a cylinder solid as an entity in an IfcDatabase, with one referenced position and two
 * numbers, height and radius. An entity comes into being in one of two ways. Parsed file text
 * always builds and registers a new object under the id it is given. Spawn reuses the existing
 * entity with the lowest id when the database reports a match. A CRC32 content hash of the three
 * attributes is computed before construction and handed to the base class. The other methods write
 * the entity back as a text record, copy it into another database, and compare or hash it either
 * by its stored values or by following its references.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
   public sealed partial class IfcRightCircularCylinder : IfcCsgPrimitive3D
   {
      public readonly Entry<double> Height;
      public readonly Entry<double> Radius;
      public override IfcClassId ClassId() => IfcClassId.IfcRightCircularCylinder;
      /// <summary>
      /// The import and copy paths use this constructor. It computes the content hash itself and
      /// then registers the entity with AddToDatabase, so building one always adds it to the given
      /// database.
      /// </summary>
      public IfcRightCircularCylinder(IfcDatabase database,IfcId id,Entry<IfcId> position_1,Entry<double> height_2,Entry<double> radius_3) : this(database,id,position_1,height_2,radius_3,ComputeContentHash(position_1,height_2,radius_3))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Sets the fields but does not call AddToDatabase. Spawn relies on this both for its lookup
      /// probe and for the new entity, which it registers afterwards.
      /// </summary>
      private IfcRightCircularCylinder(IfcDatabase database,IfcId id,Entry<IfcId> position_1,Entry<double> height_2,Entry<double> radius_3,uint contentHash) : base(database,id,position_1,contentHash)
      {
         Height = height_2;
         Radius = radius_3;
      }
      public static IfcRightCircularCylinder Spawn(IfcDatabase db,Entry<IfcId> position_1,Entry<double> height_2,Entry<double> radius_3)
      {
         uint contentHash=ComputeContentHash(position_1,height_2,radius_3);
         // The probe has a null database and IfcId.Null and goes through the private constructor,
         // so it only describes the content being looked for and is not registered anywhere.
         var existing=db.ExistingIfcId(new IfcRightCircularCylinder(null,IfcId.Null,position_1,height_2,radius_3, contentHash));
         // When several stored entities match, the one with the smallest id wins. For example,
         // matches #12 and #7 return #7.
         if(existing!=null) return ((IfcRightCircularCylinder)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min())));
         // The new id is one above the current highest. For example, if MaxIfcId returns 40, the
         // cylinder becomes #41.
         var result=new IfcRightCircularCylinder(db,new IfcId(db.MaxIfcId()+1),position_1,height_2,radius_3, contentHash);
         result.AddToDatabase();
         return result;
      }
      public static (bool,IfcBase) TryRightCircularCylinderFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data)
      {
         bool result=true;
         // An attribute missing from the list is read as "$", the unset marker. A short list
         // therefore yields unset values instead of an index error.
         var iData=0<data.Count?data[0]:"$";
         if(!ImportIO.TryFromIfcString(iData,out Entry<IfcId> attribute0_position_1))
         {
            // A parse failure clears the overall flag, logs an error and substitutes an unset
            // entry, so parsing continues with the next attribute.
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRightCircularCylinder "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+iData);
            attribute0_position_1=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
         }
         iData = 1<data.Count ? data[1] : "$";
         if(!ImportIO.TryFromIfcString(iData,out Entry<double> attribute1_height_2))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRightCircularCylinder "+id.ToIfcString()+" : Cannot parse Entry<double> from "+iData);
            attribute1_height_2=new Entry<double>(DataEntry.Null,0);
         }
         iData = 2<data.Count ? data[2] : "$";
         if(!ImportIO.TryFromIfcString(iData,out Entry<double> attribute2_radius_3))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRightCircularCylinder "+id.ToIfcString()+" : Cannot parse Entry<double> from "+iData);
            attribute2_radius_3=new Entry<double>(DataEntry.Null,0);
         }
         // The entity is built and registered even when the flag is false, so the caller gets a
         // partly unset object together with the failure flag.
         return (result,new IfcRightCircularCylinder(database,id,attribute0_position_1,attribute1_height_2,attribute2_radius_3));
      }
      /// <summary>
      /// Produces one record of the form "#id= IFCRIGHTCIRCULARCYLINDER(position,height,radius);"
      /// in the same attribute order the parser reads.
      /// </summary>
      public override string ToString() => IfcId.ToIfcString()+"= IFCRIGHTCIRCULARCYLINDER("+
      Position.ToIfcString()+","+
      Height.ToIfcString()+","+
      Radius.ToIfcString()+");";
      /// <summary>
      /// Height and radius are plain numbers, so this adds no references beyond those of the base
      /// class.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach(var item in base.ReferencedIfcIds()) yield return item;
      }
      /// <summary>
      /// Maps the own id and the position reference through the map and copies the numbers
      /// unchanged. Using the public constructor registers the copy in the other database.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map,IfcDatabase other)
      {
            var Id_copy = IfcId.IfcIdCopy(map);
            var position_1_copy = Position.IfcIdCopy(map);
            var copy= new IfcRightCircularCylinder(other,Id_copy,position_1_copy,Height,Radius);
      }
      public override bool SameData(IIfcBase item) => SameContent(item);
      /// <summary>
      /// Compares the stored entries directly, so two cylinders whose positions are different ids
      /// count as different even if those positions are equal in value.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcRightCircularCylinder t)) return false;
         if(Position!=t.Position) return false;
         if(Height!=t.Height) return false;
         if(Radius!=t.Radius) return false;
         return true;
      }
      /// <summary>
      /// The attributes are fed into the CRC in constructor order, so swapping height and radius
      /// gives a different hash.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> position_1,Entry<double> height_2,Entry<double> radius_3)
      {
         var contentHash=new Crc32();
      ImportIO.Add(contentHash,position_1);
      ImportIO.Add(contentHash,height_2);
      ImportIO.Add(contentHash,radius_3);
         return contentHash.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
      /// <summary>
      /// Hashes the position by following it through the database, adds the raw numbers, then adds
      /// a set hash of any add-ons recorded under this entity's id.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,bool callAsAddOn)
      {
         var deepHash=new Crc32();
         deepHash.AddDeepHash(Database, Position, addOns);
         ImportIO.Add(deepHash,Height);
         ImportIO.Add(deepHash,Radius);
         if (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns)) {}else thisAddOns=null;
         deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return deepHash.Inverse;
      }

      /// <summary>
      /// Mirrors DeepHash field by field: the position is compared across the two databases, the
      /// numbers directly, and last the add-on sets looked up under each side's own id.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
      {
         if(item == null) return false;
         if(!(item is IfcRightCircularCylinder t)) return false;
         if(!Database.DeepEquals(Position, thisAddOns, t.Database, t.Position, itemAddOns)) return false;
         if(Height!=t.Height) return false;
         if(Radius!=t.Radius) return false;
         if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOns)) {}else addOns=null;
         if (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var itemAddOns1)) {}else itemAddOns1=null;
         if(!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, t.Database, itemAddOns1,itemAddOns,true)) return false;
         return true;
      }
   }
}
