/*
 * Represents an IFC4 filter type entity held in an IfcDatabase, adding a PredefinedType enum to
 * the type attributes its base class carries. Instances come from the registering public
 * constructor, from Spawn (next free id, duplicate guids rejected), or from
 * TryFilterTypeFromIfcString, which parses raw attribute strings and reports whether all of them
 * parsed. Once stored, an entity can be written back as a STEP line, copied into another database
 * through an old-to-new id map, or compared with others. ComputeContentHash and DeepHash cover the
 * same eight attributes that SameContent and DeepEquals compare, so entities that compare equal on
 * those attributes also hash alike.
 */
using ImportIO = NotIfc.ImportIO;
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4 {

    /// <summary>
    /// Sealed, so the sealed overrides below are final and every database lookup cast to
    /// IfcFilterType reaches exactly this code.
    /// </summary>
    public sealed class IfcFilterType : IfcFlowTreatmentDeviceType {

        #region Constructors

        public sealed override IfcClassId ClassId() { return IfcClassId.IfcFilterType; }

        /// <summary>
        /// Holds a flag (Data) plus an enum value; hashing reads Value only when Data is
        /// DataEntry.Value, while equality compares the whole entry with ==.
        /// </summary>
        public readonly Entry<@Ifc4.IfcFilterTypeEnum> PredefinedType;

        /// <summary>
        /// Computes the content hash from attributes 3 to 10, leaving out GlobalId and
        /// OwnerHistory, then chains to the private constructor and registers the object. Any
        /// object built through this constructor is therefore already in the database when the call
        /// returns.
        /// </summary>
        public IfcFilterType ( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<@Ifc4.IfcFilterTypeEnum> predefinedType_10 )
            : this
            (
                database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
                ComputeContentHash
                (
                    name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
                )
            ) {
            // Runs only after the chained constructor has assigned PredefinedType and the base
            // fields, so the database sees a fully populated object.
            AddToDatabase() ;
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it for a
        /// lookup probe with a null database and for the copy it registers itself.
        /// </summary>
        IfcFilterType ( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<@Ifc4.IfcFilterTypeEnum> predefinedType_10, UInt32 contentHash )
            : base ( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash ) {
            PredefinedType = predefinedType_10 ;
        }

        #endregion
        #region Constructor from data (read from file)

        /// <summary>
        /// Gives the entity the id after the current maximum, e.g. a database whose highest id is
        /// 57 gets #58; the public constructor then registers it.
        /// </summary>
        public static new IfcFilterType Spawn ( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<@Ifc4.IfcFilterTypeEnum> predefinedType_10 ) {
            // A guid may appear only once per database, so a second entity with the same guid is
            // refused with an exception before any object is built.
            if ( db.GetIfcIdForGuid ( globalId_1 ).HasValue ) {
                throw new Exception ( "IfcFilterType.Spawn : database already contains guid " + globalId_1.IfcGuid ) ;
            }
            return new IfcFilterType ( db , new IfcId ( db.MaxIfcId () + 1 ) , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) ;
        }

        //#FORCEPUBLIC
        public static (bool, IfcBase) TryFilterTypeFromIfcString ( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data ) {
            // Fields data[1] to data[9] map to attributes 2 to 10, since the guid arrives already
            // parsed; a list shorter than needed is padded with "$", the STEP mark for an unset
            // value. With data.Count of 5, indexes 5 to 9 all read as "$".
            String item_2_string ;
            // Becomes false on the first failed parse but never stops the method: each later field
            // is still parsed and logged, so one call reports every bad field.
            Boolean valid = true;
            item_2_string = data.Count > 1 ? (data[1]) : "$" ;
            Entry<IfcId> item_2;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_2 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                // Substitutes a null entry so construction can continue; the error message is the
                // only trace of the original text.
                item_2 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 2 ? (data[2]) : "$" ;
            Entry<IfcId> item_3;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_3 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                item_3 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 3 ? (data[3]) : "$" ;
            Entry<IfcId> item_4;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_4 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                item_4 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 4 ? (data[4]) : "$" ;
            Entry<IfcId> item_5;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_5 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                item_5 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 5 ? (data[5]) : "$" ;
            Entry<ReadOnlyCollection<IfcId>> item_6;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_6 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_2_string ) ;
                // Collection attributes fall back to the shared empty id collection rather than a
                // null reference.
                item_6 = new Entry<ReadOnlyCollection<IfcId>> ( DataEntry.Null , ImportIO.EmptyIfcIdCollection ) ;
            }
            item_2_string = data.Count > 6 ? (data[6]) : "$" ;
            Entry<ReadOnlyCollection<IfcId>> item_7;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_7 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_2_string ) ;
                item_7 = new Entry<ReadOnlyCollection<IfcId>> ( DataEntry.Null , ImportIO.EmptyIfcIdCollection ) ;
            }
            item_2_string = data.Count > 7 ? (data[7]) : "$" ;
            Entry<IfcId> item_8;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_8 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                item_8 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 8 ? (data[8]) : "$" ;
            Entry<IfcId> item_9;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_9 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + item_2_string ) ;
                item_9 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
            }
            item_2_string = data.Count > 9 ? (data[9]) : "$" ;
            Entry<Ifc4.IfcFilterTypeEnum> item_10;
            if ( ! ImportIO.TryFromIfcString ( item_2_string , out item_10 ) ) {
                valid = false ;
                Messages.Handle ( Messages.Type.Error , "IfcFilterType " + id.ToIfcString () + " : Cannot parse Entry<Ifc4.IfcFilterTypeEnum> from " + item_2_string ) ;
                // The enum fallback uses both the Null data flag and the NULL member, keeping
                // hashing and comparison defined for the placeholder.
                item_10 = new Entry<Ifc4.IfcFilterTypeEnum> ( DataEntry.Null , Ifc4.IfcFilterTypeEnum.NULL ) ;
            }
            // The object is built and registered through the public constructor even when valid is
            // false, so the caller receives a stored entity either way and must check the flag.
            return (valid , new IfcFilterType ( database , id , globalId_1 , item_2 , item_3 , item_4 , item_5 , item_6 , item_7 , item_8 , item_9 , item_10 ) ) ;
        }

        #endregion
        #region Methodes

        /// <summary>
        /// Emits one STEP instance line, e.g. "#12= IFCFILTERTYPE(...);", with attributes in the
        /// same order as the constructor parameters. Select-typed attributes are resolved against
        /// Database, the two id collections and the enum format themselves.
        /// </summary>
        public sealed override String ToString () {
            return 
                this.IfcId.ToIfcString () + "= IFCFILTERTYPE("
                + GlobalId.ToIfcString () + ","
                + OwnerHistory.ToIfcString () + ","
                + Name.SelectToIfcString ( Database ) + ","
                + Description.SelectToIfcString ( Database ) + ","
                + ApplicableOccurrence.SelectToIfcString ( Database ) + ","
                + HasPropertySets.ToIfcString () + ","
                + RepresentationMaps.ToIfcString () + ","
                + Tag.SelectToIfcString ( Database ) + ","
                + ElementType.SelectToIfcString ( Database ) + ","
                + PredefinedType.ToIfcString () + ");"
            ;
        }

        /// <summary>
        /// PredefinedType is an enum, not a reference, so the base class already yields every id
        /// this entity refers to.
        /// </summary>
        public sealed override IEnumerable<IfcId> ReferencedIfcIds () {
            return base.ReferencedIfcIds () ;
        }

        /// <summary>
        /// Translates this entity's id and each referenced id through map, keeping GlobalId and
        /// PredefinedType unchanged. The public constructor registers the new object in other,
        /// which is why the result is not kept.
        /// </summary>
        public override void AddCopyTo ( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
            IfcId id_1 = this.IfcId.IfcIdCopy ( map ) ;
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy ( map ) ;
            Entry<IfcId> name_3 = Name.IfcIdCopy ( map ) ;
            Entry<IfcId> description_4 = Description.IfcIdCopy ( map ) ;
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy ( map ) ;
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy ( map ) ;
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy ( map ) ;
            Entry<IfcId> tag_8 = Tag.IfcIdCopy ( map ) ;
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy ( map ) ;
            new IfcFilterType ( other , id_1 , GlobalId , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , PredefinedType ) ;
        }

        /// <summary>
        /// Copies this entity into target unless map already holds its id, so repeated calls for a
        /// shared entity produce one copy. Referenced attributes are spawned first so their new ids
        /// are available, then an equal entity already in target is reused if one exists; only
        /// otherwise is a new one created.
        /// </summary>
        public override void SpawnDeepCopyTo ( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns ) {
            if ( ! map.ContainsKey ( IfcId ) ) {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<IfcId> name_3 = Name.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<IfcId> description_4 = Description.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn ( Database, thisAddOns, target, targetAddOns, map ) ;
                // The guid is kept unless target already uses it, in which case a fresh one is
                // taken, preserving the one-guid-per-database rule that Spawn enforces.
                QGuid globalId_1 = target.GetIfcIdForGuid ( GlobalId ).HasValue ? target.SpawnGuid () : GlobalId ;
                UInt32 contentHash = ComputeContentHash ( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType ) ;
                // The probe has a null database and goes through the non-registering constructor,
                // so it is used only to find candidates with the same content and never enters
                // target.
                IEnumerable<IfcId> candidates = target.ExistingIfcId ( new IfcFilterType ( null , IfcId.Null , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , PredefinedType , contentHash) ) ;
                if ( candidates != null ) {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id is chosen on every run.
                    foreach ( IfcId id in candidates.OrderBy ( x => x.Id ) ) {
                        IfcFilterType candidate = (IfcFilterType)target.GetObject ( id ) ;
                        // Passing false for callAsAddOn compares this entity as a main object; on
                        // a match the existing id is recorded and nothing new is created.
                        if ( DeepEquals ( thisAddOns, candidate, targetAddOns, false ) ) {
                            map.Add ( IfcId , id ) ;
                            return ;
                        }
                    }
                }
                // The new id is the one after target's current maximum, as in Spawn.
                IfcFilterType item = new IfcFilterType ( target , new IfcId ( target.MaxIfcId () + 1 ) , globalId_1 , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , PredefinedType , contentHash );
                // Registration is explicit here because the private constructor, used to pass the
                // hash already computed, does not register.
                item.AddToDatabase () ;
                // The mapping is recorded before add-ons are spawned, so add-ons that refer back
                // to this entity can resolve its new id.
                map.Add ( IfcId , item.IfcId ) ;
                List<IfcId> addOns ;
                if ( thisAddOns.TryGetValue ( IfcId, out addOns ) && addOns != null ) {
                    // Add-on ids that no longer resolve to an object in the source database are
                    // skipped instead of failing.
                    foreach ( IfcBase addOn in addOns.Select ( id => Database.GetObject ( id ) ).Where ( x => x != null ) ) {
                        addOn.SpawnAddOnTo ( map , thisAddOns , target, targetAddOns , item.IfcId ) ;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, matching AddOnTo, which reports this type as attached to no other entity.
        /// </summary>
        public override void SpawnAddOnTo ( Dictionary<IfcId, IfcId> map , Dictionary<IfcId, List<IfcId>> thisAddOns , IfcDatabase target , Dictionary<IfcId, List<IfcId>> targetAddOns , IfcId hookId ) {
        }

        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match before the content
        /// check is made.
        /// </summary>
        public override Boolean SameData ( IIfcBase item ) {
            if ( item != null ) {
                IfcFilterType item_cast = item as IfcFilterType;
                if ( item_cast != null && GlobalId == item_cast.GlobalId && OwnerHistory == item_cast.OwnerHistory ) {
                    return SameContent ( item_cast ) ;
                }
            }
            return false ;
        }

        /// <summary>
        /// HasPropertySets uses the set comparison while RepresentationMaps uses plain content
        /// equality; ComputeContentHash treats the two attributes the same way, keeping hash and
        /// equality consistent.
        /// </summary>
        public sealed override bool SameContent ( IIfcBase item ) {
            if ( item != null ) {
                IfcFilterType item_cast = item as IfcFilterType;
                if ( item_cast != null && Name == item_cast.Name && Description == item_cast.Description && ApplicableOccurrence == item_cast.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet ( item_cast.HasPropertySets ) && RepresentationMaps.ContentEquals ( item_cast.RepresentationMaps ) && Tag == item_cast.Tag && ElementType == item_cast.ElementType && PredefinedType == item_cast.PredefinedType ) {
                    return true ;
                }
            }
            return false ;
        }

        /// <summary>
        /// Skips GlobalId and OwnerHistory, so two entities that differ only in those attributes
        /// get the same hash. This lets SpawnDeepCopyTo find a match in target even when the copy
        /// has received a fresh guid.
        /// </summary>
        static uint ComputeContentHash ( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<@Ifc4.IfcFilterTypeEnum> predefinedType_10 ) {
            Crc32 crc = new Crc32 () ;
            crc.Add ( name_3 ) ;
            crc.Add ( description_4 ) ;
            crc.Add ( applicableOccurrence_5 ) ;
            crc.AddExpressSet ( hasPropertySets_6 ) ;
            crc.Add ( representationMaps_7 ) ;
            crc.Add ( tag_8 ) ;
            crc.Add ( elementType_9 ) ;
            // The flag byte is always added, so an unset or null PredefinedType hashes differently
            // from any stored value.
            crc.Add ( (Byte)predefinedType_10.Data ) ;
            // The value byte is added only when real data is present, so placeholder values never
            // affect the hash.
            if ( predefinedType_10.Data == DataEntry.Value ) {
                crc.Add ( (Byte)predefinedType_10.Value ) ;
            }
            // Returns the Inverse form of the running CRC as the final hash.
            return crc.Inverse ;
        }

        /// <summary>
        /// This entity is never an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo () {
            return Enumerable.Empty<IfcId> () ;
        }

        /// <summary>
        /// Like ComputeContentHash, but each reference is hashed through the object it points to in
        /// Database rather than by raw id, so equal structures in different databases hash alike.
        /// The hash of this entity's own add-on list is folded in last.
        /// </summary>
        public override UInt32 DeepHash ( Dictionary<IfcId, List<IfcId>> addOns , Boolean callAsAddOn ) {
            Crc32 crc = new Crc32 () ;
            crc.AddDeepHash ( Database, Name, addOns ) ;
            crc.AddDeepHash ( Database, Description, addOns ) ;
            crc.AddDeepHash ( Database, ApplicableOccurrence, addOns ) ;
            crc.AddDeepHashExpressSet ( Database, HasPropertySets, addOns ) ;
            crc.AddDeepHash ( Database, RepresentationMaps, addOns ) ;
            crc.AddDeepHash ( Database, Tag, addOns ) ;
            crc.AddDeepHash ( Database, ElementType, addOns ) ;
            crc.Add ( (Byte)PredefinedType.Data ) ;
            if ( PredefinedType.Data == DataEntry.Value ) {
                crc.Add ( (Byte)PredefinedType.Value ) ;
            }
            List<IfcId> lOfAddOn , addOn ;
            // A missing add-ons dictionary or a missing entry both give a null list, which is
            // passed on for DeepHashExpressSet to hash.
            lOfAddOn = addOns != null && addOns.TryGetValue ( IfcId , out addOn ) ? addOn : null ;
            crc.Add ( Database.DeepHashExpressSet ( lOfAddOn , addOns , true ) ) ;
            return crc.Inverse ;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and stops at the first difference.
        /// References are followed in each object's own database, so the two entities may belong to
        /// different databases.
        /// </summary>
        public override Boolean DeepEquals ( Dictionary<IfcId, List<IfcId>> thisAddOns , IIfcBase item , Dictionary<IfcId, List<IfcId>> itemAddOns , Boolean callAsAddOn ) {
            if ( item == null ) { 
                return false ;
            }
            IfcFilterType p = item as IfcFilterType ;
            if ( p == null ) { 
                return false ;
            }
            if ( ! Database.DeepEquals ( Name, thisAddOns, p.Database, p.Name, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEquals ( Description, thisAddOns, p.Database, p.Description, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEquals ( ApplicableOccurrence, thisAddOns, p.Database, p.ApplicableOccurrence, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEqualsExpressSet ( HasPropertySets, thisAddOns, p.Database, p.HasPropertySets, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEquals ( RepresentationMaps, thisAddOns, p.Database, p.RepresentationMaps, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEquals ( Tag, thisAddOns, p.Database, p.Tag, itemAddOns ) ) {
                return false ;
            }
            if ( ! Database.DeepEquals ( ElementType, thisAddOns, p.Database, p.ElementType, itemAddOns ) ) {
                return false ;
            }
            // The enum is compared directly because it refers to no other object.
            if ( PredefinedType != p.PredefinedType ) {
                return false ;
            }
            List<IfcId> lOfAddOn , addOn ;
            lOfAddOn = thisAddOns != null && thisAddOns.TryGetValue ( IfcId , out addOn ) ? addOn : null ;
            List<IfcId> lOfItemAddOn , itemAddOn ;
            lOfItemAddOn = itemAddOns != null && itemAddOns.TryGetValue ( p.IfcId , out itemAddOn ) ? itemAddOn : null ;
            // Finally compares the two entities' add-on lists as sets, passing true so each add-on
            // is compared in add-on mode; a null list stands for an entity that has no entry.
            return Database.DeepEqualsExpressSet ( lOfAddOn , thisAddOns , p.Database , lOfItemAddOn , itemAddOns , true ) ;
        }

        #endregion
    }

}
