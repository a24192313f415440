/*
 * Defines IfcStructuralSurfaceMemberVarying, a sealed subclass of IfcStructuralSurfaceMember that
 * adds no attributes. It differs from its base only in its class id, its STEP keyword and the
 * exact type its comparisons accept. Objects enter a database through Spawn, the STEP row parser
 * or AddCopyTo, and all three end in the public constructor, which hashes the content and then
 * registers the object. The content comparisons and the hash cover only the object's own values,
 * while DeepHash and DeepEquals resolve references through the database and include add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcStructuralSurfaceMemberVarying : IfcStructuralSurfaceMember
  {
    /// <summary>
    /// The base class's exact-class checks test against this id, which keeps instances of this
    /// class apart from plain members.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcStructuralSurfaceMemberVarying;

    /// <summary>
    /// Registers the object only after the whole chain has run. The base constructor reached here
    /// is the protected one, which does not register, so the object is added exactly once.
    /// </summary>
    public IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9)) { AddToDatabase(); }
    /// <summary>
    /// Private, so only the public constructor reaches it. It stores nothing itself because the
    /// base class holds every attribute.
    /// </summary>
    IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, contentHash){}

    /// <summary>
    /// Throws when the GlobalId is already known; otherwise it uses one past the largest id, so a
    /// maximum of 7 gives 8.
    /// </summary>
    public static IfcStructuralSurfaceMemberVarying Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9){ if(db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcStructuralSurfaceMemberVarying.Spawn : database already contains guid " + globalId_1.IfcGuid); return new IfcStructuralSurfaceMemberVarying(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9); }

  /// <summary>
  /// Uses the same row layout as the base parser: the GlobalId arrives separately and indices 1 to
  /// 8 map to the other attributes. A missing index reads as "$", and a failed field becomes a null
  /// entry, writes an error message and sets the flag to false. The object is built and registered
  /// whether or not every field parsed.
  /// </summary>
  public static (bool,IfcBase) TryStructuralSurfaceMemberVaryingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
  {
  string getAt;
  bool worked = true;
  getAt = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if(!ImportIO.TryFromIfcString(getAt, out ownerHistory_2)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3; if(!ImportIO.TryFromIfcString(getAt, out name_3)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4; if(!ImportIO.TryFromIfcString(getAt, out description_4)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 4 < data.Count ? data[4] : "$"; Entry<IfcId> objectType_5; if(!ImportIO.TryFromIfcString(getAt, out objectType_5)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 5 < data.Count ? data[5] : "$"; Entry<IfcId> objectPlacement_6; if(!ImportIO.TryFromIfcString(getAt, out objectPlacement_6)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 6 < data.Count ? data[6] : "$"; Entry<IfcId> representation_7; if(!ImportIO.TryFromIfcString(getAt, out representation_7)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + getAt); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}	getAt = 7 < data.Count ? data[7] : "$"; Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8; if(!ImportIO.TryFromIfcString(getAt, out predefinedType_8)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcStructuralSurfaceMemberTypeEnum> from " + getAt); predefinedType_8 = new Entry<IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, IfcStructuralSurfaceMemberTypeEnum.NULL);}	getAt = 8 < data.Count ? data[8] : "$"; Entry<double> thickness_9; if(!ImportIO.TryFromIfcString(getAt, out thickness_9)){ worked = false; Messages.Handle(Messages.Type.Error,"IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<double> from " + getAt); thickness_9 = new Entry<double>(DataEntry.Null, 0.0);}	return (worked, new IfcStructuralSurfaceMemberVarying(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9));
  }
	/// <summary>
	/// Only the keyword differs from the base output; the attribute order matches what the parser
	/// expects.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEMEMBERVARYING(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(Thickness) + ");";
  
    /// <summary>
    /// This class adds no attributes, so its referenced ids are exactly those of its base.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// The id and references come from map, while GlobalId and the value attributes are copied
    /// unchanged, so the copy keeps the source's GlobalId.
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
      new IfcStructuralSurfaceMemberVarying(other, id, GlobalId, OwnerHistory_, Name_, Description_, ObjectType_, ObjectPlacement_, Representation_, PredefinedType, Thickness); // Constructor adds to database
    }
    /// <summary>
    /// GlobalId and OwnerHistory must match before any content is compared.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item is IfcStructuralSurfaceMemberVarying attr && (GlobalId == attr.GlobalId) && (OwnerHistory == attr.OwnerHistory))
        return SameContent(attr);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    { // Do not compare GlobalId
      // Because the class is sealed, this type test alone accepts only this exact class, and no
      // ClassId test is needed.
      if(item is IfcStructuralSurfaceMemberVarying attr &&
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
    /// Takes the same inputs in the same order as the base hash, and leaves out GlobalId and
    /// OwnerHistory just as SameContent does.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9)
    {
      var hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      hash.Add((byte)predefinedType_8.Data);
      // A null PredefinedType adds one byte and a set one adds two, which keeps the two cases
      // apart.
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
        /// References are hashed by the content they resolve to in Database, so the same structure
        /// stored under different ids hashes alike.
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
            addOnTo = addOns != null && addOns.TryGetValue(IfcId, out var addOnToFound) ? addOnToFound : null;
            // The add-on set is hashed last; a missing dictionary or entry gives a null list.
            hashName.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));

            return hashName.Inverse;
        }
        /// <summary>
        /// Stops at the first difference. Each reference is resolved in its own object's database,
        /// so the two members may come from different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
  if (item is not IfcStructuralSurfaceMemberVarying attr) return false;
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
            // Each side's add-on list is looked up in its own dictionary by its own id, since the
            // two members' ids need not match.
            attrAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(attr.IfcId, out var attrAddOnToFound) ? attrAddOnToFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnTo, thisAddOns, attr.Database, attrAddOnTo, itemAddOns, true)) return false;
            return true;
        }
  }
}
