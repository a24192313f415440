/*
 * Represents one IFC4 simple property template record held in an IfcDatabase, and moves it between
 * STEP text, the database and other databases. Records arrive in four ways: through Spawn with a
 * fresh id, through TrySimplePropertyTemplateFromIfcString during import, and through AddCopyTo or
 * SpawnDeepCopyTo when copying. The public constructor registers the record with AddToDatabase.
 * The private constructor only fills fields, so it can also build an unregistered probe. A content
 * hash over every attribute except GlobalId and OwnerHistory is fixed at construction and travels
 * in the probe handed to target.ExistingIfcId. Equality comes in three depths: SameContent
 * compares stored ids, SameData adds guid and owner history, and DeepEquals with DeepHash follow
 * references and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
    /// <summary>
    /// The base class receives GlobalId, OwnerHistory, Name, Description and the content hash; this
    /// type adds the eight attributes declared below.
    /// </summary>
    public sealed class IfcSimplePropertyTemplate : IfcPropertyTemplate {

        /// <summary>
        /// TemplateType and AccessState hold enum values inside an Entry, and the other six hold
        /// IfcId references into the same database. An Entry's value counts only when its Data
        /// state is DataEntry.Value, as ComputeContentHash and ReferencedIfcIds show.
        /// </summary>
        public readonly Entry<IfcSimplePropertyTemplateTypeEnum> TemplateType;
        public readonly Entry<IfcId> PrimaryMeasureType;
        public readonly Entry<IfcId> SecondaryMeasureType;
        public readonly Entry<IfcId> Enumerators;
        public readonly Entry<IfcId> PrimaryUnit;
        public readonly Entry<IfcId> SecondaryUnit;
        public readonly Entry<IfcId> Expression;
        public readonly Entry<IfcStateEnum> AccessState;

        public override IfcClassId ClassId() => IfcClassId.IfcSimplePropertyTemplate;

        /// <summary>
        /// Used for new and copied records. It computes the content hash from the attributes before
        /// chaining, then registers the finished object. The id is taken as given, so the caller
        /// must pick one that is free in that database.
        /// </summary>
        public IfcSimplePropertyTemplate( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, Entry<IfcId> primaryMeasureType_6, Entry<IfcId> secondaryMeasureType_7, Entry<IfcId> enumerators_8, Entry<IfcId> primaryUnit_9, Entry<IfcId> secondaryUnit_10, Entry<IfcId> expression_11, Entry<IfcStateEnum> accessState_12 )
        : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, accessState_12, ComputeContentHash( name_3, description_4, templateType_5, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, accessState_12 ) )
        {
            // Runs after the chained constructor has set every field, so the database receives a
            // complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Fills fields without registering. This lets SpawnDeepCopyTo build a throwaway probe with
        /// a null database and reuse a hash it has already computed.
        /// </summary>
        private IfcSimplePropertyTemplate( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, Entry<IfcId> primaryMeasureType_6, Entry<IfcId> secondaryMeasureType_7, Entry<IfcId> enumerators_8, Entry<IfcId> primaryUnit_9, Entry<IfcId> secondaryUnit_10, Entry<IfcId> expression_11, Entry<IfcStateEnum> accessState_12, uint contentHash )
        : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash )
        {
            TemplateType = templateType_5;
            PrimaryMeasureType = primaryMeasureType_6;
            SecondaryMeasureType = secondaryMeasureType_7;
            Enumerators = enumerators_8;
            PrimaryUnit = primaryUnit_9;
            SecondaryUnit = secondaryUnit_10;
            Expression = expression_11;
            AccessState = accessState_12;
        }

        /// <summary>
        /// Creates and registers a new record with the id after the database's current maximum; for
        /// example, it uses 41 when MaxIfcId is 40. A guid already present is rejected with an
        /// exception, so this path never puts a second record under one guid.
        /// </summary>
        public static IfcSimplePropertyTemplate Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, Entry<IfcId> primaryMeasureType_6, Entry<IfcId> secondaryMeasureType_7, Entry<IfcId> enumerators_8, Entry<IfcId> primaryUnit_9, Entry<IfcId> secondaryUnit_10, Entry<IfcId> expression_11, Entry<IfcStateEnum> accessState_12 ) {
            if( db.GetIfcIdForGuid( globalId_1 ).HasValue )
                throw new Exception("IfcSimplePropertyTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcSimplePropertyTemplate( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, templateType_5, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, accessState_12 );
        }


        /// <summary>
        /// Builds a record from the attribute strings of one STEP line. data[0] is not read, since
        /// the guid arrives already parsed as globalId_1. Indexes 1 to 11 are parsed in order, and
        /// an index past the end is read as "$", the STEP mark for an unset attribute; a five-item
        /// list therefore leaves attributes 5 to 11 unset instead of throwing. A failed parse logs
        /// an error, stores a null entry and continues, so a record is always created; the bool
        /// reports whether every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TrySimplePropertyTemplateFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data ) {
            string s;
            bool parseSuccess = true;
            
            s = 1 < data.Count ? data[1] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                // The null fallback keeps the constructor arguments usable after an error; the
                // same pattern repeats for each attribute below.
                ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 2 < data.Count ? data[2] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 3 < data.Count ? data[3] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 4 < data.Count ? data[4] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcSimplePropertyTemplateTypeEnum> from " + s );
                // Enum attributes fall back to their NULL member instead of IfcId.Null.
                templateType_5 = new Entry<IfcSimplePropertyTemplateTypeEnum>( DataEntry.Null, IfcSimplePropertyTemplateTypeEnum.NULL );
            }
            
            s = 5 < data.Count ? data[5] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> primaryMeasureType_6 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                primaryMeasureType_6 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 6 < data.Count ? data[6] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> secondaryMeasureType_7 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                secondaryMeasureType_7 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 7 < data.Count ? data[7] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> enumerators_8 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                enumerators_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 8 < data.Count ? data[8] : "$";
            // PrimaryUnit and SecondaryUnit are parsed as SELECT values, which needs the database,
            // unlike the plain id attributes around them.
            if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> primaryUnit_9 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + s );
                primaryUnit_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 9 < data.Count ? data[9] : "$";
            if( !ImportIO.TrySelectFromIfcString( s, database, out Entry<IfcId> secondaryUnit_10 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + s );
                secondaryUnit_10 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 10 < data.Count ? data[10] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> expression_11 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                expression_11 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
            }
            
            s = 11 < data.Count ? data[11] : "$";
            if( !ImportIO.TryFromIfcString( s, out Entry<IfcStateEnum> accessState_12 ) ) {
                parseSuccess = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcSimplePropertyTemplate " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcStateEnum> from " + s );
                accessState_12 = new Entry<IfcStateEnum>( DataEntry.Null, IfcStateEnum.NULL );
            }

            // Built through the public constructor, so the record is hashed and added to the
            // database even when parseSuccess is false.
            var ret = new IfcSimplePropertyTemplate( database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, accessState_12 );
            return (parseSuccess, ret);
        }

        /// <summary>
        /// Writes the record as one STEP line: its own id, then the guid, then the attributes in
        /// the same order the import reads them from data[1] onward.
        /// </summary>
        public override string ToString()
            => ImportIO.ToIfcString(IfcId) + "= IFCSIMPLEPROPERTYTEMPLATE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( Description, Database ) + "," + ImportIO.ToIfcString(TemplateType) + "," + ImportIO.SelectToIfcString( PrimaryMeasureType, Database ) + "," + ImportIO.SelectToIfcString( SecondaryMeasureType, Database ) + "," + ImportIO.ToIfcString(Enumerators) + "," + ImportIO.SelectToIfcString( PrimaryUnit, Database ) + "," + ImportIO.SelectToIfcString( SecondaryUnit, Database ) + "," + ImportIO.SelectToIfcString( Expression, Database ) + "," + ImportIO.ToIfcString(AccessState) + ");";

        /// <summary>
        /// Lists the record ids this object points to. It yields the base class references first,
        /// then each of the six id attributes whose Entry holds a value and whose id is not null.
        /// The two enums contribute nothing, and an unset PrimaryUnit, for instance, is skipped, so
        /// this type adds between zero and six ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var baseReferencedId in base.ReferencedIfcIds())
                yield return baseReferencedId;

            if (PrimaryMeasureType.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? PrimaryMeasureType.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? PrimaryMeasureType.Value : default(IfcId));

            if (SecondaryMeasureType.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? SecondaryMeasureType.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? SecondaryMeasureType.Value : default(IfcId));

            if (Enumerators.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? Enumerators.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? Enumerators.Value : default(IfcId));

            if (PrimaryUnit.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? PrimaryUnit.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? PrimaryUnit.Value : default(IfcId));

            if (SecondaryUnit.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? SecondaryUnit.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? SecondaryUnit.Value : default(IfcId));

            if (Expression.Data == DataEntry.Value && !(DataEntry.Value == DataEntry.Value ? Expression.Value.IsNull : true))
                yield return (DataEntry.Value == DataEntry.Value ? Expression.Value : default(IfcId));
        }
        /// <summary>
        /// Copies this record into another database through a prepared id map. Its own id and every
        /// id attribute are translated through map, while the guid and both enums are reused
        /// unchanged. Nothing is added to map here, so the caller has to fill it, and the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var primaryMeasureType_6 = PrimaryMeasureType.IfcIdCopy(map);
            var secondaryMeasureType_7 = SecondaryMeasureType.IfcIdCopy(map);
            var enumerators_8 = Enumerators.IfcIdCopy(map);
            var primaryUnit_9 = PrimaryUnit.IfcIdCopy(map);
            var secondaryUnit_10 = SecondaryUnit.IfcIdCopy(map);
            var expression_11 = Expression.IfcIdCopy(map);
            new IfcSimplePropertyTemplate(other, id, GlobalId, ownerHistory_2, name_3, description_4, TemplateType, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, AccessState);
        }

        /// <summary>
        /// Copies this record and everything it references into target. It reuses a deeply equal
        /// record already there when one exists, and records the old-to-new id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns ) {
            // An id already in map was copied or matched earlier. Returning keeps it to one target
            // record and stops repeated work through shared references.
            if ( map.ContainsKey( this.IfcId ) )
                return;

            // References are spawned first, so their target ids exist before this record's hash
            // and comparison use them.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var primaryMeasureType_6 = PrimaryMeasureType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var secondaryMeasureType_7 = SecondaryMeasureType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var enumerators_8 = Enumerators.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var primaryUnit_9 = PrimaryUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var secondaryUnit_10 = SecondaryUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var expression_11 = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the guid unless target already uses it; in that case a fresh one is drawn so
            // the guid stays unique in target.
            var globalId_1 = target.GetIfcIdForGuid( GlobalId ).HasValue
                    ? target.SpawnGuid()
                    : GlobalId;
            var contentHash = ComputeContentHash( name_3, description_4, TemplateType, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, AccessState );
            // The probe has no database and a null id, so it is never registered. It only carries
            // the attributes and content hash for the candidate lookup.
            var others = target.ExistingIfcId( new IfcSimplePropertyTemplate( null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, TemplateType, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, AccessState, contentHash ) );
            if( others != null ) {
                // Candidates are tried in ascending id order, so when several match, the lowest id
                // is reused. DeepEquals also compares add-on sets, so a candidate with different
                // add-ons is not taken.
                foreach (var guess in others.OrderBy( x => x.Id) ) {
                    var x = (IfcSimplePropertyTemplate)target.GetObject( guess );
                    if (DeepEquals(thisAddOns, x, targetAddOns, callAsAddOn: false)) {
                        map.Add(this.IfcId, guess);
                        return;
                    }
                }
            }
            // With no match, the record is created under the next id in target using the hash
            // already computed. It must be registered explicitly because the private constructor
            // does not do it.
            var temp = new IfcSimplePropertyTemplate(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, TemplateType, primaryMeasureType_6, secondaryMeasureType_7, enumerators_8, primaryUnit_9, secondaryUnit_10, expression_11, AccessState, contentHash);
            temp.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so map already holds this record
            // when each SpawnAddOnTo call receives it.
            map.Add(this.IfcId, temp.IfcId);
            if( thisAddOns.TryGetValue( this.IfcId, out var addOns ) && addOns != null ) {
                // Add-on ids that no longer resolve to an object in the source database are
                // skipped.
                foreach( var addOn in addOns.Select( id => Database.GetObject( id ) ).Where( x => x != null ) )
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, temp.IfcId );
            }
        }

        /// <summary>
        /// Empty, since AddOnTo gives this type no hook to attach to.
        /// </summary>
        public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId ) { }

        /// <summary>
        /// The strictest shallow check: identical guid and owner history, plus everything
        /// SameContent compares.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is null) return false;
            if (!(item is IfcSimplePropertyTemplate itemTyped)) return false;
            if (GlobalId != itemTyped.GlobalId || OwnerHistory != itemTyped.OwnerHistory) return false;
            return SameContent(item);
        }

        /// <summary>
        /// Compares stored Entry values directly, so references match only when they hold the same
        /// ids. Equal structures in different databases with different ids compare unequal here;
        /// DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is null) return false;
            if (!(item is IfcSimplePropertyTemplate itemTyped)) return false;
            if (Name != itemTyped.Name) return false;
            if (Description != itemTyped.Description) return false;
            if (TemplateType != itemTyped.TemplateType) return false;
            if (PrimaryMeasureType != itemTyped.PrimaryMeasureType) return false;
            if (SecondaryMeasureType != itemTyped.SecondaryMeasureType) return false;
            if (Enumerators != itemTyped.Enumerators) return false;
            if (PrimaryUnit != itemTyped.PrimaryUnit) return false;
            if (SecondaryUnit != itemTyped.SecondaryUnit) return false;
            if (Expression != itemTyped.Expression) return false;
            if (AccessState != itemTyped.AccessState) return false;
            return true;
        }

        /// <summary>
        /// Computes a CRC32 over the content attributes only, leaving out GlobalId and
        /// OwnerHistory, so records differing only in those hash alike. Id entries are added whole.
        /// For each enum, the Data byte is always added and the value byte only when Data is
        /// DataEntry.Value, so an unset enum and a set one differ even if their stored values
        /// match. The Inverse of the CRC is returned.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcSimplePropertyTemplateTypeEnum> templateType_5, Entry<IfcId> primaryMeasureType_6, Entry<IfcId> secondaryMeasureType_7, Entry<IfcId> enumerators_8, Entry<IfcId> primaryUnit_9, Entry<IfcId> secondaryUnit_10, Entry<IfcId> expression_11, Entry<IfcStateEnum> accessState_12 ) {
            var ret = new Obtevia.Crc32();
            ret.Add(name_3);
            ret.Add(description_4);
            ret.Add((byte)templateType_5.Data);
            if (templateType_5.Data == DataEntry.Value)
                ret.Add((byte)templateType_5.Value);
            ret.Add(primaryMeasureType_6);
            ret.Add(secondaryMeasureType_7);
            ret.Add(enumerators_8);
            ret.Add(primaryUnit_9);
            ret.Add(secondaryUnit_10);
            ret.Add(expression_11);
            ret.Add((byte)accessState_12.Data);
            if (accessState_12.Data == DataEntry.Value)
                ret.Add((byte)accessState_12.Value);
            return ret.Inverse;
        }

        /// <summary>
        /// Returns no hooks, so this record never attaches to another record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Produces a hash that agrees with DeepEquals. Each id attribute contributes the deep hash
        /// of the record it refers to rather than the id, so equal structures in different
        /// databases hash alike. Enums are added as in ComputeContentHash. The add-ons attached to
        /// this record are then folded in as a set; with null addOns or no entry for this id, that
        /// set is null.
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.Add((byte)TemplateType.Data);
            if (TemplateType.Data == DataEntry.Value)
                crc.Add((byte)TemplateType.Value);
            crc.AddDeepHash(Database, PrimaryMeasureType, addOns);
            crc.AddDeepHash(Database, SecondaryMeasureType, addOns);
            crc.AddDeepHash(Database, Enumerators, addOns);
            crc.AddDeepHash(Database, PrimaryUnit, addOns);
            crc.AddDeepHash(Database, SecondaryUnit, addOns);
            crc.AddDeepHash(Database, Expression, addOns);
            crc.Add((byte)AccessState.Data);
            if (AccessState.Data == DataEntry.Value)
                crc.Add((byte)AccessState.Value);
            var a = addOns != null && addOns.TryGetValue(this.IfcId, out var addOn) ? addOn : null;
            crc.Add(Database.DeepHashExpressSet(a, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks structural equality across databases. The same id attributes are followed into
        /// their databases and compared recursively, and the two enums are compared directly. Last,
        /// the add-on sets of both records are compared. It returns false at the first difference,
        /// and GlobalId and OwnerHistory are not compared, matching DeepHash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSimplePropertyTemplate itemTyped)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns)) return false;
            if (TemplateType != itemTyped.TemplateType) return false;
            if (!Database.DeepEquals(PrimaryMeasureType, thisAddOns, itemTyped.Database, itemTyped.PrimaryMeasureType, itemAddOns)) return false;
            if (!Database.DeepEquals(SecondaryMeasureType, thisAddOns, itemTyped.Database, itemTyped.SecondaryMeasureType, itemAddOns)) return false;
            if (!Database.DeepEquals(Enumerators, thisAddOns, itemTyped.Database, itemTyped.Enumerators, itemAddOns)) return false;
            if (!Database.DeepEquals(PrimaryUnit, thisAddOns, itemTyped.Database, itemTyped.PrimaryUnit, itemAddOns)) return false;
            if (!Database.DeepEquals(SecondaryUnit, thisAddOns, itemTyped.Database, itemTyped.SecondaryUnit, itemAddOns)) return false;
            if (!Database.DeepEquals(Expression, thisAddOns, itemTyped.Database, itemTyped.Expression, itemAddOns)) return false;
            if (AccessState != itemTyped.AccessState) return false;
            // Either side may lack an add-on table or an entry for its id, which gives null for
            // that side's set.
            var a = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOn) ? addOn : null;
            var b = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var addOnTyped) ? addOnTyped : null;
            if (!Database.DeepEqualsExpressSet(a, thisAddOns, itemTyped.Database, b, itemAddOns, true)) return false;
            return true;
        }
    }
}
