/*
 * Represents one structural surface member inside an IfcDatabase, adding a predefined type and a
 * thickness to the attributes kept by IfcStructuralMember. New objects come from Spawn, from the
 * STEP row parser or from AddCopyTo, and each of these ends in the public constructor, which
 * hashes the content and registers the object. SameData, SameContent and the content hash look
 * only at this object's own attribute values. DeepHash and DeepEquals instead follow references
 * through the database and also include add-on entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public class IfcStructuralSurfaceMember : IfcStructuralMember
  {
    /// <summary>
    /// Held in an Entry together with a presence flag, so an unset type can be told apart from a
    /// set one.
    /// </summary>
    public readonly Entry<IfcStructuralSurfaceMemberTypeEnum> PredefinedType;
    /// <summary>
    /// A plain number, not a reference, so AddCopyTo copies it unchanged and the comparisons test
    /// it directly instead of resolving it through the database.
    /// </summary>
    public readonly Entry<double> Thickness;

    public override IfcClassId ClassId() => IfcClassId.IfcStructuralSurfaceMember;

    /// <summary>
    /// Computes the content hash, builds the object through the protected constructor and then
    /// calls AddToDatabase once. Registration sits here and not in the protected constructor, so a
    /// subclass can chain to that constructor and register only after its own construction has
    /// finished.
    /// </summary>
    public IfcStructuralSurfaceMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9)) { AddToDatabase(); }
    /// <summary>
    /// Stores the two local attributes once the base class has taken the shared attributes and the
    /// precomputed hash; it never registers the object.
    /// </summary>
    protected IfcStructuralSurfaceMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash){PredefinedType = predefinedType_8;Thickness = thickness_9;}

    /// <summary>
    /// Rejects a GlobalId the database already knows, then takes one past the current maximum id:
    /// if the largest id is 41, the new member gets 42.
    /// </summary>
    public static IfcStructuralSurfaceMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9){ if(db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcStructuralSurfaceMember.Spawn : database already contains guid " + globalId_1.IfcGuid); return new IfcStructuralSurfaceMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9); }

  /// <summary>
  /// Index 0 is skipped because the GlobalId arrives already parsed. A missing index reads as "$",
  /// the STEP unset token, so a row with 6 entries reads indices 6 to 8 as "$". A field that fails
  /// to parse is logged, set to a null entry and clears the flag, yet the object is still built and
  /// registered, so the caller always gets both the flag and the object.
  /// </summary>
  public static (bool,IfcBase) TryStructuralSurfaceMemberFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
  {
  string getAt;
  bool worked = true;
  getAt = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if(!ImportIO.TryFromIfcString(getAt, out ownerHistory_2)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3; if(!ImportIO.TryFromIfcString(getAt, out name_3)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4; if(!ImportIO.TryFromIfcString(getAt, out description_4)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 4 < data.Count ? data[4] : "$"; Entry<IfcId> objectType_5; if(!ImportIO.TryFromIfcString(getAt, out objectType_5)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 5 < data.Count ? data[5] : "$"; Entry<IfcId> objectPlacement_6; if(!ImportIO.TryFromIfcString(getAt, out objectPlacement_6)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 6 < data.Count ? data[6] : "$"; Entry<IfcId> representation_7; if(!ImportIO.TryFromIfcString(getAt, out representation_7)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 7 < data.Count ? data[7] : "$"; Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8; if(!ImportIO.TryFromIfcString(getAt, out predefinedType_8)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum> from " + getAt); predefinedType_8 = new Entry<IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, IfcStructuralSurfaceMemberTypeEnum.NULL);}	getAt = 8 < data.Count ? data[8] : "$"; Entry<double> thickness_9; if(!ImportIO.TryFromIfcString(getAt, out thickness_9)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMember " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from " + getAt); thickness_9 = new Entry<double>(DataEntry.Null, 0.0);}	return (worked, new IfcStructuralSurfaceMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9));
  }
	/// <summary>
	/// Writes the attributes in the order the parser reads them; Name, Description and ObjectType
	/// go through SelectToIfcString with the database.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEMEMBER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(Thickness) + ");";
  
    /// <summary>
    /// PredefinedType and Thickness are values, not references, so the base list already covers
    /// every id this member points to.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// The new id and every reference are translated through map, while GlobalId, PredefinedType
    /// and Thickness carry over as they are.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var id = SharedExtensions.IfcIdCopy(IfcId, map);
      var OwnerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var Name_ = ImportExtensions.IfcIdCopy(Name, map);
      var Description_ = ImportExtensions.IfcIdCopy(Description, map);
      var ObjectType_ = ImportExtensions.IfcIdCopy(ObjectType, map);
      var ObjectPlacement_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      var Representation_ = ImportExtensions.IfcIdCopy(Representation, map);
      new IfcStructuralSurfaceMember(other, id, GlobalId, OwnerHistory_, Name_, Description_, ObjectType_, ObjectPlacement_, Representation_, PredefinedType, Thickness); // Constructor adds to database
    }
    /// <summary>
    /// GlobalId and OwnerHistory must match before the content comparison runs.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item is IfcStructuralSurfaceMember attr && (GlobalId == attr.GlobalId) && (OwnerHistory == attr.OwnerHistory))
        return SameContent(attr);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    { // Do not compare GlobalId
      // The type pattern also matches subclasses, so the ClassId test stops an
      // IfcStructuralSurfaceMemberVarying from counting as equal to a plain member with the same
      // values.
      if(item is IfcStructuralSurfaceMember attr && (attr.ClassId() == IfcClassId.IfcStructuralSurfaceMember) &&
        (Name == attr.Name) &&
        (Description == attr.Description) &&
        (ObjectType == attr.ObjectType) &&
        (ObjectPlacement == attr.ObjectPlacement) &&
        (Representation == attr.Representation) &&
        (PredefinedType == attr.PredefinedType) && 
        (Thickness == attr.Thickness)
      )
        return true;
      return false;
    }
    /// <summary>
    /// Covers the same attributes that SameContent compares, so equal content always gives equal
    /// hashes. It is static because it runs before the base constructor is reached.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9)
    {
      var hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      // The presence byte always goes in, and the enum byte only when a value is set, so a null
      // type and a set type hash differently.
      hash.Add((byte)predefinedType_8.Data);
      if(predefinedType_8.Data == DataEntry.Value) hash.Add((byte)predefinedType_8.Value);
      ImportIO.Add(hash, thickness_9);
      return hash.Inverse;
    }

    /// <summary>
    /// Returns no ids, so this member is an add-on of no other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
            => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes referenced entities by the content they resolve to instead of by their ids, in
        /// the same field order that DeepEquals uses.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hashName = new Crc32();
            ImportDeepComparison.AddDeepHash(hashName, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hashName, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hashName, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hashName, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hashName, Database, Representation, addOns);
  hashName.Add((byte)PredefinedType.Data);
  if(PredefinedType.Data == DataEntry.Value) hashName.Add((byte)PredefinedType.Value);ImportIO.Add(hashName, Thickness);
            List<IfcId> addOnTo;
            // A null dictionary or a missing entry leaves the list null, and it is passed on to
            // the set hash that way.
            addOnTo = addOns != null && addOns.TryGetValue(IfcId, out var addOnToFound) ? addOnToFound : null;
            hashName.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));

            return hashName.Inverse;
        }
        /// <summary>
        /// The other member may live in another database; each reference is resolved on its own
        /// side, and the first mismatch ends the check.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
  if (item is not IfcStructuralSurfaceMember attr) return false;
  // Uses the same exact-class rule as SameContent, so a varying member never deep-equals a plain
  // one.
  if (IfcClassId.IfcStructuralSurfaceMember != attr.ClassId()) return false;
  if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, attr.Database, attr.Name, itemAddOns)) return false;
  if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, attr.Database, attr.Description, itemAddOns)) return false;
  if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, attr.Database, attr.ObjectType, itemAddOns)) return false;
  if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, attr.Database, attr.ObjectPlacement, itemAddOns)) return false;
  if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, attr.Database, attr.Representation, itemAddOns)) return false;
  if (PredefinedType != attr.PredefinedType) return false;
  if (Thickness != attr.Thickness) return false;
            List<IfcId> addOnTo;
            addOnTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnToFound) ? addOnToFound : null;
            List<IfcId> attrAddOnTo;
            attrAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(attr.IfcId, out var attrAddOnToFound) ? attrAddOnToFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnTo, thisAddOns, attr.Database, attrAddOnTo, itemAddOns, true)) return false;
            return true;
        }
  }
}
