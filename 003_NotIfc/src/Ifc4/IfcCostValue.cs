/*
 * Represents one IFCCOSTVALUE record held in an IfcDatabase: it is built from ten attribute
 * entries, parsed from and written back to its text form, and deduplicated by content. Every
 * construction path computes a CRC-based content hash over the entries and hands it to the base
 * class. The public constructor then registers the instance with AddToDatabase, while the private
 * one leaves registration to the caller. Spawn and SpawnDeepCopyTo first probe the database with
 * an unregistered instance built on a null database, reuse a matching record when one exists, and
 * otherwise append a new one with the next free id. Copying between databases goes through a
 * shared map from source ids to target ids, which AddCopyTo reads and SpawnDeepCopyTo fills as it
 * goes.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Declares no attributes of its own: all ten entries are passed to IfcAppliedValue, and this
  /// class supplies the hashing, parsing, text output, copying and comparison for the IFCCOSTVALUE
  /// record type.
  /// </summary>
  public sealed class IfcCostValue : IfcAppliedValue
  {

    //  INSTANCE IDENTIFICATION
    public override IfcClassId ClassId()
    {
      return NotIfc.Ifc4.IfcClassId.IfcCostValue;
    }

/// <summary>
/// Computes the content hash from the given entries, forwards to the private constructor, and then
/// registers the new instance with AddToDatabase. Unlike Spawn, this path does not itself look for
/// an existing record with the same content.
/// </summary>
public IfcCostValue(IfcDatabase database, IfcId id, 
              Entry<IfcId> name_1, 
              Entry<IfcId> description_2, 
              Entry<IfcId> appliedValue_3, 
              Entry<IfcId> unitBasis_4, 
              Entry<IfcId> applicableDate_5, 
              Entry<IfcId> fixedUntilDate_6, 
              Entry<IfcId> category_7, 
              Entry<IfcId> condition_8, 
              Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
              Entry<ReadOnlyCollection<IfcId>> components_10)
      : this(database, id, 
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10,
             ComputeContentHash(
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10))
    {
      // Registration runs only after the base constructor has stored every entry and the hash, so
      // the database is handed a fully built record.
      AddToDatabase();
    }

    // Do not call manually
    private IfcCostValue(IfcDatabase database, IfcId id, 
              Entry<IfcId> name_1, 
              Entry<IfcId> description_2, 
              Entry<IfcId> appliedValue_3, 
              Entry<IfcId> unitBasis_4, 
              Entry<IfcId> applicableDate_5, 
              Entry<IfcId> fixedUntilDate_6, 
              Entry<IfcId> category_7, 
              Entry<IfcId> condition_8, 
              Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
              Entry<ReadOnlyCollection<IfcId>> components_10, 
              uint contentHash)
      : base(database, id, 
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10, 
             contentHash)
    {
    }


    // Adds an instance to database if it doesn't already exists.
    // Returns spawned or found instance.
    public static IfcCostValue Spawn(
              IfcDatabase db, 
              Entry<IfcId> name_1, 
              Entry<IfcId> description_2, 
              Entry<IfcId> appliedValue_3, 
              Entry<IfcId> unitBasis_4, 
              Entry<IfcId> applicableDate_5, 
              Entry<IfcId> fixedUntilDate_6, 
              Entry<IfcId> category_7, 
              Entry<IfcId> condition_8, 
              Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
              Entry<ReadOnlyCollection<IfcId>> components_10)
    {
      // The hash is computed once and reused for both the probe instance and the new instance, so
      // both carry the same hash.
      uint contentHash = ComputeContentHash(
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10);

      // The probe has a null database and IfcId.Null and is never added. It exists only so
      // ExistingIfcId can look for records with the same content. It is built through the private
      // constructor, so nothing gets registered.
      var sameIds = db.ExistingIfcId(new IfcCostValue(null, 
             IfcId.Null, 
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10, 
             contentHash));

      // When several equal records exist, the one with the smallest id is returned; for example,
      // matches with ids 12 and 7 yield record 7.
      if (sameIds != null)
        return (IfcCostValue)db.GetObject(new IfcId(sameIds.Select(x => x.Id).Min()));

      // New ids follow the current largest id, so with MaxIfcId() at 40 the new record gets 41.
      // The private constructor is used so that registration happens exactly once, on the call
      // below.
      var spawn = new IfcCostValue(db, new IfcId(db.MaxIfcId() + 1), 
             name_1, 
             description_2, 
             appliedValue_3, 
             unitBasis_4, 
             applicableDate_5, 
             fixedUntilDate_6, 
             category_7, 
             condition_8, 
             arithmeticOperator_9, 
             components_10, 
             contentHash);

      spawn.AddToDatabase();
      return spawn;
    }


    /// <summary>
    /// Builds a record from the already split attribute strings of one IFCCOSTVALUE line. Each
    /// attribute is parsed on its own. A failure logs an error, sets done to false and substitutes
    /// a null entry, so parsing continues and a record is still created. The guid argument is not
    /// read here. Because the public constructor is used, the returned object is already registered
    /// in the database whether or not done is true.
    /// </summary>
    public static (bool, IfcBase) TryCostValueFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool done = true;
      // Missing trailing attributes are read as "$". For example, with only eight strings in data,
      // indexes 8 and 9 both parse "$".
      string stringData = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> entryName_1;
      if (!ImportIO.TryFromIfcString(stringData, out entryName_1))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> entryDescription_2;
      if (!ImportIO.TryFromIfcString(stringData, out entryDescription_2))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryDescription_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> entryAppliedValue_3;
      // AppliedValue is the only attribute parsed through the SELECT variant, which also receives
      // the database.
      if (!ImportIO.TrySelectFromIfcString(stringData, database, out entryAppliedValue_3))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + stringData);
        entryAppliedValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> entryUnitBasis_4;
      if (!ImportIO.TryFromIfcString(stringData, out entryUnitBasis_4))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryUnitBasis_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> entryApplicableDate_5;
      if (!ImportIO.TryFromIfcString(stringData, out entryApplicableDate_5))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryApplicableDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (5 < data.Count) ? data[5] : "$";
      Entry<IfcId> entryFixedUntilDate_6;
      if (!ImportIO.TryFromIfcString(stringData, out entryFixedUntilDate_6))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryFixedUntilDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (6 < data.Count) ? data[6] : "$";
      Entry<IfcId> entryCategory_7;
      if (!ImportIO.TryFromIfcString(stringData, out entryCategory_7))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryCategory_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> entryCondition_8;
      if (!ImportIO.TryFromIfcString(stringData, out entryCondition_8))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
        entryCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      stringData = (8 < data.Count) ? data[8] : "$";
      Entry<IfcArithmeticOperatorEnum> entryArithmeticOperator_9;
      if (!ImportIO.TryFromIfcString(stringData, out entryArithmeticOperator_9))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcArithmeticOperatorEnum> from " + stringData);
        // The enum fallback pairs the null data marker with IfcArithmeticOperatorEnum.NULL as its
        // value.
        entryArithmeticOperator_9 = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Null, IfcArithmeticOperatorEnum.NULL);
      }
      stringData = (9 < data.Count) ? data[9] : "$";
      Entry<ReadOnlyCollection<IfcId>> entryComponents_10;
      if (!ImportIO.TryFromIfcString(stringData, out entryComponents_10))
      {
        done = false;
        Messages.Handle(Messages.Type.Error, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringData);
        // Components falls back to the shared empty id collection rather than a null collection,
        // so Components holds a collection after parsing even on failure.
        entryComponents_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      return (done, new IfcCostValue(database, id, 
             entryName_1, 
             entryDescription_2, 
             entryAppliedValue_3, 
             entryUnitBasis_4, 
             entryApplicableDate_5, 
             entryFixedUntilDate_6, 
             entryCategory_7, 
             entryCondition_8, 
             entryArithmeticOperator_9, 
             entryComponents_10));
    }
    /// <summary>
    /// Writes the attributes in the same order they are parsed. Most attributes go through
    /// SelectToIfcString with the database, while UnitBasis, ArithmeticOperator and Components use
    /// the plain ToIfcString overloads.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCOSTVALUE(" + ImportIO.SelectToIfcString(Name, Database) + "," 
             + ImportIO.SelectToIfcString(Description, Database) + "," 
             + ImportIO.SelectToIfcString(AppliedValue, Database) + "," 
             + ImportIO.ToIfcString(UnitBasis) + "," 
             + ImportIO.SelectToIfcString(ApplicableDate, Database) + "," 
             + ImportIO.SelectToIfcString(FixedUntilDate, Database) + "," 
             + ImportIO.SelectToIfcString(Category, Database) + "," 
             + ImportIO.SelectToIfcString(Condition, Database) + "," 
             + ImportIO.ToIfcString(ArithmeticOperator) + "," 
             + ImportIO.ToIfcString(Components)
             + ");";
    }
    /// <summary>
    /// Adds no references beyond those the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Recreates this record in another database with every id attribute rewritten through map,
    /// including the record's own id. ArithmeticOperator holds no id and is passed unchanged. The
    /// public constructor registers the copy in other, and no check against records already in
    /// other is made here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newIfcId_1 = SharedExtensions.IfcIdCopy(IfcId, map);
      var newName_1 = (Entry<IfcId>)Name.IfcIdCopy(map);
      var newDescription_2 = (Entry<IfcId>)Description.IfcIdCopy(map);
      var newAppliedValue_3 = (Entry<IfcId>)AppliedValue.IfcIdCopy(map);
      var newUnitBasis_4 = (Entry<IfcId>)UnitBasis.IfcIdCopy(map);
      var newApplicableDate_5 = (Entry<IfcId>)ApplicableDate.IfcIdCopy(map);
      var newFixedUntilDate_6 = (Entry<IfcId>)FixedUntilDate.IfcIdCopy(map);
      var newCategory_7 = (Entry<IfcId>)Category.IfcIdCopy(map);
      var newCondition_8 = (Entry<IfcId>)Condition.IfcIdCopy(map);
      var newComponents_10 = (Entry<ReadOnlyCollection<IfcId>>)Components.IfcIdCopy(map);

      new IfcCostValue(other, 
             newIfcId_1, 
             newName_1, 
             newDescription_2, 
             newAppliedValue_3, 
             newUnitBasis_4, 
             newApplicableDate_5, 
             newFixedUntilDate_6, 
             newCategory_7, 
             newCondition_8, 
             ArithmeticOperator, 
             newComponents_10);
    }

    /// <summary>
    /// Copies this record and what it refers to into target, at most once per source id: if map
    /// already holds this id, nothing happens. Referenced records are spawned first, so their
    /// target ids are known before this record's hash and equality are computed.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var newName_1 = (Entry<IfcId>)Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newDescription_2 = (Entry<IfcId>)Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newAppliedValue_3 = (Entry<IfcId>)AppliedValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newUnitBasis_4 = (Entry<IfcId>)UnitBasis.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newApplicableDate_5 = (Entry<IfcId>)ApplicableDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newFixedUntilDate_6 = (Entry<IfcId>)FixedUntilDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newCategory_7 = (Entry<IfcId>)Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newCondition_8 = (Entry<IfcId>)Condition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newComponents_10 = (Entry<ReadOnlyCollection<IfcId>>)Components.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        // The hash is taken over the remapped entries, so it can match records in target rather
        // than the source values.
        var contentHash = ComputeContentHash(
             newName_1, 
             newDescription_2, 
             newAppliedValue_3, 
             newUnitBasis_4, 
             newApplicableDate_5, 
             newFixedUntilDate_6, 
             newCategory_7, 
             newCondition_8, 
             ArithmeticOperator, 
             newComponents_10);
        var sameIds = target.ExistingIfcId(new IfcCostValue(null, 
             IfcId.Null, 
             newName_1, 
             newDescription_2, 
             newAppliedValue_3, 
             newUnitBasis_4, 
             newApplicableDate_5, 
             newFixedUntilDate_6, 
             newCategory_7, 
             newCondition_8, 
             ArithmeticOperator, 
             newComponents_10, 
             contentHash));

        if (sameIds != null)
        {
          // Candidates are tried in ascending id order, and each must also pass DeepEquals with
          // add-ons, since a matching CRC alone does not prove equal content. The first match is
          // mapped, and the method returns without spawning this record's add-ons.
          foreach (var id in sameIds.OrderBy(x => x.Id))
          {
            var testItem = target.GetObject(id);
            if (DeepEquals(thisAddOns, (IfcCostValue)testItem, targetAddOns, false))
            {
              map.Add(IfcId, id);
              return;
            }
          }
        }

        // Create new object and add it to target.
        var newItem = new IfcCostValue(target, new IfcId(target.MaxIfcId() + 1), 
             newName_1, 
             newDescription_2, 
             newAppliedValue_3, 
             newUnitBasis_4, 
             newApplicableDate_5, 
             newFixedUntilDate_6, 
             newCategory_7, 
             newCondition_8, 
             ArithmeticOperator, 
             newComponents_10, 
             contentHash);

        newItem.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so it is already in map while
        // they are copied.
        map.Add(IfcId, newItem.IfcId);

        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
        {
          // Add-on ids that no longer resolve in the source database are skipped. Each remaining
          // add-on is spawned into target hooked to the new record's id.
          var addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null);
          foreach (var addOn in addOns)
          {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing, in line with AddOnTo returning an empty sequence for this type.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// For this type, data equality and content equality are the same check.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// Compares the nine single-valued entries with == and the component list with ContentEquals. A
    /// null item or one of another type gives false. Referenced records are compared by id, not by
    /// their contents; DeepEquals is the content-following variant.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcCostValue i)
        {
          if (Name == i.Name && 
             Description == i.Description && 
             AppliedValue == i.AppliedValue && 
             UnitBasis == i.UnitBasis && 
             ApplicableDate == i.ApplicableDate && 
             FixedUntilDate == i.FixedUntilDate && 
             Category == i.Category && 
             Condition == i.Condition && 
             ArithmeticOperator == i.ArithmeticOperator && 
             Components.ContentEquals(i.Components))
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Folds the ten entries into a CRC32 in attribute order. Spawn, the constructors and
    /// SpawnDeepCopyTo all rely on this one function, so equal entries give equal hashes. Swapping
    /// two Add calls changes the result for records whose two entries differ.
    /// </summary>
    private static uint ComputeContentHash(
             Entry<IfcId> name_1, 
             Entry<IfcId> description_2, 
             Entry<IfcId> appliedValue_3, 
             Entry<IfcId> unitBasis_4, 
             Entry<IfcId> applicableDate_5, 
             Entry<IfcId> fixedUntilDate_6, 
             Entry<IfcId> category_7, 
             Entry<IfcId> condition_8, 
             Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
             Entry<ReadOnlyCollection<IfcId>> components_10)
    {
      var hash = new Crc32();

      hash.Add(name_1); 
      hash.Add(description_2); 
      hash.Add(appliedValue_3); 
      hash.Add(unitBasis_4); 
      hash.Add(applicableDate_5); 
      hash.Add(fixedUntilDate_6); 
      hash.Add(category_7); 
      hash.Add(condition_8); 
      // The operator is hashed by hand: first its data marker as one byte, then its value byte
      // only when the marker is DataEntry.Value. An unset operator therefore contributes one byte
      // whatever placeholder value it carries, and a set one contributes two.
      hash.Add((byte)arithmeticOperator_9.Data); if (arithmeticOperator_9.Data == DataEntry.Value) hash.Add((byte)arithmeticOperator_9.Value); 
      hash.Add(components_10); 
      return hash.Inverse;
    }

    #region IIfcExternalReference

    /// <summary>
    /// Returns no hosts, so this record is never attached to another record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    #endregion



    #region IIfcDeepComparable

    /// <summary>
    /// The record's own id is not hashed. Each reference attribute is passed to AddDeepHash
    /// together with Database and the add-on map, in the same attribute order as
    /// ComputeContentHash, and the operator is hashed the same way as there.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();


      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, AppliedValue, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, UnitBasis, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, ApplicableDate, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, FixedUntilDate, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, Category, addOns); 
      ImportDeepComparison.AddDeepHash(hash, Database, Condition, addOns); 
      hash.Add((byte)ArithmeticOperator.Data); if (ArithmeticOperator.Data == DataEntry.Value) hash.Add((byte)ArithmeticOperator.Value); 
      ImportDeepComparison.AddDeepHash(hash, Database, Components, addOns); 
      List<IfcId> thisAddOns;
      // The add-on list is null when the map is null or has no entry for this id, and that null is
      // passed on to DeepHashExpressSet.
      System.Collections.Generic.List<IfcId> addOnList = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
      return hash.Inverse;
    }


    /// <summary>
    /// Returns false at the first differing attribute, checking in the same order as DeepHash. Each
    /// side's references are resolved against its own database, so item may live in another
    /// database, as in SpawnDeepCopyTo. After the attributes, the two add-on lists are compared
    /// with DeepEqualsExpressSet, each looked up by its own record's id in its own map.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var o = item as IfcCostValue;
      if (o == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, AppliedValue, thisAddOns, o.Database, o.AppliedValue, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, UnitBasis, thisAddOns, o.Database, o.UnitBasis, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableDate, thisAddOns, o.Database, o.ApplicableDate, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, FixedUntilDate, thisAddOns, o.Database, o.FixedUntilDate, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, o.Database, o.Category, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Condition, thisAddOns, o.Database, o.Condition, itemAddOns)) return false;
      // The operator holds no reference, so the two entries are compared directly.
      if (ArithmeticOperator != o.ArithmeticOperator) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Components, thisAddOns, o.Database, o.Components, itemAddOns)) return false;
      List<IfcId> thisAddons;
      System.Collections.Generic.List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddons) ? thisAddons : null;
      System.Collections.Generic.List<IfcId> itemAddons;
      System.Collections.Generic.List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemAddons) ? itemAddons : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, o.Database, itemAddOnList, itemAddOns, true);
    }

    #endregion
  }
}
