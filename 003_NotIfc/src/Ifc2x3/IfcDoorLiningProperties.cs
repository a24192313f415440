/*
 * Holds one door-lining property set record: ten length entries plus one shape-aspect reference,
 * on top of the inherited global id, owner history, name and description. Instances come from
 * Spawn (a new id one past the database maximum, after rejecting a duplicate GUID), from
 * TryDoorLiningPropertiesFromIfcString (attributes read by position from a list of strings), or
 * from AddCopyTo (into another database with remapped ids). Each of these goes through the public
 * constructor, which computes a CRC content hash and then registers the object with its database.
 * ToString writes the same attribute order back out as an IFCDOORLININGPROPERTIES line. Comparison
 * has three levels: SameData, SameContent, and DeepHash/DeepEquals, which follow references into
 * the database and include add-ons.
 */
namespace NotIfc.Ifc2x3
{
   using NotIfc;
   using System;
   using System.Collections.Generic;
   using System.Linq;

   /// <summary>
   /// Supplies the geometric dimensions (style and offsets) for doors with lining (lining depth, lining thickness, threshold depth and threshold thickness) and detailing information (casing depth and thickness, transom depth and offset).
   /// </summary>
   public sealed class IfcDoorLiningProperties : IfcPropertySetDefinition
   {
      /// <summary>
      /// LiningDepth : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> LiningDepth;
      /// <summary>
      /// LiningThickness : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> LiningThickness;
      /// <summary>
      /// ThresholdDepth : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> ThresholdDepth;
      /// <summary>
      /// ThresholdThickness : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> ThresholdThickness;
      /// <summary>
      /// TransomThickness : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> TransomThickness;
      /// <summary>
      /// TransomOffset : IfcLengthMeasure;
      /// </summary>
      public readonly Entry<double> TransomOffset;
      /// <summary>
      /// LiningOffset : IfcLengthMeasure;
      /// </summary>
      public readonly Entry<double> LiningOffset;
      /// <summary>
      /// ThresholdOffset : IfcLengthMeasure;
      /// </summary>
      public readonly Entry<double> ThresholdOffset;
      /// <summary>
      /// CasingThickness : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> CasingThickness;
      /// <summary>
      /// CasingDepth : IfcPositiveLengthMeasure;
      /// </summary>
      public readonly Entry<double> CasingDepth;
      /// <summary>
      /// ShapeAspectStyle : OPTIONAL IfcShapeAspect;
      /// </summary>
      public readonly Entry<IfcId> ShapeAspectStyle;

      /// <summary>
      /// Returns the fixed class tag for this entity type, the same for every instance whatever its
      /// field values.
      /// </summary>
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcDoorLiningProperties;
      }

