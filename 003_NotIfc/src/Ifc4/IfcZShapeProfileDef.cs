/*
 * Represents a parameterized Z-shaped profile made of three inherited entries (profile type and
 * two id-valued entries) plus six numeric dimensions, each of which may be unset. Objects come
 * from parsed STEP parameter strings, from the content-deduplicating Spawn, from AddCopyTo while
 * ids are remapped, or from SpawnDeepCopyTo when transferring into another database. Every route
 * computes the CRC content hash before construction. The public constructor registers the object
 * in its database. The private one does not, and it builds the unregistered probe objects used for
 * duplicate lookups. SameContent, DeepHash and DeepEquals decide when an existing object can be
 * reused instead of creating a new one.
 */
namespace NotIfc.Ifc4
{
    public sealed class IfcZShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// Each dimension is an Entry, so it can be unset as well as numeric; a dimension that
        /// fails to parse becomes a Null entry holding 0.
        /// </summary>
        public readonly Entry<double> Depth;

        public readonly Entry<double> FlangeWidth;

        public readonly Entry<double> WebThickness;

        public readonly Entry<double> FlangeThickness;

        public readonly Entry<double> FilletRadius;

        public readonly Entry<double> EdgeRadius;

        public override NotIfc.Ifc4.IfcClassId ClassId()
        {
            return NotIfc.Ifc4.IfcClassId.IfcZShapeProfileDef;
        }

        /// <summary>
        /// Computes the hash from the arguments, delegates field storage to the private
        /// constructor, and then registers the finished object in database.
        /// </summary>
        public IfcZShapeProfileDef(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum> profileType_1, NotIfc.Entry<NotIfc.IfcId> profileName_2, NotIfc.Entry<NotIfc.IfcId> position_3, NotIfc.Entry<double> depth_4, NotIfc.Entry<double> flangeWidth_5, NotIfc.Entry<double> webThickness_6, NotIfc.Entry<double> flangeThickness_7, NotIfc.Entry<double> filletRadius_8, NotIfc.Entry<double> edgeRadius_9) : this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields without registering anything. This lets callers build probes with a null
        /// database and IfcId.Null, and lets Spawn and SpawnDeepCopyTo register explicitly.
        /// </summary>
        private IfcZShapeProfileDef(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum> profileType_1, NotIfc.Entry<NotIfc.IfcId> profileName_2, NotIfc.Entry<NotIfc.IfcId> position_3, NotIfc.Entry<double> depth_4, NotIfc.Entry<double> flangeWidth_5, NotIfc.Entry<double> webThickness_6, NotIfc.Entry<double> flangeThickness_7, NotIfc.Entry<double> filletRadius_8, NotIfc.Entry<double> edgeRadius_9, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            Depth = depth_4;
            FlangeWidth = flangeWidth_5;
            WebThickness = webThickness_6;
            FlangeThickness = flangeThickness_7;
            FilletRadius = filletRadius_8;
            EdgeRadius = edgeRadius_9;
        }

