/*
 * Represents one IFCASSET record held in an IfcDatabase. On top of the attributes passed on to
 * IfcGroup, it adds nine Entry<IfcId> attributes. Instances are created in three ways: by the
 * public constructor, by Spawn, which assigns the next free id, or by TryAssetFromIfcString, which
 * parses STEP tokens. All three end in the public constructor, which computes a CRC32 content hash
 * and registers the instance with AddToDatabase. From there, ToString writes the record back out,
 * ReferencedIfcIds and AddCopyTo walk or remap its references, and two pairs of methods compare
 * instances. SameData and SameContent do a shallow field-by-field check, while DeepHash and
 * DeepEquals follow the references recursively through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcAsset : IfcGroup
   {
      /// <summary>
      /// Each of the nine attributes is stored as an Entry&lt;IfcId&gt;. Data says whether a value
      /// is present, and Value is read as a referenced id only when Data is DataEntry.Value. The
      /// fields are readonly and are assigned once, in the private constructor.
      /// </summary>
      public readonly Entry<IfcId> AssetID;
      public readonly Entry<IfcId> OriginalValue;
      public readonly Entry<IfcId> CurrentValue;
      public readonly Entry<IfcId> TotalReplacementCost;
      public readonly Entry<IfcId> Owner;
      public readonly Entry<IfcId> User;
      public readonly Entry<IfcId> ResponsiblePerson;
      public readonly Entry<IfcId> IncorporationDate;
      public readonly Entry<IfcId> DepreciatedValue;

      /// <summary>
      /// Gives the schema class tag used to tell this entity type apart from the other IfcBase
      /// subclasses.
      /// </summary>
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcAsset;
      }

      /// <summary>
      /// Constructor to be used within NotIfc
      /// </summary>
      public IfcAsset(IfcDatabase database, IfcId id,
         QGuid globalId_1,
         Entry<IfcId> ownerHistory_2,
         Entry<IfcId> name_3,
         Entry<IfcId> description_4,
         Entry<IfcId> objectType_5,
         Entry<IfcId> assetID_6,
         Entry<IfcId> originalValue_7,
         Entry<IfcId> currentValue_8,
         Entry<IfcId> totalReplacementCost_9,
         Entry<IfcId> owner_10,
         Entry<IfcId> user_11,
         Entry<IfcId> responsiblePerson_12,
         Entry<IfcId> incorporationDate_13,
         Entry<IfcId> depreciatedValue_14) :
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, assetID_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14,
            ComputeContentHash(name_3, description_4, objectType_5, assetID_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14))
      {
         // This runs after the chained private constructor has set every field, so the instance is
         // complete before the database sees it. The hash passed down covers name_3 through
         // depreciatedValue_14 but not globalId_1 or ownerHistory_2. Two assets that differ only
         // in those two values therefore get the same content hash, which matches what SameContent
         // compares.
         AddToDatabase();
      }

      /// <summary>
      /// Constructor to be used within NotIfc
      /// </summary>
      private IfcAsset(IfcDatabase database, IfcId id,
         QGuid globalId_1,
         Entry<IfcId> ownerHistory_2,
         Entry<IfcId> name_3,
         Entry<IfcId> description_4,
         Entry<IfcId> objectType_5,
         Entry<IfcId> assetID_6,
         Entry<IfcId> originalValue_7,
         Entry<IfcId> currentValue_8,
         Entry<IfcId> totalReplacementCost_9,
         Entry<IfcId> owner_10,
         Entry<IfcId> user_11,
         Entry<IfcId> responsiblePerson_12,
         Entry<IfcId> incorporationDate_13,
         Entry<IfcId> depreciatedValue_14,
         uint contentHash) :
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
      {
         // The base constructor has already stored the inherited attributes and the content hash.
         // Only the IfcAsset-specific attributes are assigned here, and they are never changed
         // afterwards.
         AssetID = assetID_6;
         OriginalValue = originalValue_7;
         CurrentValue = currentValue_8;
         TotalReplacementCost = totalReplacementCost_9;
         Owner = owner_10;
         User = user_11;
         ResponsiblePerson = responsiblePerson_12;
         IncorporationDate = incorporationDate_13;
         DepreciatedValue = depreciatedValue_14;
      }

      /// <summary>
      /// Constructor to be used while spawning, throws exception if db already contains item with globalId and create id
      /// </summary>
      public static IfcAsset Spawn(
         IfcDatabase db,
         QGuid globalId_1,
         Entry<IfcId> ownerHistory_2,
         Entry<IfcId> name_3,
         Entry<IfcId> description_4,
         Entry<IfcId> objectType_5,
         Entry<IfcId> assetID_6,
         Entry<IfcId> originalValue_7,
         Entry<IfcId> currentValue_8,
         Entry<IfcId> totalReplacementCost_9,
         Entry<IfcId> owner_10,
         Entry<IfcId> user_11,
         Entry<IfcId> responsiblePerson_12,
         Entry<IfcId> incorporationDate_13,
         Entry<IfcId> depreciatedValue_14)
      {
         // The guid must not already be mapped to an id in db; a duplicate throws before any
         // instance is created. The new id is one past the current maximum. For example, if
         // MaxIfcId() returns 41 the asset gets id 42, and the public constructor then adds it to
         // db.
         if (db.GetIfcIdForGuid(globalId_1) != null)
            throw new Exception("IfcAsset.Spawn : database already contains guid " + globalId_1.IfcGuid);
         return new IfcAsset(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, assetID_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14);
      }

      /// <summary>
      /// Constructor to be used by reading from Ifc-String
      /// </summary>
      public static (bool, IfcBase) TryAssetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         // rc stays true only if every token parses. A failed token is logged, replaced by a Null
         // entry, and parsing goes on, so one call reports every bad attribute and still builds an
         // instance.
         bool rc = true;
         string token;

         // Index i of data holds STEP attribute i+1, so data[1] is OwnerHistory and data[13] is
         // DepreciatedValue. data[0] is not read here because the guid comes in as globalId_1.
         // Missing trailing tokens default to "$", the STEP unset marker. For example, a list of
         // 10 tokens leaves indices 10 to 13 as "$".
         token = 1 < data.Count ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> ownerHistory_2))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            // The substitute entry is DataEntry.Null with IfcId.Null. ReferencedIfcIds skips it
            // because its Data is not DataEntry.Value.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 2 < data.Count ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_3))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 3 < data.Count ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> description_4))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 4 < data.Count ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> objectType_5))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 5 < data.Count ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> assetID_6))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            assetID_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 6 < data.Count ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> originalValue_7))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            originalValue_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 7 < data.Count ? data[7] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> currentValue_8))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            currentValue_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 8 < data.Count ? data[8] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> totalReplacementCost_9))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            totalReplacementCost_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 9 < data.Count ? data[9] : "$";
         // Owner is parsed as a SELECT, which needs the database to resolve the token, unlike the
         // plain id attributes parsed above.
         if (!ImportIO.TrySelectFromIfcString(token, database, out Entry<IfcId> owner_10))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {token}");
            owner_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 10 < data.Count ? data[10] : "$";
         // User is parsed as a SELECT against the database, in the same way as Owner.
         if (!ImportIO.TrySelectFromIfcString(token, database, out Entry<IfcId> user_11))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {token}");
            user_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 11 < data.Count ? data[11] : "$";
         // From here the remaining attributes go back to the plain id parser with no database
         // lookup.
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> responsiblePerson_12))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            responsiblePerson_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 12 < data.Count ? data[12] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> incorporationDate_13))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            incorporationDate_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         token = 13 < data.Count ? data[13] : "$";
         if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> depreciatedValue_14))
         {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcAsset {id.ToIfcString()} : Cannot parse Entry<IfcId> from {token}");
            depreciatedValue_14 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         // This goes through the public constructor, so a partly failed parse is still hashed and
         // added to the database. Callers must check the first tuple item to learn whether any
         // attribute fell back to Null.
         return (rc, new IfcAsset(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, assetID_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14));
      }

      /// <summary>
      /// Ifc-String representation of this instance
      /// </summary>
      public override string ToString()
      {
         // The attributes are written in the same order as the parse indices, so the output can be
         // read back by TryAssetFromIfcString. Name, Description, ObjectType, AssetID, Owner and
         // User are written with SelectToIfcString and Database, while GlobalId, OwnerHistory and
         // the rest use plain ToIfcString.
         return IfcId.ToIfcString() +
            $"= IFCASSET({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{AssetID.SelectToIfcString(Database)},{OriginalValue.ToIfcString()},{CurrentValue.ToIfcString()},{TotalReplacementCost.ToIfcString()},{Owner.SelectToIfcString(Database)},{User.SelectToIfcString(Database)},{ResponsiblePerson.ToIfcString()},{IncorporationDate.ToIfcString()},{DepreciatedValue.ToIfcString()});";
      }

      /// <summary>
      /// Returns a one-level deep list of ids of ifc-objects referenced by the Ifc-Attributes of this instance
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // The base class ids come first and this class's attributes follow in declaration order.
         // An attribute is yielded only when Data is DataEntry.Value and the id is not null. Equal
         // ids held by several attributes are each yielded, so the sequence is not deduplicated.
         foreach (var id in base.ReferencedIfcIds())
            yield return id;
         if (AssetID.Data == DataEntry.Value)
            if (!AssetID.Value.IsNull)
               yield return AssetID.Value;
         if (OriginalValue.Data == DataEntry.Value)
            if (!OriginalValue.Value.IsNull)
               yield return OriginalValue.Value;
         if (CurrentValue.Data == DataEntry.Value)
            if (!CurrentValue.Value.IsNull)
               yield return CurrentValue.Value;
         if (TotalReplacementCost.Data == DataEntry.Value)
            if (!TotalReplacementCost.Value.IsNull)
               yield return TotalReplacementCost.Value;
         if (Owner.Data == DataEntry.Value)
            if (!Owner.Value.IsNull)
               yield return Owner.Value;
         if (User.Data == DataEntry.Value)
            if (!User.Value.IsNull)
               yield return User.Value;
         if (ResponsiblePerson.Data == DataEntry.Value)
            if (!ResponsiblePerson.Value.IsNull)
               yield return ResponsiblePerson.Value;
         if (IncorporationDate.Data == DataEntry.Value)
            if (!IncorporationDate.Value.IsNull)
               yield return IncorporationDate.Value;
         if (DepreciatedValue.Data == DataEntry.Value)
            if (!DepreciatedValue.Value.IsNull)
               yield return DepreciatedValue.Value;
      }

      /// <summary>
      /// Adds accoding item with same content (not NOT-same-guid) in database other, uses already modified attributes in to add items to if those have been referenced before
      /// if not those will be added in addition
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {

         // Every id, including this instance's own, is passed through IfcIdCopy with map, so the
         // copy refers to ids that are valid in other rather than in this database.
         var this_Id_0 = this.IfcId.IfcIdCopy(map);
         var this_OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
         var this_Name_3 = Name.IfcIdCopy(map);
         var this_Description_4 = Description.IfcIdCopy(map);
         var this_ObjectType_5 = ObjectType.IfcIdCopy(map);
         var this_AssetID_6 = AssetID.IfcIdCopy(map);
         var this_OriginalValue_7 = OriginalValue.IfcIdCopy(map);
         var this_CurrentValue_8 = CurrentValue.IfcIdCopy(map);
         var this_TotalReplacementCost_9 = TotalReplacementCost.IfcIdCopy(map);
         var this_Owner_10 = Owner.IfcIdCopy(map);
         var this_User_11 = User.IfcIdCopy(map);
         var this_ResponsiblePerson_12 = ResponsiblePerson.IfcIdCopy(map);
         var this_IncorporationDate_13 = IncorporationDate.IfcIdCopy(map);
         var this_DepreciatedValue_14 = DepreciatedValue.IfcIdCopy(map);
         // The object is not kept here because the public constructor registers it with other
         // through AddToDatabase. GlobalId is copied unchanged, so other must not already contain
         // this guid.
         new IfcAsset(other, this_Id_0, this.GlobalId, this_OwnerHistory_2, this_Name_3, this_Description_4, this_ObjectType_5, this_AssetID_6, this_OriginalValue_7, this_CurrentValue_8, this_TotalReplacementCost_9, this_Owner_10, this_User_11, this_ResponsiblePerson_12, this_IncorporationDate_13, this_DepreciatedValue_14);
      }

      /// <summary>
      /// Is equal to item (order may differ)
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         // SameData is SameContent plus matching type, GlobalId and OwnerHistory. Ids are compared
         // directly, so two assets in different databases whose references carry different ids are
         // not equal here.
         if (item is IfcAsset it)
            if (this.GlobalId == it.GlobalId)
               if (this.OwnerHistory == it.OwnerHistory)
                  return SameContent(it);
         return false;
      }

      /// <summary>
      /// Is equal to item in content but not defining guid (use NotIfcSame to compare ifc-objects of different database/dll/ifc-versions
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         // Exactly the twelve entries that feed ComputeContentHash are compared, and GlobalId and
         // OwnerHistory are left out. The chain returns false at the first mismatch or when item
         // is not an IfcAsset.
         if (item is IfcAsset it)
            if (this.Name == it.Name)
               if (this.Description == it.Description)
                  if (this.ObjectType == it.ObjectType)
                     if (this.AssetID == it.AssetID)
                        if (this.OriginalValue == it.OriginalValue)
                           if (this.CurrentValue == it.CurrentValue)
                              if (this.TotalReplacementCost == it.TotalReplacementCost)
                                 if (this.Owner == it.Owner)
                                    if (this.User == it.User)
                                       if (this.ResponsiblePerson == it.ResponsiblePerson)
                                          if (this.IncorporationDate == it.IncorporationDate)
                                             return this.DepreciatedValue == it.DepreciatedValue;
         return false;
      }

      /// <summary>
      /// Computes a hash containing all data within and referenced in the Ifc-String outpu and all depending data recursively
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> assetID_6,
            Entry<IfcId> originalValue_7,
            Entry<IfcId> currentValue_8,
            Entry<IfcId> totalReplacementCost_9,
            Entry<IfcId> owner_10,
            Entry<IfcId> user_11,
            Entry<IfcId> responsiblePerson_12,
            Entry<IfcId> incorporationDate_13,
            Entry<IfcId> depreciatedValue_14)
      {
         // The entries are added in a fixed attribute order. Reordering these calls changes the
         // hash for the same data, so stored or compared hashes would no longer line up.
         Crc32 crc = new Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.Add(objectType_5);
         crc.Add(assetID_6);
         crc.Add(originalValue_7);
         crc.Add(currentValue_8);
         crc.Add(totalReplacementCost_9);
         crc.Add(owner_10);
         crc.Add(user_11);
         crc.Add(responsiblePerson_12);
         crc.Add(incorporationDate_13);
         crc.Add(depreciatedValue_14);
         return crc.Inverse;
      }

      /// <summary>
      /// defines whether instance should be called as AddOn (when being referenced from other data) for other instances (like IfcPropertySet having HasProperties as IfcPropertySetDefinition)
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

      /// <summary>
      /// Returns a crc32 hash having same data for each exact copy of data within this and all referenced data recursively (even if having other Ids within other databases
      /// addOns allows to give other Ids to ifc-instances (either via custom dictionary or as alist stored within this instance)
      /// callAsAddOn is true in case this was called as AddOn (i.e. an other object called this as comparison
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         // Each attribute is hashed through what it references in this Database rather than by its
         // raw id. This lets exact copies in other databases with different ids produce the same
         // value. The attribute order matches DeepEquals.
         Crc32 crc = new Crc32();
         crc.AddDeepHash(this.Database, Name, addOns);
         crc.AddDeepHash(this.Database, Description, addOns);
         crc.AddDeepHash(this.Database, ObjectType, addOns);
         crc.AddDeepHash(this.Database, AssetID, addOns);
         crc.AddDeepHash(this.Database, OriginalValue, addOns);
         crc.AddDeepHash(this.Database, CurrentValue, addOns);
         crc.AddDeepHash(this.Database, TotalReplacementCost, addOns);
         crc.AddDeepHash(this.Database, Owner, addOns);
         crc.AddDeepHash(this.Database, User, addOns);
         crc.AddDeepHash(this.Database, ResponsiblePerson, addOns);
         crc.AddDeepHash(this.Database, IncorporationDate, addOns);
         crc.AddDeepHash(this.Database, DepreciatedValue, addOns);
         // The empty if body exists only to fill thisAddOnx through TryGetValue. thisAddOnx stays
         // null when addOns is null or has no entry for this IfcId.
         List<IfcId> thisAddOnx = null;
         if (addOns != null && addOns.TryGetValue(this.IfcId, out thisAddOnx)) { }
         // The add-on instances listed for this id are hashed as a set and folded in last, so
         // attached add-ons are part of the deep hash.
         crc.Add(this.Database.DeepHashExpressSet(thisAddOnx, addOns, true));
         return crc.Inverse;
      }

      /// <summary>
      /// Compares two assets that may live in different databases. Each side's attributes are
      /// resolved in its own Database and with its own add-on dictionary. The check stops at the
      /// first attribute that differs, in the same order that DeepHash uses.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         // A null item is rejected before the type test. An item of any other type falls through
         // to the final false.
         if (item is null)
            return false;
         if (item is IfcAsset it)
         {
            // Each attribute is compared by what it references, with this.Database resolving this
            // side and it.Database resolving the other. Equal ids are therefore not required.
            if (!this.Database.DeepEquals(this.Name, thisAddOns, it.Database, it.Name, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, it.Database, it.Description, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, it.Database, it.ObjectType, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.AssetID, thisAddOns, it.Database, it.AssetID, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.OriginalValue, thisAddOns, it.Database, it.OriginalValue, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.CurrentValue, thisAddOns, it.Database, it.CurrentValue, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.TotalReplacementCost, thisAddOns, it.Database, it.TotalReplacementCost, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.Owner, thisAddOns, it.Database, it.Owner, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.User, thisAddOns, it.Database, it.User, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.ResponsiblePerson, thisAddOns, it.Database, it.ResponsiblePerson, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.IncorporationDate, thisAddOns, it.Database, it.IncorporationDate, itemAddOns))
               return false;
            if (!this.Database.DeepEquals(this.DepreciatedValue, thisAddOns, it.Database, it.DepreciatedValue, itemAddOns))
               return false;
            // The add-on lists are looked up separately per side, each keyed by its own IfcId. A
            // missing dictionary or missing key leaves the list null before the set comparison.
            List<IfcId> thisAddOnx = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisAddOnx)) { }
            List<IfcId> itemAddOnx = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(it.IfcId, out itemAddOnx)) { }
            // The result depends on the two add-on sets being equal as well. Two assets with
            // matching attributes but different attached add-ons compare unequal.
            return this.Database.DeepEqualsExpressSet(thisAddOnx, thisAddOns, it.Database, itemAddOnx, itemAddOns, true);
         }
         return false;
      }
   }
}
