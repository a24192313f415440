/*
 * Holds a coordinate operation as an entity in an IfcDatabase. It has source and target
 * references, two further coordinate references and a height, the first four inherited or stored
 * as ids. The source and both coordinates are select values, so they are parsed with database
 * access and written back with SelectToIfcString. The target uses the plain id form. Spawn looks
 * for an entity with equal content and returns the one with the lowest id, or else registers a new
 * one under the next free id. A CRC32 content hash of all five attributes is computed before
 * construction and passed to the base class. Copying, text output and both shallow and deep
 * comparison follow the same attribute order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
   public sealed partial class IfcRigidOperation : IfcCoordinateOperation
   {
      public readonly Entry<IfcId> FirstCoordinate;
      public readonly Entry<IfcId> SecondCoordinate;
      public readonly Entry<double> Height;
      public override IfcClassId ClassId() => IfcClassId.IfcRigidOperation;
      /// <summary>
      /// The import and copy paths use this constructor. It computes the hash from all five
      /// attributes and always registers the entity in the given database.
      /// </summary>
      public IfcRigidOperation(IfcDatabase database,IfcId id,Entry<IfcId> sourceCRS_1,Entry<IfcId> targetCRS_2,Entry<IfcId> firstCoordinate_3,Entry<IfcId> secondCoordinate_4,Entry<double> height_5) : this(database,id,sourceCRS_1,targetCRS_2,firstCoordinate_3,secondCoordinate_4,height_5,ComputeContentHash(sourceCRS_1,targetCRS_2,firstCoordinate_3,secondCoordinate_4,height_5))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Passes source, target and hash to the base class and keeps the other three attributes
      /// here. It does not register the entity, which is why Spawn can use it for a probe.
      /// </summary>
      private IfcRigidOperation(IfcDatabase database,IfcId id,Entry<IfcId> sourceCRS_1,Entry<IfcId> targetCRS_2,Entry<IfcId> firstCoordinate_3,Entry<IfcId> secondCoordinate_4,Entry<double> height_5,uint contentHash) : base(database,id,sourceCRS_1,targetCRS_2,contentHash)
      {
         FirstCoordinate = firstCoordinate_3;
         SecondCoordinate = secondCoordinate_4;
         Height = height_5;
      }
      public static IfcRigidOperation Spawn(IfcDatabase db,Entry<IfcId> sourceCRS_1,Entry<IfcId> targetCRS_2,Entry<IfcId> firstCoordinate_3,Entry<IfcId> secondCoordinate_4,Entry<double> height_5)
      {
         uint contentHash=ComputeContentHash(sourceCRS_1,targetCRS_2,firstCoordinate_3,secondCoordinate_4,height_5);
         // The probe has a null database and IfcId.Null. It only carries the content and hash for
         // the lookup and is never added to a database.
         var existing=db.ExistingIfcId(new IfcRigidOperation(null,IfcId.Null,sourceCRS_1,targetCRS_2,firstCoordinate_3,secondCoordinate_4,height_5, contentHash));
         // With several matches the lowest id is returned. For example, matches #30 and #9 return
         // #9.
         if(existing!=null) return ((IfcRigidOperation)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min())));
         // For example, if the highest id in use is 40, the new operation becomes #41 and is
         // registered on the next line.
         var result=new IfcRigidOperation(db,new IfcId(db.MaxIfcId()+1),sourceCRS_1,targetCRS_2,firstCoordinate_3,secondCoordinate_4,height_5, contentHash);
         result.AddToDatabase();
         return result;
      }
      public static (bool,IfcBase) TryRigidOperationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data)
      {
         bool result=true;
         // Attributes absent from the list default to "$", so a record with only three values
         // still parses, with height and the second coordinate unset.
         var iData=0<data.Count?data[0]:"$";
         // Select attributes need the database to resolve the typed value written in the text,
         // unlike the plain reference parsed for the target.
         if(!ImportIO.TrySelectFromIfcString(iData,database,out Entry<IfcId> attribute0_sourceCRS_1))
         {
            // Each failure clears the flag, logs an error naming this entity and attribute type,
            // and leaves an unset entry so the remaining attributes are still read.
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRigidOperation "+id.ToIfcString()+" : Cannot parse Entry<SELECT (IfcId)> from "+iData);
            attribute0_sourceCRS_1=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
         }
         iData = 1<data.Count ? data[1] : "$";
         if(!ImportIO.TryFromIfcString(iData,out Entry<IfcId> attribute1_targetCRS_2))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRigidOperation "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+iData);
            attribute1_targetCRS_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
         }
         iData = 2<data.Count ? data[2] : "$";
         if(!ImportIO.TrySelectFromIfcString(iData,database,out Entry<IfcId> attribute2_firstCoordinate_3))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRigidOperation "+id.ToIfcString()+" : Cannot parse Entry<SELECT (IfcId)> from "+iData);
            attribute2_firstCoordinate_3=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
         }
         iData = 3<data.Count ? data[3] : "$";
         if(!ImportIO.TrySelectFromIfcString(iData,database,out Entry<IfcId> attribute3_secondCoordinate_4))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRigidOperation "+id.ToIfcString()+" : Cannot parse Entry<SELECT (IfcId)> from "+iData);
            attribute3_secondCoordinate_4=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
         }
         iData = 4<data.Count ? data[4] : "$";
         if(!ImportIO.TryFromIfcString(iData,out Entry<double> attribute4_height_5))
         {
            result=false;
            Messages.Handle(Messages.Type.Error,"IfcRigidOperation "+id.ToIfcString()+" : Cannot parse Entry<double> from "+iData);
            attribute4_height_5=new Entry<double>(DataEntry.Null,0);
         }
         // Builds and registers the entity whatever the flag says. The caller decides what to do
         // with a record that failed partly.
         return (result,new IfcRigidOperation(database,id,attribute0_sourceCRS_1,attribute1_targetCRS_2,attribute2_firstCoordinate_3,attribute3_secondCoordinate_4,attribute4_height_5));
      }
      /// <summary>
      /// Writes the attributes in parse order. Select attributes need the database to write their
      /// typed form, while the target and height are written directly.
      /// </summary>
      public override string ToString() => IfcId.ToIfcString()+"= IFCRIGIDOPERATION("+
      SourceCRS.SelectToIfcString(Database)+","+
      TargetCRS.ToIfcString()+","+
      FirstCoordinate.SelectToIfcString(Database)+","+
      SecondCoordinate.SelectToIfcString(Database)+","+
      Height.ToIfcString()+");";
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach(var item in base.ReferencedIfcIds()) yield return item;
      // A coordinate counts as a reference only when its entry holds a value and that id is not
      // null. Unset or null entries are skipped.
      if(FirstCoordinate.Data == DataEntry.Value && !FirstCoordinate.Value.IsNull) yield return FirstCoordinate.Value;
      if(SecondCoordinate.Data == DataEntry.Value && !SecondCoordinate.Value.IsNull) yield return SecondCoordinate.Value;
      }
      /// <summary>
      /// Maps the own id and all four references through the map and copies height unchanged. The
      /// public constructor registers the copy in the other database.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map,IfcDatabase other)
      {
            var Id_copy = IfcId.IfcIdCopy(map);
            var sourceCRS_1_copy = SourceCRS.IfcIdCopy(map);
            var targetCRS_2_copy = TargetCRS.IfcIdCopy(map);
            var firstCoordinate_3_copy = FirstCoordinate.IfcIdCopy(map);
            var secondCoordinate_4_copy = SecondCoordinate.IfcIdCopy(map);
            var copy= new IfcRigidOperation(other,Id_copy,sourceCRS_1_copy,targetCRS_2_copy,firstCoordinate_3_copy,secondCoordinate_4_copy,Height);
      }
      public override bool SameData(IIfcBase item) => SameContent(item);
      /// <summary>
      /// Checks every attribute by its stored entry, so references pointing to different ids make
      /// the operations differ.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null) return false;
         if(!(item is IfcRigidOperation t)) return false;
         if(SourceCRS!=t.SourceCRS) return false;
         if(TargetCRS!=t.TargetCRS) return false;
         if(FirstCoordinate!=t.FirstCoordinate) return false;
         if(SecondCoordinate!=t.SecondCoordinate) return false;
         if(Height!=t.Height) return false;
         return true;
      }
      /// <summary>
      /// The CRC covers all five attributes in constructor order, including the inherited source
      /// and target. Spawn and the constructors must pass them in this order for equal content to
      /// hash equally.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> sourceCRS_1,Entry<IfcId> targetCRS_2,Entry<IfcId> firstCoordinate_3,Entry<IfcId> secondCoordinate_4,Entry<double> height_5)
      {
         var contentHash=new Crc32();
      ImportIO.Add(contentHash,sourceCRS_1);
      ImportIO.Add(contentHash,targetCRS_2);
      ImportIO.Add(contentHash,firstCoordinate_3);
      ImportIO.Add(contentHash,secondCoordinate_4);
      ImportIO.Add(contentHash,height_5);
         return contentHash.Inverse;
      }
      /// <summary>
      /// Returns no ids, so this entity is never attached as an add-on to another.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
      /// <summary>
      /// Follows each of the four references through the database, adds the raw height, then folds
      /// in a set hash of the add-ons recorded for this id, or null when there are none.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,bool callAsAddOn)
      {
         var deepHash=new Crc32();
         deepHash.AddDeepHash(Database, SourceCRS, addOns);
         deepHash.AddDeepHash(Database, TargetCRS, addOns);
         deepHash.AddDeepHash(Database, FirstCoordinate, addOns);
         deepHash.AddDeepHash(Database, SecondCoordinate, addOns);
         ImportIO.Add(deepHash,Height);
         if (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns)) {}else thisAddOns=null;
         deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return deepHash.Inverse;
      }

      /// <summary>
      /// Must check the same fields in the same order as DeepHash. References are compared across
      /// the two databases, height directly, and finally each side's add-on set under its own id.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
      {
         if(item == null) return false;
         if(!(item is IfcRigidOperation t)) return false;
         if(!Database.DeepEquals(SourceCRS, thisAddOns, t.Database, t.SourceCRS, itemAddOns)) return false;
         if(!Database.DeepEquals(TargetCRS, thisAddOns, t.Database, t.TargetCRS, itemAddOns)) return false;
         if(!Database.DeepEquals(FirstCoordinate, thisAddOns, t.Database, t.FirstCoordinate, itemAddOns)) return false;
         if(!Database.DeepEquals(SecondCoordinate, thisAddOns, t.Database, t.SecondCoordinate, itemAddOns)) return false;
         if(Height!=t.Height) return false;
         if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOns)) {}else addOns=null;
         if (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var itemAddOns1)) {}else itemAddOns1=null;
         if(!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, t.Database, itemAddOns1,itemAddOns,true)) return false;
         return true;
      }
   }
}