        /// <summary>
        /// Reuses an object with identical content when the database reports matches, taking the
        /// smallest matching id: for example, matches #12 and #7 give #7. Otherwise it creates the
        /// object with id MaxIfcId()+1 and registers it.
        /// </summary>
        public static NotIfc.Ifc4.IfcZShapeProfileDef Spawn(NotIfc.Ifc4.IfcDatabase db, NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum> profileType_1, NotIfc.Entry<NotIfc.IfcId> profileName_2, NotIfc.Entry<NotIfc.IfcId> position_3, NotIfc.Entry<double> depth_4, NotIfc.Entry<double> flangeWidth_5, NotIfc.Entry<double> webThickness_6, NotIfc.Entry<double> flangeThickness_7, NotIfc.Entry<double> filletRadius_8, NotIfc.Entry<double> edgeRadius_9)
        {
            uint hash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9);
            // The probe is never added to db; it only carries the field values and hash that
            // ExistingIfcId matches against.
            System.Collections.Generic.IEnumerable<NotIfc.IfcId> existing = db.ExistingIfcId(new IfcZShapeProfileDef(null, NotIfc.IfcId.Null, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, hash));
            if (existing != null)
            {
                return ((NotIfc.Ifc4.IfcZShapeProfileDef)db.GetObject(new NotIfc.IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existing, x => x.Id)))));
            }
            IfcZShapeProfileDef result = new IfcZShapeProfileDef(db, new NotIfc.IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, hash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads the nine positional parameters in declaration order. A missing position is read as
        /// '$', the STEP mark for an omitted value, so with seven strings FilletRadius and
        /// EdgeRadius are both parsed from '$'. A failure does not stop parsing: the returned flag
        /// turns false and later fields are still read, so every bad field gets its own error
        /// message.
        /// </summary>
        public static (bool, IfcBase) TryZShapeProfileDefFromIfcString(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid c, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string entryString = (0 < data.Count) ? data[0] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum> profileType_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + entryString);
                // The Null entry stands in for the unparsable value so that the object can still
                // be constructed.
                profileType_1 = new NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum>(DataEntry.Null, NotIfc.Ifc4.IfcProfileTypeEnum.NULL);
            }

            entryString = (1 < data.Count) ? data[1] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<NotIfc.IfcId> profileName_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString);
                profileName_2 = new NotIfc.Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            entryString = (2 < data.Count) ? data[2] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<NotIfc.IfcId> position_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString);
                position_3 = new NotIfc.Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            entryString = (3 < data.Count) ? data[3] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> depth_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                depth_4 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            entryString = (4 < data.Count) ? data[4] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> flangeWidth_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                flangeWidth_5 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            entryString = (5 < data.Count) ? data[5] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> webThickness_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                webThickness_6 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            entryString = (6 < data.Count) ? data[6] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> flangeThickness_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                flangeThickness_7 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            entryString = (7 < data.Count) ? data[7] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> filletRadius_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                filletRadius_8 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            entryString = (8 < data.Count) ? data[8] : "$";
            if (!NotIfc.ImportIO.TryFromIfcString(entryString, out NotIfc.Entry<double> edgeRadius_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcZShapeProfileDef " + NotIfc.ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                edgeRadius_9 = new NotIfc.Entry<double>(DataEntry.Null, 0d);
            }

            // Built through the public constructor, so the object is registered in database even
            // when success is false.
            return (success, new NotIfc.Ifc4.IfcZShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9));
        }

        /// <summary>
        /// Writes the fields in the same order the parser reads them. ProfileName alone goes
        /// through SelectToIfcString, which also receives the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCZSHAPEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(Depth) + "," + ImportIO.ToIfcString(FlangeWidth) + "," + ImportIO.ToIfcString(WebThickness) + "," + ImportIO.ToIfcString(FlangeThickness) + "," + ImportIO.ToIfcString(FilletRadius) + "," + ImportIO.ToIfcString(EdgeRadius) + ");";
        }

        /// <summary>
        /// All six fields declared here are numbers, so the only references are those the base
        /// class reports.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Builds the copy in other with this object's id and the two id-valued entries translated
        /// through map. ProfileType and the numeric entries are reused as they are. The public
        /// constructor recomputes the hash over the translated ids and registers the copy. Update
        /// calls this with the object's own database.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4.IfcDatabase other)
        {
            NotIfc.IfcId id = this.IfcId.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> profileName_2 = ProfileName.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> position_3 = Position.IfcIdCopy(map);
            new IfcZShapeProfileDef(other, id, ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius);
        }

        /// <summary>
        /// Transfers this object into target at most once per map. The referenced objects are
        /// spawned first so that their target ids are known. The content hash is then recomputed
        /// over those target ids, because id-valued entries feed into the hash and source ids would
        /// not describe the object as it exists in target.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns)
        {
            // A key in map means this object was already transferred or matched during this pass.
            // Doing nothing then keeps shared or repeated references from creating duplicates.
            if (!map.ContainsKey(this.IfcId))
            {
                NotIfc.Entry<NotIfc.IfcId> profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> position_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius);
                System.Collections.Generic.IEnumerable<NotIfc.IfcId> existing = target.ExistingIfcId(new IfcZShapeProfileDef(null, NotIfc.IfcId.Null, ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered
                    // deep-equal object wins: candidates #40 and #15 are checked as #15, then #40.
                    // A hash match is reused only after DeepEquals, which includes add-ons,
                    // confirms it.
                    foreach (NotIfc.IfcId targetId in System.Linq.Enumerable.OrderBy(existing, x => x.Id))
                    {
                        IfcZShapeProfileDef other = ((IfcZShapeProfileDef)target.GetObject(targetId));
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(this.IfcId, targetId);
                            return;
                        }
                    }
                }

                // Reached only when no candidate is deep-equal. The new object takes the id just
                // above target's current maximum.
                IfcZShapeProfileDef result = new IfcZShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, contentHash);
                result.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned. Any spawn reached from
                // an add-on therefore finds this object already mapped and does not copy it again.
                map.Add(this.IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<NotIfc.IfcId> addOnIds))
                {
                    if (addOnIds != null)
                    {
                        // Add-on ids that resolve to no object in Database are skipped. Each
                        // remaining add-on is spawned with the new object's id as its hook.
                        foreach (IfcBase addOn in System.Linq.Enumerable.Where(System.Linq.Enumerable.Select<NotIfc.IfcId, IfcBase>(addOnIds, id => Database.GetObject(id)), x => (x != null)))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Takes no action, and AddOnTo likewise lists no host ids for this class.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns, NotIfc.IfcId hookId)
        {
        }

        /// <summary>
        /// This class holds nothing beyond its content fields, so data equality and content
        /// equality are the same test.
        /// </summary>
        public override bool SameData(NotIfc.IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Requires the same concrete class and equality of all nine entries. Id-valued entries
        /// compare as ids here, not by the objects they point to; DeepEquals is the variant that
        /// follows references.
        /// </summary>
        public override bool SameContent(NotIfc.IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcZShapeProfileDef other)
                {
                    if (ProfileType == other.ProfileType)
                    {
                        if (ProfileName == other.ProfileName)
                        {
                            if (Position == other.Position)
                            {
                                if (Depth == other.Depth)
                                {
                                    if (FlangeWidth == other.FlangeWidth)
                                    {
                                        if (WebThickness == other.WebThickness)
                                        {
                                            if (FlangeThickness == other.FlangeThickness)
                                            {
                                                if (FilletRadius == other.FilletRadius)
                                                {
                                                    if (EdgeRadius == other.EdgeRadius)
                                                    {
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs a CRC32 over every field in declaration order. The enum entry contributes its Data
        /// flag, and its value as a byte only when the flag is Value, so an unset entry and a set
        /// entry hash differently even if they store the same enum. Every other entry is folded in
        /// through ImportIO.Add, and the inverted CRC is the result.
        /// </summary>
        private static uint ComputeContentHash(NotIfc.Entry<NotIfc.Ifc4.IfcProfileTypeEnum> profileType_1, NotIfc.Entry<NotIfc.IfcId> profileName_2, NotIfc.Entry<NotIfc.IfcId> position_3, NotIfc.Entry<double> depth_4, NotIfc.Entry<double> flangeWidth_5, NotIfc.Entry<double> webThickness_6, NotIfc.Entry<double> flangeThickness_7, NotIfc.Entry<double> filletRadius_8, NotIfc.Entry<double> edgeRadius_9)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
            {
                crc.Add((byte)profileType_1.Value);
            }

            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, depth_4);
            ImportIO.Add(crc, flangeWidth_5);
            ImportIO.Add(crc, webThickness_6);
            ImportIO.Add(crc, flangeThickness_7);
            ImportIO.Add(crc, filletRadius_8);
            ImportIO.Add(crc, edgeRadius_9);
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<NotIfc.IfcId>();
        }

        /// <summary>
        /// Follows ComputeContentHash, except that the two id-valued entries go through
        /// ImportDeepComparison.AddDeepHash with the add-on table. The hash of this object's add-on
        /// set is then appended; that set is null when addOns is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
            {
                crc.Add((byte)ProfileType.Value);
            }

            ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            ImportIO.Add(crc, Depth);
            ImportIO.Add(crc, FlangeWidth);
            ImportIO.Add(crc, WebThickness);
            ImportIO.Add(crc, FlangeThickness);
            ImportIO.Add(crc, FilletRadius);
            ImportIO.Add(crc, EdgeRadius);
            System.Collections.Generic.List<NotIfc.IfcId> idAddOns;
            System.Collections.Generic.List<NotIfc.IfcId> thisAddOns = ((addOns != null) && addOns.TryGetValue(this.IfcId, out idAddOns)) ? idAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// A null item or a different class is unequal. ProfileType and the numeric entries are
        /// compared directly, while the two references are compared deeply across this object's
        /// database and the other object's database. As a last step, the two add-on lists must pass
        /// DeepEqualsExpressSet.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcZShapeProfileDef other))
            {
                return false;
            }

            if (ProfileType != other.ProfileType)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns))
            {
                return false;
            }

            if (Depth != other.Depth)
            {
                return false;
            }

            if (FlangeWidth != other.FlangeWidth)
            {
                return false;
            }

            if (WebThickness != other.WebThickness)
            {
                return false;
            }

            if (FlangeThickness != other.FlangeThickness)
            {
                return false;
            }

            if (FilletRadius != other.FilletRadius)
            {
                return false;
            }

            if (EdgeRadius != other.EdgeRadius)
            {
                return false;
            }

            System.Collections.Generic.List<NotIfc.IfcId> idAddOns;
            // Each side looks up its add-ons by its own IfcId in its own table, because the two
            // objects may live in different databases with different numbering.
            System.Collections.Generic.List<NotIfc.IfcId> thisAddOns1 = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out idAddOns)) ? idAddOns : null;
            System.Collections.Generic.List<NotIfc.IfcId> itemAddOns1 = ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out System.Collections.Generic.List<NotIfc.IfcId> idAddOns2)) ? idAddOns2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, other.Database, itemAddOns1, itemAddOns, true);
        }

    }
}
