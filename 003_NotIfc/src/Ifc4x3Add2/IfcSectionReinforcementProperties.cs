/*
 * Holds one section reinforcement property record inside an IfcDatabase: three length values, a
 * bar role, one reference to a section definition and a set of references to records of this same
 * type. A record gets into a database in one of three ways: through the public constructor, which
 * hashes the content and registers itself; through Spawn, which first looks for a stored record
 * with equal content; or through the string parser used on import. ToString writes the record back
 * out as a STEP-style line. ReferencedIfcIds, AddCopyTo, SameContent, DeepHash and DeepEquals let
 * the database walk, copy, hash and compare records, and each of them handles the reference set
 * with the set-specific helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
/// <summary>HEADER: IFCSECTIONREINFORCEMENTPROPERTIES
/// 
/// IfcSectionReinforcementProperties defines the attributes required to describe an element's longitudinal section reinforcement including its longitudinal cut points and anchoring - as a reference to begin and end curve placements. It is intended to be used only when a base curve and/or centerline alignment are not enough to construct the actual bars along a beam for the purpose of bar bending scheduling. In such cases, it is typically the case that the bar curve is offset from the beam and depends on the specific cross section construction.</summary>
  public sealed class IfcSectionReinforcementProperties : IfcPreDefinedProperties
  {
    /// <summary> IfcLengthMeasure</summary>
    public readonly Entry<double> LongitudinalStartPosition;
    /// <summary> IfcLengthMeasure</summary>
    public readonly Entry<double> LongitudinalEndPosition;
    /// <summary> IfcLengthMeasure</summary>
    public readonly Entry<double> TransversePosition;
    /// <summary> IfcReinforcingBarRoleEnum</summary>
    public readonly Entry<IfcReinforcingBarRoleEnum> ReinforcementRole;
    /// <summary> IfcSectionProperties</summary>
    public readonly Entry<IfcId> SectionDefinition;
    /// <summary> SET OF IfcSectionReinforcementProperties</summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> CrossSectionReinforcementDefinitions;

    /// <summary>
    /// Type tag the database uses to identify and group records of this class.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcSectionReinforcementProperties; }

    /// <summary>
    /// Registers the record under the id the caller supplies and does no duplicate check, unlike
    /// Spawn. The content hash is computed from the six entries before the private constructor
    /// stores them.
    /// </summary>
    public IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6) : this(database, id, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6))
    {
      // Runs only after the chained private constructor has assigned every field, so the database
      // receives a fully populated object.
      AddToDatabase();
    }

    /// <summary>
    /// Stores the entries and passes the hash to the base but never registers the object. Spawn
    /// uses it to build an unregistered lookup probe with a null database and to create objects it
    /// registers itself.
    /// </summary>
    private IfcSectionReinforcementProperties(IfcDatabase database, IfcId id, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6, uint contentHash) : base(database, id, contentHash)
    {
      LongitudinalStartPosition = longitudinalStartPosition_1;
      LongitudinalEndPosition = longitudinalEndPosition_2;
      TransversePosition = transversePosition_3;
      ReinforcementRole = reinforcementRole_4;
      SectionDefinition = sectionDefinition_5;
      CrossSectionReinforcementDefinitions = crossSectionReinforcementDefinitions_6;
    }

    public static IfcSectionReinforcementProperties Spawn(IfcDatabase db, Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6)
    {
      // The hash is computed once and shared by the lookup probe and, if one is needed, by the new
      // record.
      uint hash = ComputeContentHash(longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6);
      // The probe is built only to ask the database for ids of records with matching content. Its
      // id is IfcId.Null and it is never added.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSectionReinforcementProperties(null, IfcId.Null, longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, hash));
      // When the lookup returns a sequence, the record with the smallest numeric Id is reused. For
      // example, matches #12 and #7 give #7, so repeated calls with the same values return the
      // same object.
      if (existing != null) return (IfcSectionReinforcementProperties)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new id is one above the current maximum: with a highest id of 41, the record becomes
      // #42.
      IfcSectionReinforcementProperties obj = new IfcSectionReinforcementProperties(db, new IfcId(db.MaxIfcId() + 1), longitudinalStartPosition_1, longitudinalEndPosition_2, transversePosition_3, reinforcementRole_4, sectionDefinition_5, crossSectionReinforcementDefinitions_6, hash);
      // The private constructor does not register the object, so registration has to happen
      // explicitly here.
      obj.AddToDatabase();
      return obj;
    }

    /// <summary>
    /// The data list holds raw attribute strings in schema order, and a missing position is read as
    /// "$", the STEP unset marker. When an attribute fails to parse, a warning is logged, a Null
    /// entry is substituted and the returned flag is cleared. The object is still built and
    /// registered under the given id.
    /// </summary>
    public static (bool, IfcBase) TrySectionReinforcementPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      // Starts true and turns false on the first parse failure. It is returned as the first
      // element of the tuple.
      bool hasOptionals = true;
      // LongitudinalStartPosition : IfcLengthMeasure
      string item = data.Count > 0 ? data[0] : "$";
      // With only four strings in data, for example, positions 4 and 5 fall back to "$". A failed
      // length falls back to a Null entry holding 0.
      if (!ImportIO.TryFromIfcString(item, out Entry<double> longitudinalStartPosition)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); longitudinalStartPosition = new Entry<double>(DataEntry.Null, 0); };
      // LongitudinalEndPosition : IfcLengthMeasure
      item = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<double> longitudinalEndPosition)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); longitudinalEndPosition = new Entry<double>(DataEntry.Null, 0); };
      // TransversePosition : IfcLengthMeasure
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<double> transversePosition)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); transversePosition = new Entry<double>(DataEntry.Null, 0); };
      // ReinforcementRole : IfcReinforcingBarRoleEnum
      item = data.Count > 3 ? data[3] : "$";
      // A failed role falls back to a Null entry holding IfcReinforcingBarRoleEnum.NULL.
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcReinforcingBarRoleEnum> reinforcementRole)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum> from " + item); reinforcementRole = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Null, IfcReinforcingBarRoleEnum.NULL); };
      // SectionDefinition : IfcSectionProperties
      item = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> sectionDefinition)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); sectionDefinition = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      // CrossSectionReinforcementDefinitions : SET OF IfcSectionReinforcementProperties
      item = data.Count > 5 ? data[5] : "$";
      // A failed set falls back to a Null entry holding the shared empty id collection rather than
      // null.
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSectionReinforcementProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); crossSectionReinforcementDefinitions = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };

      // Uses the public constructor, so the parsed record is hashed and registered under the id
      // taken from the file.
      return (hasOptionals, (new IfcSectionReinforcementProperties(database, id, longitudinalStartPosition, longitudinalEndPosition, transversePosition, reinforcementRole, sectionDefinition, crossSectionReinforcementDefinitions)));
    }

    /// <summary>
    /// Writes the attributes in the same order the parser reads them, separated by commas, after
    /// the record's own id.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSECTIONREINFORCEMENTPROPERTIES(" + ImportIO.ToIfcString(LongitudinalStartPosition) + "," + ImportIO.ToIfcString(LongitudinalEndPosition) + "," + ImportIO.ToIfcString(TransversePosition) + "," + ImportIO.ToIfcString(ReinforcementRole) + "," + ImportIO.ToIfcString(SectionDefinition) + "," + ImportIO.ToIfcString(CrossSectionReinforcementDefinitions) + ");"; }

    /// <summary>
    /// Yields only the references that are actually set, skipping Null entries and null ids. The
    /// lengths and the role carry no references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (SectionDefinition.Data == DataEntry.Value && !SectionDefinition.Value.IsNull) yield return SectionDefinition.Value;
      if (CrossSectionReinforcementDefinitions.Data == DataEntry.Value && CrossSectionReinforcementDefinitions.Value != null)
        foreach (IfcId id in CrossSectionReinforcementDefinitions.Value.Where(id => !id.IsNull)) yield return id;
    }

    /// <summary>
    /// Ids, including the record's own id, are remapped through map. Plain values are passed
    /// unchanged, and the public constructor registers the copy in the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId idCopy = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> sectionDefinitionCopy = SectionDefinition.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitionsCopy = CrossSectionReinforcementDefinitions.IfcIdCopy(map);
      new IfcSectionReinforcementProperties(other, idCopy, LongitudinalStartPosition, LongitudinalEndPosition, TransversePosition, ReinforcementRole, sectionDefinitionCopy, crossSectionReinforcementDefinitionsCopy);
    }

    /// <summary>
    /// For this record, data equality and content equality are the same test.
    /// </summary>
    public override bool SameData(IIfcBase item) { return SameContent(item); }

    /// <summary>
    /// Compares stored ids as they are, without following them into the records they name;
    /// DeepEquals is the method that follows them. The reference set goes through
    /// ContentEqualsExpressSet rather than !=.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      IfcSectionReinforcementProperties obj = item as IfcSectionReinforcementProperties;
      if (obj == null) return false;
      if (LongitudinalStartPosition != obj.LongitudinalStartPosition) return false;
      if (LongitudinalEndPosition != obj.LongitudinalEndPosition) return false;
      if (TransversePosition != obj.TransversePosition) return false;
      if (ReinforcementRole != obj.ReinforcementRole) return false;
      if (SectionDefinition != obj.SectionDefinition) return false;
      if (!CrossSectionReinforcementDefinitions.ContentEqualsExpressSet(obj.CrossSectionReinforcementDefinitions)) return false;
      return true;
    }

    /// <summary>
    /// Fields are added in declaration order. The role contributes its Data state byte and, only
    /// when a value is present, the enum byte as well, so a Null role and a set role hash
    /// differently. The reference set is added with the set-specific helper, matching the
    /// comparison in SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<double> longitudinalStartPosition_1, Entry<double> longitudinalEndPosition_2, Entry<double> transversePosition_3, Entry<IfcReinforcingBarRoleEnum> reinforcementRole_4, Entry<IfcId> sectionDefinition_5, Entry<ReadOnlyCollection<IfcId>> crossSectionReinforcementDefinitions_6)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, longitudinalStartPosition_1);
      ImportIO.Add(crc, longitudinalEndPosition_2);
      ImportIO.Add(crc, transversePosition_3);
      crc.Add((byte)reinforcementRole_4.Data);
      if (reinforcementRole_4.Data == DataEntry.Value) crc.Add((byte)reinforcementRole_4.Value);
      ImportIO.Add(crc, sectionDefinition_5);
      crc.AddExpressSet(crossSectionReinforcementDefinitions_6);
      return crc.Inverse;
    }

    /// <summary>
    /// Returns no ids, so this record is never attached as an add-on to another record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Mirrors ComputeContentHash, except that the references are hashed through AddDeepHash
    /// against Database instead of as raw ids. The add-ons registered for this record's id are then
    /// folded in.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, LongitudinalStartPosition);
      ImportIO.Add(crc, LongitudinalEndPosition);
      ImportIO.Add(crc, TransversePosition);
      crc.Add((byte)ReinforcementRole.Data);
      if (ReinforcementRole.Data == DataEntry.Value) crc.Add((byte)ReinforcementRole.Value);
      crc.AddDeepHash(Database, SectionDefinition, addOns);
      crc.AddDeepHashExpressSet(Database, CrossSectionReinforcementDefinitions, addOns);
      // When addOns is null or has no entry for this id, DeepHashExpressSet still runs with a null
      // list, so every record's hash receives an add-on contribution.
      List<IfcId> addOn; if (addOns != null && addOns.TryGetValue(IfcId, out addOn)) crc.Add(Database.DeepHashExpressSet(addOn, addOns, true)); else crc.Add(Database.DeepHashExpressSet(null, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Values are compared directly, while references are followed in each side's own database
    /// using that side's add-on map. Finally the two records' own add-on lists are compared as
    /// sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      IfcSectionReinforcementProperties obj = item as IfcSectionReinforcementProperties;
      if (obj == null) return false;
      if (LongitudinalStartPosition != obj.LongitudinalStartPosition) return false;
      if (LongitudinalEndPosition != obj.LongitudinalEndPosition) return false;
      if (TransversePosition != obj.TransversePosition) return false;
      if (ReinforcementRole != obj.ReinforcementRole) return false;
      if (!Database.DeepEquals(SectionDefinition, thisAddOns, obj.Database, obj.SectionDefinition, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(CrossSectionReinforcementDefinitions, thisAddOns, obj.Database, obj.CrossSectionReinforcementDefinitions, itemAddOns)) return false;
      // A missing map and a missing key both produce a null list, matching how DeepHash treats
      // them.
      List<IfcId> thisAddOn; if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out thisAddOn)) thisAddOn = null;
      List<IfcId> itemAddOn; if (itemAddOns == null || !itemAddOns.TryGetValue(obj.IfcId, out itemAddOn)) itemAddOn = null;
      if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true)) return false;
      return true;
    }
  }
}
