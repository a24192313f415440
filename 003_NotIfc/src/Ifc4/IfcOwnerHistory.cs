/*
 * Holds one owner-history record of eight fields, four of which are id references, and carries it
 * through creation, STEP parsing, text output, copying and comparison. Every object is built by
 * the private constructor from a CRC32 content hash that ComputeContentHash produces. The public
 * constructor also adds the object to its database. The private one is additionally used for probe
 * objects that are never registered. Spawn and SpawnDeepCopyTo probe the database with that hash
 * and reuse an existing object before creating one at MaxIfcId() + 1. SameContent compares ids as
 * stored, whereas DeepHash and DeepEquals follow references and add-on lists through the database.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    // Content of file IfcOwnerHistory.cs
    public sealed class IfcOwnerHistory : IfcBase
    {
        /// <summary>
        /// Id of a referenced entity. This field, OwningApplication, LastModifyingUser and
        /// LastModifyingApplication are the four fields that ReferencedIfcIds yields and that the
        /// copy methods remap through the id map.
        /// </summary>
        public readonly                          Entry< IfcId >   OwningUser              ;
        public readonly                          Entry< IfcId >   OwningApplication       ;
        /// <summary>
        /// Enum fields are hashed as one byte for the Data tag, plus one byte for the enum value
        /// only when Data is Value. They are copied unchanged between databases.
        /// </summary>
        public readonly                          Entry< IfcStateEnum >   State                    ;
        public readonly                          Entry< IfcChangeActionEnum >   ChangeAction             ;
        /// <summary>
        /// Plain integer field: it is copied unchanged and compared directly, never followed as a
        /// reference.
        /// </summary>
        public readonly                          Entry< int >   LastModifiedDate         ;
        public readonly                          Entry< IfcId >   LastModifyingUser       ;
        public readonly                          Entry< IfcId >   LastModifyingApplication;
        /// <summary>
        /// Last field in the argument order. ComputeContentHash, DeepHash, ToString and the parser
        /// all process the fields in this declaration order, so the position matters.
        /// </summary>
        public readonly                          Entry< int >   CreationDate             ;
        
        public override IfcClassId ClassId() => IfcClassId.IfcOwnerHistory;

        /// <summary>
        /// Public entry point for a caller-chosen id. It hashes the eight values first because the
        /// private constructor passes the hash to the base class, and then it registers the object.
        /// </summary>
        public IfcOwnerHistory( IfcDatabase                  database                       ,
                            IfcId                        id                             ,
                            Entry< IfcId >               owningUser_1                   ,
                            Entry< IfcId >               owningApplication_2            ,
                            Entry< IfcStateEnum >        state_3                        ,
                            Entry< IfcChangeActionEnum > changeAction_4                 ,
                            Entry< int >                 lastModifiedDate_5             ,
                            Entry< IfcId >               lastModifyingUser_6            ,
                            Entry< IfcId >               lastModifyingApplication_7     ,
                            Entry< int >                 creationDate_8                 )
            : this( database,
                    id,
                    owningUser_1                   ,
                    owningApplication_2            ,
                    state_3                        ,
                    changeAction_4                 ,
                    lastModifiedDate_5             ,
                    lastModifyingUser_6            ,
                    lastModifyingApplication_7     ,
                    creationDate_8                 ,
                    ComputeContentHash( owningUser_1                   ,
                                        owningApplication_2            ,
                                        state_3                        ,
                                        changeAction_4                 ,
                                        lastModifiedDate_5             ,
                                        lastModifyingUser_6            ,
                                        lastModifyingApplication_7     ,
                                        creationDate_8                 ))
        {
            // Registration happens here rather than in the private constructor, so probe objects
            // built with a null database and IfcId.Null never reach a database.
            AddToDatabase();
        }
        
        /// <summary>
        /// Takes a precomputed hash, so Spawn, SpawnDeepCopyTo and probe construction reuse the
        /// hash they already hold. It only stores the fields and does not register the object.
        /// </summary>
        private IfcOwnerHistory( IfcDatabase                  database                       ,
                            IfcId                        id                             ,
                            Entry< IfcId >               owningUser_1                   ,
                            Entry< IfcId >               owningApplication_2            ,
                            Entry< IfcStateEnum >        state_3                        ,
                            Entry< IfcChangeActionEnum > changeAction_4                 ,
                            Entry< int >                 lastModifiedDate_5             ,
                            Entry< IfcId >               lastModifyingUser_6            ,
                            Entry< IfcId >               lastModifyingApplication_7     ,
                            Entry< int >                 creationDate_8                 ,
                            uint                         contentHash                )
            : base( database,
                    id,
                    contentHash)
        {
            OwningUser = owningUser_1;
            OwningApplication = owningApplication_2;
            State = state_3;
            ChangeAction = changeAction_4;
            LastModifiedDate = lastModifiedDate_5;
            LastModifyingUser = lastModifyingUser_6;
            LastModifyingApplication = lastModifyingApplication_7;
            CreationDate = creationDate_8;
        }
            
        /// <summary>
        /// Returns an object with these values from db. It reuses an existing one when the database
        /// lookup reports a match, and otherwise creates and registers one with the next id. Unlike
        /// SpawnDeepCopyTo, it runs no DeepEquals check of its own on the candidates.
        /// </summary>
        public static IfcOwnerHistory Spawn( IfcDatabase                  db                             ,
                     Entry< IfcId >               owningUser_1                   ,
                     Entry< IfcId >               owningApplication_2            ,
                     Entry< IfcStateEnum >        state_3                        ,
                     Entry< IfcChangeActionEnum > changeAction_4                 ,
                     Entry< int >                 lastModifiedDate_5             ,
                     Entry< IfcId >               lastModifyingUser_6            ,
                     Entry< IfcId >               lastModifyingApplication_7     ,
                     Entry< int >                 creationDate_8                 )
        {
            // The hash is computed once and shared by the probe and, if one is needed, by the new
            // object.
            uint hash = ComputeContentHash( owningUser_1                   ,
                                            owningApplication_2            ,
                                            state_3                        ,
                                            changeAction_4                 ,
                                            lastModifiedDate_5             ,
                                            lastModifyingUser_6            ,
                                            lastModifyingApplication_7     ,
                                            creationDate_8                 );

            // The probe has no database and a null id; it only carries the values and the hash
            // into ExistingIfcId. The ?. leaves seen null when the lookup returns null, and Select
            // turns the returned ids into their numeric Id values.
            var seen = db.ExistingIfcId( new IfcOwnerHistory( null,
                                                          IfcId.Null,
                                                          owningUser_1                   ,
                                                          owningApplication_2            ,
                                                          state_3                        ,
                                                          changeAction_4                 ,
                                                          lastModifiedDate_5             ,
                                                          lastModifyingUser_6            ,
                                                          lastModifyingApplication_7     ,
                                                          creationDate_8                 ,
                                                          hash))?.Select( x => x.Id );
            // Any non-null result counts as a match, and the smallest id wins. For example,
            // matches at 7 and 3 return the object stored at 3.
            if( seen != null)            
                return (IfcOwnerHistory) db.GetObject( new IfcId( seen.Min()));
            else
            {
                // New ids extend the current maximum: if MaxIfcId() returns 41, the new object
                // gets 42. The private constructor is used so the hash is not computed again.
                IfcOwnerHistory newElement = new IfcOwnerHistory( db,
                                                  new IfcId( db.MaxIfcId() + 1),
                                                  owningUser_1                   ,
                                                  owningApplication_2            ,
                                                  state_3                        ,
                                                  changeAction_4                 ,
                                                  lastModifiedDate_5             ,
                                                  lastModifyingUser_6            ,
                                                  lastModifyingApplication_7     ,
                                                  creationDate_8                 ,
                                                  hash);
                // Explicit registration is needed because the private constructor does not
                // register. Without it the returned object would not be in db.
                newElement.AddToDatabase();       
                return newElement;
            }
        }

        /// <summary>
        /// Builds the entity from the already split parameter strings of a STEP instance, one
        /// string per attribute in declaration order. Each field parses independently, so one bad
        /// field does not stop the rest. The returned bool is true only if all eight fields parsed.
        /// Either way, the object is built and registered through the public constructor.
        /// </summary>
        public static System.ValueTuple< bool, IfcBase> TryOwnerHistoryFromIfcString( IfcDatabase        database,
                                                               IfcId              id      ,
                                                               Obtevia.QGuid        guid    ,
                                                               List< string >     data    )
        {  
            // Missing trailing parameters are read as "$", the STEP unset marker. For example,
            // with data.Count 6, LastModifyingApplication (index 6) and CreationDate (index 7)
            // both parse from "$".
            string param = ( 0 < data.Count ? data[ 0] : "$");
            bool success_0 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcId > owningUser_1))
            {
                // On failure an error is reported through Messages and the field falls back to a
                // Null-tagged entry, so the construction below still receives a value for every
                // field.
                success_0 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                owningUser_1 = new Entry< IfcId >( DataEntry.Null, IfcId.Null); // param is invalid, set it to null.
            } // fi

            param = ( 1 < data.Count ? data[ 1] : "$");
            bool success_1 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcId > owningApplication_2))
            {
                success_1 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                owningApplication_2 = new Entry< IfcId >( DataEntry.Null, IfcId.Null); // param is invalid, set it to null.
            } // fi

            param = ( 2 < data.Count ? data[ 2] : "$");
            bool success_2 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcStateEnum > state_3))
            {
                success_2 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcStateEnum> from " + param);
                // Enum fields fall back to the enum's NULL member, where id fields use IfcId.Null.
                state_3 = new Entry< IfcStateEnum >( DataEntry.Null, IfcStateEnum.NULL); // param is invalid, set it to null.
            } // fi

            param = ( 3 < data.Count ? data[ 3] : "$");
            bool success_3 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcChangeActionEnum > changeAction_4))
            {
                success_3 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcChangeActionEnum> from " + param);
                changeAction_4 = new Entry< IfcChangeActionEnum >( DataEntry.Null, IfcChangeActionEnum.NULL); // param is invalid, set it to null.
            } // fi

            param = ( 4 < data.Count ? data[ 4] : "$");
            bool success_4 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< int > lastModifiedDate_5))
            {
                success_4 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<int> from " + param);
                // Integer fields fall back to 0 as the placeholder value beside DataEntry.Null.
                lastModifiedDate_5 = new Entry< int >( DataEntry.Null, 0); // param is invalid, set it to null.
            } // fi

            param = ( 5 < data.Count ? data[ 5] : "$");
            bool success_5 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcId > lastModifyingUser_6))
            {
                success_5 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                lastModifyingUser_6 = new Entry< IfcId >( DataEntry.Null, IfcId.Null); // param is invalid, set it to null.
            } // fi

            param = ( 6 < data.Count ? data[ 6] : "$");
            bool success_6 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< IfcId > lastModifyingApplication_7))
            {
                success_6 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                lastModifyingApplication_7 = new Entry< IfcId >( DataEntry.Null, IfcId.Null); // param is invalid, set it to null.
            } // fi

            param = ( 7 < data.Count ? data[ 7] : "$");
            bool success_7 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< int > creationDate_8))
            {
                success_7 = false;
                Messages.Handle( Messages.Type.Error,  "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<int> from " + param);
                creationDate_8 = new Entry< int >( DataEntry.Null, 0); // param is invalid, set it to null.
            } // fi

            // The flag is the conjunction of all eight results. For example, if only the state
            // string failed, the result is (false, object) with State set to a Null entry and the
            // other seven fields parsed.
            return (   (success_0 && success_1 && success_2 && success_3 && success_4 && success_5 && success_6 && success_7),
                     new IfcOwnerHistory( database,
                                          id,
                                          owningUser_1,
                                          owningApplication_2,
                                          state_3,
                                          changeAction_4,
                                          lastModifiedDate_5,
                                          lastModifyingUser_6,
                                          lastModifyingApplication_7,
                                          creationDate_8));
        }

        /// <summary>
        /// Writes the entity as a STEP instance line: the id text, then "= IFCOWNERHISTORY(", then
        /// the eight fields comma-separated in declaration order, closed by ");".
        /// </summary>
        public override string ToString() => ( ImportIO.ToIfcString( this.IfcId)                       
                                             + "= IFCOWNERHISTORY("                                    
                                             + ImportIO.ToIfcString( OwningUser                   )                 + ","
                                             + ImportIO.ToIfcString( OwningApplication            )                 + ","
                                             + ImportIO.ToIfcString( State                        )                 + ","
                                             + ImportIO.ToIfcString( ChangeAction                 )                 + ","
                                             + ImportIO.ToIfcString( LastModifiedDate             )                 + ","
                                             + ImportIO.ToIfcString( LastModifyingUser            )                 + ","
                                             + ImportIO.ToIfcString( LastModifyingApplication     )                 + ","
                                             + ImportIO.ToIfcString( CreationDate                 )                 + ");");

        /// <summary>
        /// Yields the ids this entity points to, in the order OwningUser, OwningApplication,
        /// LastModifyingUser, LastModifyingApplication. State, ChangeAction and the two integers
        /// hold no ids and are skipped. Nothing removes duplicates, so an id used as both owning
        /// user and last modifying user is yielded twice.
        /// </summary>
        public override IEnumerable< IfcId > ReferencedIfcIds()
        {

            // An entry counts only when its Data is Value and its id is not null; an unset or
            // Null-tagged entry yields nothing.
            if( OwningUser.Data == DataEntry.Value )
            {
                
                IfcId ufId = OwningUser.Value;
                if( ! ufId.IsNull)
                {
                    yield return OwningUser.Value;
                } // fi
            } // fi

            if( OwningApplication.Data == DataEntry.Value )
            {
                
                IfcId ufId = OwningApplication.Value;
                if( ! ufId.IsNull)
                {
                    yield return OwningApplication.Value;
                } // fi
            } // fi

            if( LastModifyingUser.Data == DataEntry.Value )
            {
                
                IfcId ufId = LastModifyingUser.Value;
                if( ! ufId.IsNull)
                {
                    yield return LastModifyingUser.Value;
                } // fi
            } // fi

            if( LastModifyingApplication.Data == DataEntry.Value )
            {
                
                IfcId ufId = LastModifyingApplication.Value;
                if( ! ufId.IsNull)
                {
                    yield return LastModifyingApplication.Value;
                } // fi
            } // fi

        }

        /// <summary>
        /// Copies this object into other with ids translated through map. The object's own id and
        /// the four reference entries are remapped, and the other four fields pass through
        /// unchanged. The public constructor recomputes the hash for the translated ids and
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo( Dictionary < IfcId, IfcId > map, IfcDatabase other )
        {
            IfcId id = this.IfcId.IfcIdCopy( map);
            Entry< IfcId > owningUser_1 = OwningUser.IfcIdCopy( map);
            Entry< IfcId > owningApplication_2 = OwningApplication.IfcIdCopy( map);
            Entry< IfcId > lastModifyingUser_6 = LastModifyingUser.IfcIdCopy( map);
            Entry< IfcId > lastModifyingApplication_7 = LastModifyingApplication.IfcIdCopy( map); 
            new IfcOwnerHistory( other,
                                 id,
                                 owningUser_1,
                                 owningApplication_2,
                                 State,
                                 ChangeAction,
                                 LastModifiedDate,
                                 lastModifyingUser_6,
                                 lastModifyingApplication_7,
                                 CreationDate);
        }

        /// <summary>
        /// Copies this object into target, including what it references. It then either reuses a
        /// matching object there or creates one, and in both cases records the source id against
        /// the target id in map.
        /// </summary>
        public override void SpawnDeepCopyTo( Dictionary < IfcId, IfcId > map,
                                              Dictionary< IfcId, List < IfcId > > thisAddOns,
                                              IfcDatabase target,
                                              Dictionary < IfcId , List < IfcId > > targetAddOns)
        {
            // An id already in map has been copied or matched before, so the call does nothing.
            // This guard keeps repeated calls for the same object from reaching map.Add, which
            // throws on an existing key.
            if( ! map.ContainsKey( this.IfcId))
            {
                 // Referenced entities are spawned first so the entries hold target-side ids. The
                 // hash and probe below then describe the object as it would exist in target.
                 Entry< IfcId > owningUser_1 = OwningUser.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
                 Entry< IfcId > owningApplication_2 = OwningApplication.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
                 Entry< IfcId > lastModifyingUser_6 = LastModifyingUser.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
                 Entry< IfcId > lastModifyingApplication_7 = LastModifyingApplication.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
                 uint hash = ComputeContentHash( owningUser_1,
                                                 owningApplication_2,
                                                 State,
                                                 ChangeAction,
                                                 LastModifiedDate,
                                                 lastModifyingUser_6,
                                                 lastModifyingApplication_7,
                                                 CreationDate);

                // Same probe technique as in Spawn, but here each candidate is checked further
                // below.
                var seen = target.ExistingIfcId( new IfcOwnerHistory( null,
                                                           IfcId.Null,
                                                           owningUser_1,
                                                           owningApplication_2,
                                                           State,
                                                           ChangeAction,
                                                           LastModifiedDate,
                                                           lastModifyingUser_6,
                                                           lastModifyingApplication_7,
                                                           CreationDate,
                                                                   hash));
                // Candidates are tried in ascending id order. The first one that DeepEquals
                // accepts, comparing this object's add-ons against the target's, is reused; a hash
                // match alone is not enough. When an object is reused, no add-ons are spawned.
                if( seen != null)
                    foreach( IfcId id in seen.OrderBy( x=> x.Id))
                    {
                        IfcOwnerHistory seenObject = (IfcOwnerHistory) target.GetObject( id);                        
                        if( this.DeepEquals( thisAddOns, seenObject, targetAddOns, false))
                        {
                            map.Add( this.IfcId, id);
                            return;
                        }
                    }

                // No candidate matched, so a new object takes MaxIfcId() + 1, for example 101 when
                // the maximum is 100.
                IfcOwnerHistory newObject = new IfcOwnerHistory( target,
                                                       new IfcId( target.MaxIfcId() + 1),
                                                       owningUser_1,
                                                       owningApplication_2,
                                                       State,
                                                       ChangeAction,
                                                       LastModifiedDate,
                                                       lastModifyingUser_6,
                                                       lastModifyingApplication_7,
                                                       CreationDate,
                                                       hash);
                newObject.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so it is already in map
                // while they are hooked onto newObject.IfcId.
                map.Add( this.IfcId, newObject.IfcId);

                // Each add-on id listed for this object in thisAddOns is resolved in the source
                // database, and ids that resolve to null are skipped. Each element found spawns
                // itself into target, attached to the new object's id.
                if( thisAddOns.TryGetValue( this.IfcId, out List < IfcId > addOnIds) && addOnIds != null)
                    foreach( IfcBase databaseElement in addOnIds.Select( id=> Database.GetObject( id)).Where( x => x != null))
                        databaseElement.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, newObject.IfcId);

            }
        }

        /// <summary>
        /// Deliberately empty: this entity spawns nothing of its own when reached as an add-on.
        /// </summary>
        public override void SpawnAddOnTo( Dictionary < IfcId, IfcId > map,
                                           Dictionary< IfcId, List < IfcId > > thisAddOns,
                                           IfcDatabase target,
                                           Dictionary < IfcId , List < IfcId > > targetAddOns,
                                           IfcId hookId)
        {            
        }

        /// <summary>
        /// This class has no separate data-only comparison; the result is exactly that of
        /// SameContent.
        /// </summary>
        public override bool SameData( IIfcBase item)
        {
            return SameContent( item);
        }

        /// <summary>
        /// Shallow comparison that returns false for null or for another type. Otherwise all eight
        /// fields must be equal, and reference fields are compared as raw ids, so equal content
        /// stored under different ids counts as different here.
        /// </summary>
        public override bool SameContent( IIfcBase item)
        {
            if( item == null)
                return false;
            if( item is not IfcOwnerHistory right)
                return false;
            if( OwningUser != right.OwningUser)
                return false;
            if( OwningApplication != right.OwningApplication)
                return false;
            if( State != right.State)
                return false;
            if( ChangeAction != right.ChangeAction)
                return false;
            if( LastModifiedDate != right.LastModifiedDate)
                return false;
            if( LastModifyingUser != right.LastModifyingUser)
                return false;
            if( LastModifyingApplication != right.LastModifyingApplication)
                return false;
            if( CreationDate != right.CreationDate)
                return false;
            return true;
        }

        /// <summary>
        /// CRC32 over the eight fields in declaration order. Each enum adds one byte for its Data
        /// tag and a second byte only when Data is Value, so a Null-tagged State adds exactly one
        /// byte. DeepHash writes the same bytes for the non-reference fields.
        /// </summary>
        private static uint ComputeContentHash( Entry< IfcId >               owningUser_1                   ,
                                            Entry< IfcId >               owningApplication_2            ,
                                            Entry< IfcStateEnum >        state_3                        ,
                                            Entry< IfcChangeActionEnum > changeAction_4                 ,
                                            Entry< int >                 lastModifiedDate_5             ,
                                            Entry< IfcId >               lastModifyingUser_6            ,
                                            Entry< IfcId >               lastModifyingApplication_7     ,
                                            Entry< int >                 creationDate_8                 )
        {
            Crc32 contentBuilder = new Crc32();
            ImportIO.Add( contentBuilder, owningUser_1);
            ImportIO.Add( contentBuilder, owningApplication_2);
            contentBuilder.Add( (byte) state_3.Data);
            if( state_3.Data == DataEntry.Value)
                contentBuilder.Add( (byte) state_3.Value);
            contentBuilder.Add( (byte) changeAction_4.Data);
            if( changeAction_4.Data == DataEntry.Value)
                contentBuilder.Add( (byte) changeAction_4.Value);
            ImportIO.Add( contentBuilder, lastModifiedDate_5);
            ImportIO.Add( contentBuilder, lastModifyingUser_6);
            ImportIO.Add( contentBuilder, lastModifyingApplication_7);
            ImportIO.Add( contentBuilder, creationDate_8);
            return contentBuilder.Inverse;
        }

        /// <summary>
        /// Returns no ids: this entity is not attached to any other object as an add-on.
        /// </summary>
        public override IEnumerable< IfcId > AddOnTo()
        {
            return Enumerable.Empty< IfcId>();
        }

        /// <summary>
        /// Structural hash. Reference fields go through AddDeepHash with the database and add-on
        /// map, so two objects whose referenced content matches under different ids can hash alike.
        /// The other fields use the same bytes as ComputeContentHash.
        /// </summary>
        public override uint DeepHash( Dictionary < IfcId , List < IfcId > > addOns, bool callAsAddOn)
        {
            Crc32 contentBuilder = new Crc32();
            ImportDeepComparison.AddDeepHash( contentBuilder, Database, OwningUser, addOns);
            ImportDeepComparison.AddDeepHash( contentBuilder, Database, OwningApplication, addOns);
            contentBuilder.Add( (byte) State.Data);
            if( State.Data == DataEntry.Value)
                contentBuilder.Add( (byte) State.Value);
            contentBuilder.Add( (byte) ChangeAction.Data);
            if( ChangeAction.Data == DataEntry.Value)
                contentBuilder.Add( (byte) ChangeAction.Value);
            ImportIO.Add( contentBuilder, LastModifiedDate);
            ImportDeepComparison.AddDeepHash( contentBuilder, Database, LastModifyingUser, addOns);
            ImportDeepComparison.AddDeepHash( contentBuilder, Database, LastModifyingApplication, addOns);
            ImportIO.Add( contentBuilder, CreationDate);
            // The add-on list for this id is null when addOns is null or has no entry for it. That
            // null is passed to DeepHashExpressSet, and its result is mixed in last.
            List < IfcId > element = addOns != null && addOns.TryGetValue( this.IfcId, out List < IfcId > o) ? o : null;
            contentBuilder.Add( SharedDeepComparison.DeepHashExpressSet( Database, element, addOns, true));
            return contentBuilder.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent. Reference fields are compared through
        /// ImportDeepComparison across both databases and add-on maps, and value fields are
        /// compared directly. The add-on lists of both sides are compared last, and the method
        /// returns false at the first difference.
        /// </summary>
        public override bool DeepEquals( Dictionary < IfcId, List < IfcId > > thisAddOns,
                                         IIfcBase item,
                                         Dictionary < IfcId , List < IfcId > > itemAddOns,
                                         bool callAsAddOn)
        {
            if( item == null)
                return false;
            if( item is not IfcOwnerHistory right)
                return false;
            if( ! ImportDeepComparison.DeepEquals( Database, OwningUser, thisAddOns, right.Database, right.OwningUser, itemAddOns))
                return false;
            if( ! ImportDeepComparison.DeepEquals( Database, OwningApplication, thisAddOns, right.Database, right.OwningApplication, itemAddOns))
                return false;
            if( State != right.State)
                return false;
            if( ChangeAction != right.ChangeAction)
                return false;
            if( LastModifiedDate != right.LastModifiedDate)
                return false;
            if( ! ImportDeepComparison.DeepEquals( Database, LastModifyingUser, thisAddOns, right.Database, right.LastModifyingUser, itemAddOns))
                return false;
            if( ! ImportDeepComparison.DeepEquals( Database, LastModifyingApplication, thisAddOns, right.Database, right.LastModifyingApplication, itemAddOns))
                return false;
            if( CreationDate != right.CreationDate)
                return false;
            // Each side looks up its own id in its own add-on map, giving null when the map is
            // null or has no entry for that id.
            List < IfcId > leftDependent = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List < IfcId > o1) ? o1 : null;
            List < IfcId > rightDependent = itemAddOns != null && itemAddOns.TryGetValue( right.IfcId, out List < IfcId > o2) ? o2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, leftDependent, thisAddOns, right.Database, rightDependent, itemAddOns, true);
        }
    }
}
