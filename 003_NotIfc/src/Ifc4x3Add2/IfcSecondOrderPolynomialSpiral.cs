/*
 * Defines a spiral entity made of a position reference and three numeric terms, and keeps it
 * registered in an IfcDatabase. There are three ways to create one. The public constructor
 * registers the entity immediately and is what parsing and copying use. Spawn returns an existing
 * equal entity or registers a new one. The text parser reads fields and ends in the public
 * constructor. A CRC-32 content hash over the four fields is computed once per construction and
 * handed to the base. SameContent, DeepHash and DeepEquals all walk the same fields in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
   /// <summary>Entity Name : IfcSecondOrderPolynomialSpiral<see cref="http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcgeometryresource/lexical/ifcsecondorderpolynomialspiral.htm"/></summary>
   public sealed class IfcSecondOrderPolynomialSpiral : IfcSpiral
   {
      /// <summary>
      /// Each term is an Entry, so it records whether a value was set separately from the number
      /// itself; a failed parse leaves DataEntry.Null with 0.
      /// </summary>
      public readonly Entry<double> QuadraticTerm;
      public readonly Entry<double> LinearTerm;
      public readonly Entry<double> ConstantTerm;

      public override IfcClassId ClassId() { return IfcClassId.IfcSecondOrderPolynomialSpiral; }
      /// <summary>
      /// Computes the content hash from the arguments and then calls AddToDatabase, so building an
      /// entity through this constructor is enough to add it to database; the parser and AddCopyTo
      /// rely on that.
      /// </summary>
      public IfcSecondOrderPolynomialSpiral(IfcDatabase database, IfcId id, 
      Entry<IfcId> position,
      Entry<double> quadraticTerm, 
      Entry<double> linearTerm, 
      Entry<double> constantTerm) : this(database, id, position, quadraticTerm, linearTerm, constantTerm, ComputeContentHash(position, quadraticTerm, linearTerm, constantTerm)) { AddToDatabase(); }

      /// <summary>
      /// Takes a precomputed hash and does not call AddToDatabase, which lets Spawn build an
      /// unregistered probe with a null database and reuse the same hash for the real entity.
      /// </summary>
      private IfcSecondOrderPolynomialSpiral(IfcDatabase database, IfcId id, 
      Entry<IfcId> position,
      Entry<double> quadraticTerm, 
      Entry<double> linearTerm, 
      Entry<double> constantTerm, uint contentHash) : base(database, id, position, contentHash)
      {
         QuadraticTerm = quadraticTerm;
         LinearTerm = linearTerm;
         ConstantTerm = constantTerm;
      }
      /// <summary>
      /// Will check if exact entity exists.  IfcId value is ignoredAll parameters must equal to return entity, otherwise created.
      /// </summary>
      /// <returns>Existing entity with ParameterCount parameters equal to passed values. Otherwise new entity.</returns>
      public static IfcSecondOrderPolynomialSpiral Spawn(IfcDatabase db, Entry<IfcId> position,
      Entry<double> quadraticTerm, 
      Entry<double> linearTerm, 
      Entry<double> constantTerm)
      {
         // The hash is computed once and shared by the probe and, if one is needed, the new
         // entity.
         uint hash = ComputeContentHash(position, quadraticTerm, linearTerm, constantTerm);
         // The probe has no database and IfcId.Null; it is not added anywhere and only serves as
         // the key passed to ExistingIfcId.
         IfcSecondOrderPolynomialSpiral value = new IfcSecondOrderPolynomialSpiral(null, IfcId.Null, position, quadraticTerm, linearTerm, constantTerm, hash);
         System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(value);
         // When ExistingIfcId returns a sequence, the entity with the smallest id in it is
         // returned and nothing is added; for example, ids 12 and 7 give the entity with id 7.
         if(ids != null)
            return (IfcSecondOrderPolynomialSpiral)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
         // Otherwise the new id is one past the current maximum (41 becomes 42); since the private
         // constructor does not register, AddToDatabase is called on the next line.
         value = new IfcSecondOrderPolynomialSpiral(db, new IfcId(db.MaxIfcId() + 1), position, quadraticTerm, linearTerm, constantTerm, hash);
         value.AddToDatabase();
         return value;
      }
      /// <summary>
      /// Reads fields from data by position: index 0 is the position and indexes 1 to 3 are the
      /// terms in declaration order.
      /// </summary>
      public static (bool, IfcBase) TrySecondOrderPolynomialSpiralFromIfcString(IfcDatabase database, IfcId id, QGuid guid, System.Collections.Generic.List<string> data)
      {
         bool success = true;
         // An index beyond data.Count is read as "$", the STEP token for an unset value, so a
         // short list is handed to the field parser rather than throwing.
         string str = (0 < data.Count ? data[0] : "$");
         Entry<IfcId> position_1;
         // Position is parsed as a select with the database at hand, not as a plain id like the
         // terms' sibling fields in other entities.
         if(!ImportIO.TrySelectFromIfcString(str, database, out position_1))
         {
            // A failed field clears success, logs an error, falls back to a Null entry and lets
            // parsing go on, so every field is reported in one pass.
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSecondOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
            position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         str = (1 < data.Count ? data[1] : "$");
         Entry<double> quadraticTerm_2;
         if(!ImportIO.TryFromIfcString(str, out quadraticTerm_2))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSecondOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
            quadraticTerm_2 = new Entry<double>(DataEntry.Null, 0);
         }
         str = (2 < data.Count ? data[2] : "$");
         Entry<double> linearTerm_3;
         if(!ImportIO.TryFromIfcString(str, out linearTerm_3))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSecondOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
            linearTerm_3 = new Entry<double>(DataEntry.Null, 0);
         }
         str = (3 < data.Count ? data[3] : "$");
         Entry<double> constantTerm_4;
         if(!ImportIO.TryFromIfcString(str, out constantTerm_4))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSecondOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
            constantTerm_4 = new Entry<double>(DataEntry.Null, 0);
         }
         // The public constructor is used here, so the entity is added to database even when
         // success is false; callers must check the flag.
         return (success, new IfcSecondOrderPolynomialSpiral(database, id, position_1, quadraticTerm_2, linearTerm_3, constantTerm_4));
      }
      
      /// <summary>
      /// Writes the fields in the order the parser reads them, with Position going through
      /// SelectToIfcString so it mirrors the select parse.
      /// </summary>
      public override string ToString()
      {
         return this.IfcId.ToIfcString() + "= IFCSECONDORDERPOLYNOMIALSPIRAL(" + Position.SelectToIfcString(Database) + "," + QuadraticTerm.ToIfcString() + "," + LinearTerm.ToIfcString() + "," + ConstantTerm.ToIfcString() + ");";
      }
      /// <summary>
      /// Adds no references of its own, because the three terms are numbers; whatever the base
      /// reports is passed through unchanged.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach(IfcId id in base.ReferencedIfcIds())
            yield return id;
      }
      /// <summary>
      /// The id and Position are remapped through map, the numeric terms are reused as they are,
      /// and the public constructor registers the copy in other.
      /// </summary>
      public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id = this.IfcId.IfcIdCopy(map);
         Entry<IfcId> position = Position.IfcIdCopy(map);
         IfcSecondOrderPolynomialSpiral value = new IfcSecondOrderPolynomialSpiral(other, id, position, QuadraticTerm, LinearTerm, ConstantTerm);
      }
      public override bool SameData(IIfcBase item) { return SameContent(item); }
      /// <summary>
      /// A null item or another type gives false; otherwise fields are compared in hash order and
      /// the first difference stops the check. Position is compared as an id, not by the entity it
      /// points to; DeepEquals does that.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null || !(item is IfcSecondOrderPolynomialSpiral))
            return false;
         IfcSecondOrderPolynomialSpiral o = (IfcSecondOrderPolynomialSpiral)item;
         if(Position != o.Position) return false;
         if(QuadraticTerm != o.QuadraticTerm) return false;
         if(LinearTerm != o.LinearTerm) return false;
         return ConstantTerm == o.ConstantTerm;
      }
      /// <summary>
      /// CRC-32 over the four fields in declaration order; changing the order or the set of fields
      /// changes every hash, so SameContent must stay in step with it.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> position, 
      Entry<double> quadraticTerm, 
      Entry<double> linearTerm, 
      Entry<double> constantTerm)
      {
         Crc32 crc = new Crc32();
         ImportIO.Add(crc, position);
         ImportIO.Add(crc, quadraticTerm);
         ImportIO.Add(crc, linearTerm);
         ImportIO.Add(crc, constantTerm);
         return crc.Inverse;
      }

      /// <summary>
      /// Reports no entities that this one is attached to.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
      {
         return System.Linq.Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Unlike the content hash, Position is hashed through what it refers to in Database, which
      /// must be an IfcDataStorage or the cast throws. The terms are added as plain values. The
      /// add-on ids listed for this entity are folded in last; there are none when addOns is null
      /// or has no key for this id.
      /// </summary>
      public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc = new Crc32();
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Position, addOns);
         ImportIO.Add(crc, QuadraticTerm);
         ImportIO.Add(crc, LinearTerm);
         ImportIO.Add(crc, ConstantTerm);
         System.Collections.Generic.List<IfcId> directed;
         System.Collections.Generic.List<IfcId> ids = (addOns != null && addOns.TryGetValue(this.IfcId, out directed) ? directed : null);
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
         return crc.Inverse;
      }
      /// <summary>
      /// Mirrors DeepHash step by step: Position through the referenced entities in each side's
      /// database, terms directly, then each side's add-on list looked up by its own id. The two
      /// must keep the same fields and order so that entities judged equal also hash alike.
      /// </summary>
      public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if(item == null || !(item is IfcSecondOrderPolynomialSpiral))
            return false;
         IfcSecondOrderPolynomialSpiral o = (IfcSecondOrderPolynomialSpiral)item;
         if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)o.Database, o.Position, itemAddOns)) return false;
         if(QuadraticTerm != o.QuadraticTerm) return false;
         if(LinearTerm != o.LinearTerm) return false;
         if(ConstantTerm != o.ConstantTerm) return false;
         System.Collections.Generic.List<IfcId> thisDirected;
         System.Collections.Generic.List<IfcId> thisIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisDirected) ? thisDirected : null);
         System.Collections.Generic.List<IfcId> itemDirected;
         System.Collections.Generic.List<IfcId> itemIds = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemDirected) ? itemDirected : null);
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, o.Database, itemIds, itemAddOns, true);
      }
   }
}