      /// <summary>
      /// Immutable - when there is no ifc id conflicts. Constructor computes content hash on its own.
      /// </summary>
      public IfcDoorLiningProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9, Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12, Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15, ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15))
      {
         // Runs only after the chained private constructor has assigned all eleven fields and
         // handed the hash to the base, so the object is registered in the database only once it
         // is fully populated.
         AddToDatabase();
      }

      /// <summary>
      /// Takes an already computed content hash and does not register the object; it is reached
      /// only through the public constructor, which supplies the hash from ComputeContentHash and
      /// then calls AddToDatabase.
      /// </summary>
      private IfcDoorLiningProperties(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9, Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12, Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
      {
         this.LiningDepth = liningDepth_5;
         this.LiningThickness = liningThickness_6;
         this.ThresholdDepth = thresholdDepth_7;
         this.ThresholdThickness = thresholdThickness_8;
         this.TransomThickness = transomThickness_9;
         this.TransomOffset = transomOffset_10;
         this.LiningOffset = liningOffset_11;
         this.ThresholdOffset = thresholdOffset_12;
         this.CasingThickness = casingThickness_13;
         this.CasingDepth = casingDepth_14;
         this.ShapeAspectStyle = shapeAspectStyle_15;
      }

      /// <summary>
      /// Creates and registers a brand-new entity in db, failing with a plain Exception when the
      /// GUID is already in use so that two entities never share one global id.
      /// </summary>
      public static IfcDoorLiningProperties Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9, Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12, Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15)
      {
         // GetIfcIdForGuid yields a nullable id; HasValue means some entity in db already carries
         // this GUID.
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
         {
            throw new Exception("IfcDoorLiningProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
         }

         // The new id is one past the current maximum, e.g. a MaxIfcId of 41 gives id 42; this
         // relies on no other entity being added between this read and the constructor's
         // registration.
         IfcId id = new IfcId(db.MaxIfcId() + 1);
         return new IfcDoorLiningProperties(db, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15);
      }

      /// <summary>
      /// Builds the entity from attribute strings indexed by position: index 1 is owner history, 2
      /// name, 3 description, 4 to 13 the ten lengths in declaration order, and 14 the shape aspect
      /// style. Index 0 is not read here, because the global id arrives already parsed as
      /// globalId_1. A failed attribute is logged as an error, clears passed and is replaced by a
      /// null entry, and parsing goes on, so every problem in one record is reported in a single
      /// call.
      /// </summary>
      public static (bool passed, IfcBase entry) TryDoorLiningPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
      {
         var passed = true;
         // Positions past the end of the list are read as "$", the STEP notation for an unset
         // attribute, so a short list parses with the trailing attributes unset instead of
         // failing. For example, a list of 3 items gives "$" for indexes 3 to 14.
         var str__ = data.Count > 1 ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<IfcId> ownerHistory_2))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str__);
            // A null entry replaces the unparsable text so the constructor below still gets a
            // well-formed argument; the error is carried only by passed and the logged message.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }

         str__ = data.Count > 2 ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<IfcId> name_3))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str__);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }

         str__ = data.Count > 3 ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<IfcId> description_4))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str__);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }

         str__ = data.Count > 4 ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> liningDepth_5))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            // For the numeric attributes the fallback is marked Null and carries 0 as its number,
            // so code that reads the value must check Data instead of trusting the 0.
            liningDepth_5 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 5 ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> liningThickness_6))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            liningThickness_6 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 6 ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> thresholdDepth_7))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            thresholdDepth_7 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 7 ? data[7] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> thresholdThickness_8))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            thresholdThickness_8 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 8 ? data[8] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> transomThickness_9))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            transomThickness_9 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 9 ? data[9] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> transomOffset_10))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            transomOffset_10 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 10 ? data[10] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> liningOffset_11))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            liningOffset_11 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 11 ? data[11] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> thresholdOffset_12))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            thresholdOffset_12 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 12 ? data[12] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> casingThickness_13))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            casingThickness_13 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 13 ? data[13] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<double> casingDepth_14))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str__);
            casingDepth_14 = new Entry<double>(DataEntry.Null, 0);
         }

         str__ = data.Count > 14 ? data[14] : "$";
         if (!ImportIO.TryFromIfcString(str__, out Entry<IfcId> shapeAspectStyle_15))
         {
            passed = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDoorLiningProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str__);
            // The shape aspect style fallback is a null reference, which ReferencedIfcIds skips,
            // so a bad reference string creates no dangling link.
            shapeAspectStyle_15 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }

         // The object is constructed, and so registered in the database, even when passed is
         // false; the caller receives both and decides whether to keep a partly defaulted entity.
         return (passed, new IfcDoorLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15));
      }

      /// <summary>
      /// Writes the attributes in the same order the parser reads them, so a written line parses
      /// back into the same fields. Name and Description go through SelectToIfcString with the
      /// database, while OwnerHistory, the ten lengths and ShapeAspectStyle use the plain
      /// ToIfcString overloads.
      /// </summary>
      public override string ToString()
      {
         return ImportIO.ToIfcString(this.IfcId) + "= IFCDOORLININGPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(LiningDepth) + "," + ImportIO.ToIfcString(LiningThickness) + "," + ImportIO.ToIfcString(ThresholdDepth) + "," + ImportIO.ToIfcString(ThresholdThickness) + "," + ImportIO.ToIfcString(TransomThickness) + "," + ImportIO.ToIfcString(TransomOffset) + "," + ImportIO.ToIfcString(LiningOffset) + "," + ImportIO.ToIfcString(ThresholdOffset) + "," + ImportIO.ToIfcString(CasingThickness) + "," + ImportIO.ToIfcString(CasingDepth) + "," + ImportIO.ToIfcString(ShapeAspectStyle) + ");";
      }

      /// <summary>
      /// Lists the ids this entity points to: whatever the base class reports, followed by
      /// ShapeAspectStyle. The ten length entries are plain numbers and add nothing.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach (var id in base.ReferencedIfcIds())
         {
            yield return id;
         }

         // A reference is yielded only when the entry holds a value and that id is not the null
         // id, so an unset or null shape aspect style adds nothing to the sequence.
         if (ShapeAspectStyle.Data == DataEntry.Value)
         {
            var id = ShapeAspectStyle.Value;
            if (!id.IsNull)
            {
               yield return ShapeAspectStyle.Value;
            }
         }
      }

      /// <summary>
      /// Recreates this entity in another database. Its own id and the four reference entries are
      /// translated through map, while GlobalId and the ten lengths are passed on unchanged.
      /// Because the public constructor is used, the copy gets a freshly computed hash and is
      /// registered in other during construction, so nothing further is needed to add it.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id_copy = this.IfcId.IfcIdCopy(map);
         var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
         var name_3_copy = Name.IfcIdCopy(map);
         var description_4_copy = Description.IfcIdCopy(map);
         var shapeAspectStyle_15_copy = ShapeAspectStyle.IfcIdCopy(map);
         var copy = new IfcDoorLiningProperties(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, LiningDepth, LiningThickness, ThresholdDepth, ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset, CasingThickness, CasingDepth, shapeAspectStyle_15_copy);
      }

      /// <summary>
      /// Full identity check: GlobalId and OwnerHistory must match, and then all remaining
      /// attributes are compared through SameContent. A null or differently typed item gives false.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if (item == null)
         {
            return false;
         }

         if (!(item is IfcDoorLiningProperties typedItem))
         {
            return false;
         }

         if (this.GlobalId != typedItem.GlobalId)
         {
            return false;
         }

         if (this.OwnerHistory != typedItem.OwnerHistory)
         {
            return false;
         }

         return SameContent(typedItem);
      }

      /// <summary>
      /// Compares every attribute except GlobalId and OwnerHistory with the != operators of the
      /// entry types. The reference entries are compared as ids and are not followed, so equal
      /// content stored under different ids reads as different here; DeepEquals is the variant that
      /// follows references.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if (item == null)
         {
            return false;
         }

         if (!(item is IfcDoorLiningProperties typedItem))
         {
            return false;
         }

         if (this.Name != typedItem.Name)
         {
            return false;
         }

         if (this.Description != typedItem.Description)
         {
            return false;
         }

         if (this.LiningDepth != typedItem.LiningDepth)
         {
            return false;
         }

         if (this.LiningThickness != typedItem.LiningThickness)
         {
            return false;
         }

         if (this.ThresholdDepth != typedItem.ThresholdDepth)
         {
            return false;
         }

         if (this.ThresholdThickness != typedItem.ThresholdThickness)
         {
            return false;
         }

         if (this.TransomThickness != typedItem.TransomThickness)
         {
            return false;
         }

         if (this.TransomOffset != typedItem.TransomOffset)
         {
            return false;
         }

         if (this.LiningOffset != typedItem.LiningOffset)
         {
            return false;
         }

         if (this.ThresholdOffset != typedItem.ThresholdOffset)
         {
            return false;
         }

         if (this.CasingThickness != typedItem.CasingThickness)
         {
            return false;
         }

         if (this.CasingDepth != typedItem.CasingDepth)
         {
            return false;
         }

         if (this.ShapeAspectStyle != typedItem.ShapeAspectStyle)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// GlobalId_1 excluded becouse it's often guid if object are ordered by index in the file
      /// </summary>
      private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9, Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12, Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15)
      {
         // Feeds the same attributes that SameContent compares into a CRC in a fixed order;
         // OwnerHistory is left out along with the global id. Changing the order of the Add calls
         // changes every hash, so this order must stay as it is for hashes to be comparable.
         var crc = new Obtevia.Crc32();
         ImportIO.Add(crc, name_3);
         ImportIO.Add(crc, description_4);
         ImportIO.Add(crc, liningDepth_5);
         ImportIO.Add(crc, liningThickness_6);
         ImportIO.Add(crc, thresholdDepth_7);
         ImportIO.Add(crc, thresholdThickness_8);
         ImportIO.Add(crc, transomThickness_9);
         ImportIO.Add(crc, transomOffset_10);
         ImportIO.Add(crc, liningOffset_11);
         ImportIO.Add(crc, thresholdOffset_12);
         ImportIO.Add(crc, casingThickness_13);
         ImportIO.Add(crc, casingDepth_14);
         ImportIO.Add(crc, shapeAspectStyle_15);
         // Inverse is what is returned as the content hash and stored through the private
         // constructor's base call.
         return crc.Inverse;
      }

      /// <summary>
      /// Returns an empty sequence: this entity reports no other entity ids to attach to as an
      /// add-on.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }

      /// <summary>
      /// Hash for deep comparison: Name, Description and ShapeAspectStyle are hashed by following
      /// them into Database, passing addOns along, while the ten lengths are hashed as plain
      /// values. The order matches ComputeContentHash, with the add-on set folded in last.
      /// </summary>
      public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Obtevia.Crc32();
         ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
         ImportIO.Add(crc, LiningDepth);
         ImportIO.Add(crc, LiningThickness);
         ImportIO.Add(crc, ThresholdDepth);
         ImportIO.Add(crc, ThresholdThickness);
         ImportIO.Add(crc, TransomThickness);
         ImportIO.Add(crc, TransomOffset);
         ImportIO.Add(crc, LiningOffset);
         ImportIO.Add(crc, ThresholdOffset);
         ImportIO.Add(crc, CasingThickness);
         ImportIO.Add(crc, CasingDepth);
         ImportDeepComparison.AddDeepHash(crc, Database, ShapeAspectStyle, addOns);
         // Looks up the add-ons recorded for this entity's id; a null dictionary or a missing key
         // both give null, which is passed on as the local add-on list.
         List<IfcId> localAddons = (addOns != null && addOns.TryGetValue(this.IfcId, out var list_) == true) ? list_ : null;
         // The add-on list is hashed as a set through DeepHashExpressSet and its result added as
         // one value.
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddons, addOns, true));
         return crc.Inverse;
      }

      /// <summary>
      /// Deep counterpart of SameContent: the reference entries are compared by following them into
      /// each side's own database, so two entities in different databases with different ids can
      /// still be equal. The ten lengths are compared directly, and the add-on sets must match as
      /// well.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {

         if (item == null)
         {
            return false;
         }

         if (!(item is IfcDoorLiningProperties typedItem))
         {
            return false;
         }

         // Each side looks up its own add-ons in its own dictionary under its own id. A null
         // dictionary or a missing key gives null for that side.
         List<IfcId> thisLocalAddons = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list_) == true) ? list_ : null;
         List<IfcId> itemLocalAddons = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var list2_) == true) ? list2_ : null;

         // Attributes are checked in declaration order and the first mismatch returns false, so
         // the add-on comparison below runs only when all fields already agree.
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
            return false;
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
            return false;
         if (this.LiningDepth != typedItem.LiningDepth)
            return false;
         if (this.LiningThickness != typedItem.LiningThickness)
            return false;
         if (this.ThresholdDepth != typedItem.ThresholdDepth)
            return false;
         if (this.ThresholdThickness != typedItem.ThresholdThickness)
            return false;
         if (this.TransomThickness != typedItem.TransomThickness)
            return false;
         if (this.TransomOffset != typedItem.TransomOffset)
            return false;
         if (this.LiningOffset != typedItem.LiningOffset)
            return false;
         if (this.ThresholdOffset != typedItem.ThresholdOffset)
            return false;
         if (this.CasingThickness != typedItem.CasingThickness)
            return false;
         if (this.CasingDepth != typedItem.CasingDepth)
            return false;
         if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, typedItem.Database, typedItem.ShapeAspectStyle, itemAddOns))
            return false;
         // The final verdict compares the two add-on lists as sets through DeepEqualsExpressSet,
         // each resolved in its own database, with the same true flag used when DeepHash hashes
         // the set.
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisLocalAddons, thisAddOns, typedItem.Database, itemLocalAddons, itemAddOns, true);
      }
   }
}
