/*
 * Holds an entity whose only field is an ordered list of ids, with hashed construction,
 * registration, reuse through Spawn, STEP parsing and output, remapped copies, and shallow and
 * deep comparison. Every object is built by the private constructor with a CRC32 hash of the list.
 * Only the public constructor and explicit AddToDatabase calls register objects, so probes built
 * with a null database stay out of any database.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    // Content of file IfcPath.cs
    public sealed class IfcPath : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// The list may be unset (Data not Value), have a null collection, or contain null ids, and
        /// ReferencedIfcIds skips all three cases.
        /// </summary>
        public readonly                          Entry< ReadOnlyCollection< IfcId >>   EdgeList                                  ;
        
        public override IfcClassId ClassId() => IfcClassId.IfcPath;

        public IfcPath( IfcDatabase                         database                                       ,
                              IfcId                               id                                             ,
                              Entry< ReadOnlyCollection< IfcId >> edgeList_1                                     )
            : this( database,
                    id,
                    edgeList_1,
                    ComputeContentHash( edgeList_1))
        {
            AddToDatabase();
        }
        
        private IfcPath( IfcDatabase                         database                                       ,
                              IfcId                               id                                             ,
                              Entry< ReadOnlyCollection< IfcId >> edgeList_1                                     ,
                              uint                                contentHash                                )
            : base( database,
                    id,
                    contentHash)
        {
            EdgeList = edgeList_1;
        }
            
        /// <summary>
        /// Same lookup as in the other Spawn methods. A non-null ExistingIfcId result returns the
        /// object with the smallest listed id; otherwise a new object gets MaxIfcId() + 1, for
        /// example 42 after 41.
        /// </summary>
        public static IfcPath Spawn( IfcDatabase                         db                                             ,
                     Entry< ReadOnlyCollection< IfcId >> edgeList_1                                     )
        {
            uint hash = ComputeContentHash( edgeList_1);

            var seen = db.ExistingIfcId( new IfcPath( null,
                                                          IfcId.Null,
                                                          edgeList_1,
                                                          hash))?.Select( x => x.Id );
            if( seen != null)            
                return (IfcPath) db.GetObject( new IfcId( seen.Min()));
            else
            {
                IfcPath newElement = new IfcPath( db,
                                                  new IfcId( db.MaxIfcId() + 1),
                                                  edgeList_1                                     ,
                                                  hash);
                newElement.AddToDatabase();       
                return newElement;
            }
        }

        /// <summary>
        /// Only the first parameter is read, and a missing one is read as "$". On a parse error the
        /// list becomes a Null entry holding ImportIO.EmptyIfcIdCollection rather than a null
        /// collection. The object is still built and registered, and false is returned as the flag.
        /// </summary>
        public static System.ValueTuple< bool, IfcBase> TryPathFromIfcString( IfcDatabase        database,
                                                               IfcId              id      ,
                                                               Obtevia.QGuid        guid    ,
                                                               List< string >     data    )
        {  
            string param = ( 0 < data.Count ? data[ 0] : "$");
            bool success_0 = true;
            if( ! ImportIO.TryFromIfcString( param, out Entry< ReadOnlyCollection< IfcId >> edgeList_1))
            {
                success_0 = false;
                Messages.Handle( Messages.Type.Error,  "IfcPath " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param);
                edgeList_1 = new Entry< ReadOnlyCollection< IfcId >>( DataEntry.Null, ImportIO.EmptyIfcIdCollection); // param is invalid, set it to null.
            } // fi

            return (   (success_0),
                     new IfcPath( database,
                                  id,
                                  edgeList_1));
        }

        /// <summary>
        /// Writes the id text, then "= IFCPATH(", the list text from ImportIO, and ");".
        /// </summary>
        public override string ToString() => ( ImportIO.ToIfcString( this.IfcId)                       
                                             + "= IFCPATH("                                            
                                             + ImportIO.ToIfcString( EdgeList                     )                 + ");");

        public override IEnumerable< IfcId > ReferencedIfcIds()
        {

            // Ids are yielded in list order, skipping null ids but not repeats, so an edge listed
            // twice is yielded twice. Nothing is yielded when the entry is unset or its collection
            // is null.
            if( EdgeList.Data == DataEntry.Value && EdgeList.Value != null)
            {
                foreach( IfcId u in EdgeList.Value.Where(id => ! id.IsNull))
                    yield return u;
            }
        }

        /// <summary>
        /// Copies into other with the object's own id and every listed id translated through map.
        /// The public constructor hashes and registers the copy.
        /// </summary>
        public override void AddCopyTo( Dictionary < IfcId, IfcId > map, IfcDatabase other )
        {
            IfcId id = this.IfcId.IfcIdCopy( map);
            Entry< ReadOnlyCollection< IfcId >> edgeList_1 = EdgeList.IfcIdCopy( map); 
            new IfcPath( other,
                               id,
                               edgeList_1);
        }

        public override void SpawnDeepCopyTo( Dictionary < IfcId, IfcId > map,
                                              Dictionary< IfcId, List < IfcId > > thisAddOns,
                                              IfcDatabase target,
                                              Dictionary < IfcId , List < IfcId > > targetAddOns)
        {
            if( ! map.ContainsKey( this.IfcId))
            {
                 // The edge list is spawned into target first, so the hash and the probe use
                 // target-side ids.
                 Entry< ReadOnlyCollection< IfcId >> edgeList_1 = EdgeList.IfcIdSpawn
( Database, thisAddOns, target, targetAddOns, map);
                 uint hash = ComputeContentHash( edgeList_1);

                var seen = target.ExistingIfcId( new IfcPath( null,
                                                                  IfcId.Null,
                                                                  edgeList_1,
                                                                  hash));
                // Candidates are checked in ascending id order with DeepEquals, and the first
                // match is reused without spawning add-ons.
                if( seen != null)
                    foreach( IfcId id in seen.OrderBy( x=> x.Id))
                    {
                        IfcPath seenObject = (IfcPath) target.GetObject( id);                        
                        if( this.DeepEquals( thisAddOns, seenObject, targetAddOns, false))
                        {
                            map.Add( this.IfcId, id);
                            return;
                        }
                    }

                IfcPath newObject = new IfcPath( target,
                                                       new IfcId( target.MaxIfcId() + 1),
                                                       edgeList_1,
                                                       hash);
                newObject.AddToDatabase();
                // Recorded before the add-ons are spawned and hooked onto the new id.
                map.Add( this.IfcId, newObject.IfcId);

                if( thisAddOns.TryGetValue( this.IfcId, out List < IfcId > addOnIds) && addOnIds != null)
                    foreach( IfcBase databaseElement in addOnIds.Select( id=> Database.GetObject( id)).Where( x => x != null))
                        databaseElement.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, newObject.IfcId);

            }
        }

        /// <summary>
        /// Empty: an IfcPath reached as an add-on spawns nothing.
        /// </summary>
        public override void SpawnAddOnTo( Dictionary < IfcId, IfcId > map,
                                           Dictionary< IfcId, List < IfcId > > thisAddOns,
                                           IfcDatabase target,
                                           Dictionary < IfcId , List < IfcId > > targetAddOns,
                                           IfcId hookId)
        {            
        }

        public override bool SameData( IIfcBase item)
        {
            return SameContent( item);
        }

        public override bool SameContent( IIfcBase item)
        {
            if( item == null)
                return false;
            if( item is not IfcPath right)
                return false;
            // The lists are compared as stored ids through ContentEquals, not by what those ids
            // refer to.
            if( ! EdgeList.ContentEquals( right.EdgeList))
                return false;
            return true;
        }

        /// <summary>
        /// The hash depends on the ids themselves, so the same edges under different ids hash
        /// differently. This is why SpawnDeepCopyTo hashes only after spawning the edges into
        /// target.
        /// </summary>
        private static uint ComputeContentHash( Entry< ReadOnlyCollection< IfcId >> edgeList_1                                     )
        {
            Crc32 contentBuilder = new Crc32();
            ImportExtensions.Add( contentBuilder, edgeList_1);
            return contentBuilder.Inverse;
        }

        public override IEnumerable< IfcId > AddOnTo()
        {
            return Enumerable.Empty< IfcId>();
        }

        public override uint DeepHash( Dictionary < IfcId , List < IfcId > > addOns, bool callAsAddOn)
        {
            Crc32 contentBuilder = new Crc32();
            // List entries are hashed through AddDeepHash against this database, then the add-on
            // list hash is mixed in. A null map or a missing entry passes null.
            ImportDeepComparison.AddDeepHash( contentBuilder, Database, EdgeList, addOns);
            List < IfcId > element = addOns != null && addOns.TryGetValue( this.IfcId, out List < IfcId > o) ? o : null;
            contentBuilder.Add( SharedDeepComparison.DeepHashExpressSet( Database, element, addOns, true));
            return contentBuilder.Inverse;
        }

        public override bool DeepEquals( Dictionary < IfcId, List < IfcId > > thisAddOns,
                                         IIfcBase item,
                                         Dictionary < IfcId , List < IfcId > > itemAddOns,
                                         bool callAsAddOn)
        {
            if( item == null)
                return false;
            if( item is not IfcPath right)
                return false;
            // Returns false at the first difference. The edge lists are compared deeply across
            // both databases before the two add-on lists are compared.
            if( ! ImportDeepComparison.DeepEquals( Database, EdgeList, thisAddOns, right.Database, right.EdgeList, itemAddOns))
                return false;
            List < IfcId > leftDependent = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List < IfcId > o1) ? o1 : null;
            List < IfcId > rightDependent = itemAddOns != null && itemAddOns.TryGetValue( right.IfcId, out List < IfcId > o2) ? o2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, leftDependent, thisAddOns, right.Database, rightDependent, itemAddOns, true);
        }
    }
}
