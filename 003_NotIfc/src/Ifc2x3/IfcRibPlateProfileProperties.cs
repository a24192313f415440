/*
 * Holds rib plate profile properties: a profile name, a profile definition reference, four numeric
 * dimensions and a rib direction enum. Instances come from attribute parsing, from Spawn (which
 * reuses an equal existing entity) or from AddCopyTo into another database. All of these paths go
 * through ComputeContentHash. AddOnTo marks the entity as attached to its profile definition.
 * DeepHash and DeepEquals therefore skip that reference when called as an add-on, and fold in the
 * add-on sets registered for this id.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRibPlateProfileProperties : IfcProfileProperties
    {
        public readonly Entry<double> Thickness;
        public readonly Entry<double> RibHeight;
        public readonly Entry<double> RibWidth;
        public readonly Entry<double> RibSpacing;
        /// <summary>
        /// Its hash contribution is written by hand, not through ImportIO.Add, in both
        /// ComputeContentHash and DeepHash.
        /// </summary>
        public readonly Entry<IfcRibPlateDirectionEnum> /*IfcRibPlateDirectionEnum*/ Direction;

        public override IfcClassId ClassId() => IfcClassId.IfcRibPlateProfileProperties;
        /// <summary>
        /// Hashes all seven attributes, then registers the instance through AddToDatabase.
        /// </summary>
        public IfcRibPlateProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> thickness_3, Entry<double> ribHeight_4, Entry<double> ribWidth_5, Entry<double> ribSpacing_6, Entry<IfcRibPlateDirectionEnum> direction_7) : this (database, id, profileName_1, profileDefinition_2, thickness_3, ribHeight_4, ribWidth_5, ribSpacing_6, direction_7, ComputeContentHash(profileName_1,profileDefinition_2,thickness_3,ribHeight_4,ribWidth_5,ribSpacing_6,direction_7)) { AddToDatabase(); }
        /// <summary>
        /// Leaves registration to the caller, so Spawn can build an unregistered probe and assign
        /// the id itself.
        /// </summary>
        private IfcRibPlateProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> thickness_3, Entry<double> ribHeight_4, Entry<double> ribWidth_5, Entry<double> ribSpacing_6, Entry<IfcRibPlateDirectionEnum> direction_7, uint contentHash ) : base(database, id, profileName_1, profileDefinition_2, contentHash)
        {
            Thickness = thickness_3;
            RibHeight = ribHeight_4;
            RibWidth = ribWidth_5;
            RibSpacing = ribSpacing_6;
            Direction = direction_7;
        }

        //Alternative construction
        public static IfcRibPlateProfileProperties Spawn(IfcDatabase db, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> thickness_3, Entry<double> ribHeight_4, Entry<double> ribWidth_5, Entry<double> ribSpacing_6, Entry<IfcRibPlateDirectionEnum> direction_7)
        {
            uint hash = ComputeContentHash( profileName_1, profileDefinition_2, thickness_3, ribHeight_4, ribWidth_5, ribSpacing_6, direction_7); 
            // The probe carries no database and a null id; ExistingIfcId uses only its content to
            // find matches.
            IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcRibPlateProfileProperties(null, IfcId.Null, profileName_1, profileDefinition_2, thickness_3, ribHeight_4, ribWidth_5, ribSpacing_6, direction_7, hash));
            // With several matches the smallest id is returned: matches 9 and 15 give 9.
            if (null != existing) return (IfcRibPlateProfileProperties)db.GetObject(new IfcId( existing.Select(x=>x.Id).Min()));

            // A new instance takes the next id after the current maximum, then is added
            // explicitly.
            IfcRibPlateProfileProperties inst = new IfcRibPlateProfileProperties(db, new IfcId(db.MaxIfcId() + 1), profileName_1, profileDefinition_2, thickness_3, ribHeight_4, ribWidth_5, ribSpacing_6, direction_7, hash);
            inst.AddToDatabase();
            return inst;
        }
        public static (bool, IfcBase) TryRibPlateProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string item;
            bool parseOk = true;
            // Seven positional attributes; any index beyond the list length is parsed as "$".
            item = (0 < data.Count) ? (data[0]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> profileName_1))
            {
                // Each failure logs an error naming the entity id and the raw text, clears parseOk
                // and substitutes a Null entry. The remaining attributes are still parsed.
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                profileName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (1 < data.Count) ? (data[1]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> profileDefinition_2))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                profileDefinition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (2 < data.Count) ? (data[2]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> thickness_3))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                thickness_3 = new Entry<double>(DataEntry.Null, default);
            }
            item = (3 < data.Count) ? (data[3]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> ribHeight_4))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                ribHeight_4 = new Entry<double>(DataEntry.Null, default);
            }
            item = (4 < data.Count) ? (data[4]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> ribWidth_5))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                ribWidth_5 = new Entry<double>(DataEntry.Null, default);
            }
            item = (5 < data.Count) ? (data[5]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> ribSpacing_6))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                ribSpacing_6 = new Entry<double>(DataEntry.Null, default);
            }
            item = (6 < data.Count) ? (data[6]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcRibPlateDirectionEnum> direction_7))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRibPlateProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcRibPlateDirectionEnum> from " + item);
                // The enum fallback is IfcRibPlateDirectionEnum.NULL with a Null data flag.
                direction_7 = new Entry<IfcRibPlateDirectionEnum>(DataEntry.Null, IfcRibPlateDirectionEnum.NULL);
            }

            // The public constructor registers the entity even when some attributes failed. The
            // flag is the only sign of a bad parse.
            return new(parseOk, new IfcRibPlateProfileProperties(database, id, profileName_1, profileDefinition_2, thickness_3, ribHeight_4, ribWidth_5, ribSpacing_6, direction_7));
        }

        /// <summary>
        /// ProfileName is written with SelectToIfcString and the database, unlike the other
        /// attributes. The order matches the parser's indices 0 to 6.
        /// </summary>
        override public string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRIBPLATEPROFILEPROPERTIES(" + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(ProfileDefinition) + "," + ImportIO.ToIfcString(Thickness) + "," + ImportIO.ToIfcString(RibHeight) + "," + ImportIO.ToIfcString(RibWidth) + "," + ImportIO.ToIfcString(RibSpacing) + "," + ImportIO.ToIfcString(Direction) + ");"; }
        /// <summary>
        /// Adds no references beyond those the base class reports.
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// The id and both references are translated through map. The four doubles and Direction
        /// are passed through unchanged, and the public constructor adds the copy to other.
        /// </summary>
        override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_c_ = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> profileName_1_c_ = ImportExtensions.IfcIdCopy(ProfileName, map);
            Entry<IfcId> profileDefinition_2_c_ = ImportExtensions.IfcIdCopy(ProfileDefinition, map);
            new IfcRibPlateProfileProperties(other, id_c_, profileName_1_c_, profileDefinition_2_c_, Thickness, RibHeight, RibWidth, RibSpacing, Direction );
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Shallow equality: references must carry the same ids and every value must match exactly.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            IfcRibPlateProfileProperties? inst = item as IfcRibPlateProfileProperties;
            if (null != inst)
                return ProfileName == inst.ProfileName && ProfileDefinition == inst.ProfileDefinition && Thickness == inst.Thickness && RibHeight == inst.RibHeight && RibWidth == inst.RibWidth && RibSpacing == inst.RibSpacing && Direction == inst.Direction;

            return false;
        }
        /// <summary>
        /// CRC32 over all seven attributes in constructor order, so a Spawn probe and a stored
        /// instance with equal attributes get equal hashes.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> thickness_3, Entry<double> ribHeight_4, Entry<double> ribWidth_5, Entry<double> ribSpacing_6, Entry<IfcRibPlateDirectionEnum> direction_7)
        {
            Obtevia.Crc32 hash = new();
            ImportIO.Add(hash, profileName_1);
            ImportIO.Add(hash, profileDefinition_2);
            ImportIO.Add(hash, thickness_3);
            ImportIO.Add(hash, ribHeight_4);
            ImportIO.Add(hash, ribWidth_5);
            ImportIO.Add(hash, ribSpacing_6);
            // The data flag byte is always added; the enum byte only when a value is present. A
            // Null and an unset Direction thus differ, while both ignore the stored enum value.
            hash.Add((byte)direction_7.Data); if (direction_7.Data == DataEntry.Value) hash.Add((byte)direction_7.Value);
            return hash.Inverse;
        }

        /// <summary>
        /// Declares this entity an add-on of its profile definition, but only when that attribute
        /// holds a value with a non-null id. Otherwise it returns an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            if (ProfileDefinition.Data == DataEntry.Value)
            { 
                IfcId id = ProfileDefinition.Value;
                if( !id.IsNull )
                    return new IfcId[] { ProfileDefinition.Value }; 
            }
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Built from ProfileName's deep hash, the four doubles, Direction as in
        /// ComputeContentHash, and finally the hash of this id's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new();
            ImportDeepComparison.AddDeepHash( hash, Database, ProfileName, addOns );
            // When hashed as an add-on, the profile definition this entity attaches to (per
            // AddOnTo) is left out. The add-on's hash then does not walk back into its owner.
            if(!callAsAddOn)
                ImportDeepComparison.AddDeepHash( hash, Database, ProfileDefinition, addOns );
            ImportIO.Add( hash, Thickness  );
            ImportIO.Add( hash, RibHeight  );
            ImportIO.Add( hash, RibWidth  );
            ImportIO.Add( hash, RibSpacing  );
            hash.Add((byte)Direction.Data); if(Direction.Data == DataEntry.Value) hash.Add((byte)Direction.Value);
            List<IfcId>? addOnToList = null;
            if( null != addOns && addOns.TryGetValue( IfcId, out List<IfcId> valAddOn ) )
                addOnToList = valAddOn;
            // The add-on list is null when addOns is null or has no entry for this id.
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnToList, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Fails fast on null, on a different type, or on the first differing attribute.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (null == item) return false;
            IfcRibPlateProfileProperties? inst = item as IfcRibPlateProfileProperties;
            if (null == inst) return false;

            if (false == ImportDeepComparison.DeepEquals(Database, ProfileName,    thisAddOns, inst.Database, inst.ProfileName, itemAddOns)) return false;
            // Mirrors DeepHash: the profile definition is skipped when comparing as an add-on, so
            // both methods agree on which attributes count.
            if (!callAsAddOn && false == ImportDeepComparison.DeepEquals(Database, ProfileDefinition,    thisAddOns, inst.Database, inst.ProfileDefinition, itemAddOns)) return false;
            // The numeric and enum attributes are compared as entries, not by walking into other
            // entities.
            if( Thickness != inst.Thickness ) return false;
	        if( RibHeight != inst.RibHeight ) return false;
	        if( RibWidth != inst.RibWidth ) return false;
	        if( RibSpacing != inst.RibSpacing ) return false;
	        if( Direction != inst.Direction ) return false;
            
            List<IfcId>? listThis = null;
            if( null != thisAddOns && thisAddOns.TryGetValue( IfcId, out List<IfcId> addOnThis ) )
                listThis = addOnThis;
            List<IfcId>? listInst = null;
            if( null != itemAddOns && itemAddOns.TryGetValue( inst.IfcId, out List<IfcId> addOnInst ) )
                listInst = addOnInst;
            // Finally, the add-on sets registered for each side's id must be deep-equal.
            return SharedDeepComparison.DeepEqualsExpressSet( Database, listThis, thisAddOns, inst.Database, listInst, itemAddOns, true );
        }

    }
}
