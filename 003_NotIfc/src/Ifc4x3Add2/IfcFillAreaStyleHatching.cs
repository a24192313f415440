namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static NotIfc.ImportExtensions;
    using Obtevia;

    /// <summary>
    /// The area style hatch provides for hatching of a planar region based on repetition of a sample style.
    /// The characteristics of the hatching are set with normal to and parallel to the hatch lines.This allows for hatch lines of any direction, spacing or offset.
    /// The default for the IfcDraughtingPreDefinedColour, the IfcDraughtingPreDefinedCurveFont, and the IfcColour in the colour type IfcColourRgb are those defined in ISO/FDIS 14955-1:2009, section 16.3.1 - use simple colours.
    /// </summary>
    /// <param name="HatchLineAppearance">
    /// Definition from IFC4.3.0.0: Specifies the appearance of the hatch line produced in a repetition.
    /// </param>
    /// <param name="StartOfNextHatchLine">
    /// Definition from IFC4.3.0.0: Specifies the location of the start point of the next positive hatch line compared to the start of the previous positive hatch line, as a two or three element vector,
    /// which coordinates direction is set as Hatch, counted as distance along the vector at which the next positive line runs away from standard position.
    /// Value is specified as distance or proportion, as defined by scale.
    /// Where the origin of the vector coincides with the PointOfReference then this represents a repeat distance.
    /// Values may occur when DefinesRepeat = F; whilst such values remain unused, the vector is deemed to be undefined.
    /// </param>
    /// <param name="PointOfReferenceHatchLine">
    /// Definition from IFC4.3.0.0: A two or three element vector coordinate specifying the position of the reference point for hatch lines
    /// establishing the coordinates at which any hatch line intersects the standard position for the pattern of the hatch lines.
    /// The PointOfReferenceHatchLine and the StartOfNextHatchLine together define the step of the hatch lines (offset of sample).
    /// </param>
    /// <param name="PatternStart">
    /// Definition from IFC4.3.0.0: Defines the position of the start of the hatching in uv coordinates. Values may occur when DefinesRepeat = F; whilst such values remain unused,
    /// the vector is deemed to be undefined.
    /// </param>
    /// <param name="HatchLineAngle">
    /// Definition from IFC4.3.0.0: Planar angle between the Hatch Line direction and the Base Surface U direction.
    /// </param>
    public sealed class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem, IIfcFillStyleSelect, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Definition from IFC4.3.0.0: Specifies the appearance of the hatch line produced in a repetition.
        /// </summary>
        public readonly Entry<IfcId> HatchLineAppearance;

        /// <summary>
        /// Definition from IFC4.3.0.0: Specifies the location of the start point of the next positive hatch line compared to the start of the previous positive hatch line, as a two or three element vector,
        /// which coordinates direction is set as Hatch, counted as distance along the vector at which the next positive line runs away from standard position.
        /// Value is specified as distance or proportion, as defined by scale.
        /// Where the origin of the vector coincides with the PointOfReference then this represents a repeat distance.
        /// Values may occur when DefinesRepeat = F; whilst such values remain unused, the vector is deemed to be undefined.
        /// </summary>
        public readonly Entry<IfcId> StartOfNextHatchLine;

        /// <summary>
        /// Definition from IFC4.3.0.0: A two or three element vector coordinate specifying the position of the reference point for hatch lines
        /// establishing the coordinates at which any hatch line intersects the standard position for the pattern of the hatch lines.
        /// The PointOfReferenceHatchLine and the StartOfNextHatchLine together define the step of the hatch lines (offset of sample).
        /// </summary>
        public readonly Entry<IfcId> PointOfReferenceHatchLine;

        /// <summary>
        /// Definition from IFC4.3.0.0: Defines the position of the start of the hatching in uv coordinates. Values may occur when DefinesRepeat = F; whilst such values remain unused,
        /// the vector is deemed to be undefined.
        /// </summary>
        public readonly Entry<IfcId> PatternStart;

        /// <summary>
        /// Definition from IFC4.3.0.0: Planar angle between the Hatch Line direction and the Base Surface U direction.
        /// </summary>
        public readonly Entry<double> HatchLineAngle;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFillAreaStyleHatching;
        }

        /// <inheritdoc/>
        public IfcFillAreaStyleHatching(IfcDatabase database, IfcId id, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5) : this(database, id, hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, ComputeContentHash(hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5)) => AddToDatabase();

        /// <summary>
        /// Takes a precomputed content hash and does not add itself to the database, so Spawn can
        /// build a detached probe for the duplicate lookup and register only a new entry.
        /// </summary>
        private IfcFillAreaStyleHatching(IfcDatabase database, IfcId id, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5, uint contentHash) : base(database, id, contentHash)
        {
            HatchLineAppearance = hatchLineAppearance_1;
            StartOfNextHatchLine = startOfNextHatchLine_2;
            PointOfReferenceHatchLine = pointOfReferenceHatchLine_3;
            PatternStart = patternStart_4;
            HatchLineAngle = hatchLineAngle_5;
        }

        /// <inheritdoc/>
        public static IfcFillAreaStyleHatching Spawn(IfcDatabase db, Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
        {
            // The hash covers only the five attributes, not the id, so two entries with equal
            // attributes hash alike whatever their ids.
            uint hash = ComputeContentHash(hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5);
            // The probe has a null database and a null id, so the lookup can compare it by content
            // without it ever joining the model.
            IEnumerable<IfcId> possibleDuplicates = db.ExistingIfcId(new IfcFillAreaStyleHatching(null, IfcId.Null, hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, hash));
            // A non-null result means at least one existing entry matches, and the lowest id among
            // them is reused. Lookups with equal attributes therefore always return the same entry
            // instead of adding a copy.
            if (possibleDuplicates != null)
                return (IfcFillAreaStyleHatching)db.GetObject(new IfcId(possibleDuplicates.Select(x => x.Id).Min()));

            // A new entry takes one more than the current highest id, so ids stay unique as long
            // as nothing else adds entries between this call and AddToDatabase.
            var res = new IfcFillAreaStyleHatching(db, new IfcId(db.MaxIfcId() + 1), hatchLineAppearance_1, startOfNextHatchLine_2, pointOfReferenceHatchLine_3, patternStart_4, hatchLineAngle_5, hash);
            res.AddToDatabase();
            return res;
        }

        /// <inheritdoc/>
        public static (bool, IfcBase) TryFillAreaStyleHatchingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            string d;
            bool ok = true;

            // An attribute missing from a short list is read as "$", which parses as unset, so a
            // truncated record fills its trailing attributes with nulls instead of failing.
            d = data.Count < 1 ? "$" : data[0];
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> attr_1_hatchLineAppearance))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleHatching " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                // On a parse failure the attribute becomes unset, and parsing continues so every
                // bad attribute gets its own message. The entry is still built and added, with ok
                // set to false.
                attr_1_hatchLineAppearance = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count < 2 ? "$" : data[1];
            // StartOfNextHatchLine is a select and is parsed against the database, unlike the
            // plain references around it. ToString writes it back through SelectToIfcString for
            // the same reason.
            if (!ImportIO.TrySelectFromIfcString(d, database, out Entry<IfcId> attr_2_startOfNextHatchLine))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleHatching " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + d);
                attr_2_startOfNextHatchLine = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> attr_3_pointOfReferenceHatchLine))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleHatching " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                attr_3_pointOfReferenceHatchLine = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count < 4 ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> attr_4_patternStart))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleHatching " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                attr_4_patternStart = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count < 5 ? "$" : data[4];
            if (!ImportIO.TryFromIfcString(d, out Entry<double> attr_5_hatchLineAngle))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleHatching " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                // A failed angle is stored as unset with a placeholder of 0.0. Code reading the
                // value must check Data before using it.
                attr_5_hatchLineAngle = new Entry<double>(DataEntry.Null, 0.0);
            }

            return (ok, new IfcFillAreaStyleHatching(database, id, attr_1_hatchLineAppearance, attr_2_startOfNextHatchLine, attr_3_pointOfReferenceHatchLine, attr_4_patternStart, attr_5_hatchLineAngle));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return (IfcId.ToIfcString() + "= IFCFILLAREASTYLEHATCHING(" + HatchLineAppearance.ToIfcString() + "," + StartOfNextHatchLine.SelectToIfcString(Database) + "," + PointOfReferenceHatchLine.ToIfcString() + "," + PatternStart.ToIfcString() + "," + HatchLineAngle.ToIfcString() + ");");
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only attributes that hold a value and a non-null id count as references. The angle
            // is a number and is never listed.
            if (HatchLineAppearance.Data == DataEntry.Value)
            {
                IfcId id = HatchLineAppearance.Value;
                if (!id.IsNull) yield return HatchLineAppearance.Value;
            }

            if (StartOfNextHatchLine.Data == DataEntry.Value)
            {
                IfcId id = StartOfNextHatchLine.Value;
                if (!id.IsNull) yield return StartOfNextHatchLine.Value;
            }

            if (PointOfReferenceHatchLine.Data == DataEntry.Value)
            {
                IfcId id = PointOfReferenceHatchLine.Value;
                if (!id.IsNull) yield return PointOfReferenceHatchLine.Value;
            }

            if (PatternStart.Data == DataEntry.Value)
            {
                IfcId id = PatternStart.Value;
                if (!id.IsNull) yield return PatternStart.Value;
            }
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The map must already hold entries for this id and for every referenced id, so
            // referenced entries have to be copied before the entries that point at them.
            IfcId IfcId_copy = IfcId.IfcIdCopy(map);
            Entry<IfcId> attr_1_hatchLineAppearance_copy = HatchLineAppearance.IfcIdCopy(map);
            Entry<IfcId> attr_2_startOfNextHatchLine_copy = StartOfNextHatchLine.IfcIdCopy(map);
            Entry<IfcId> attr_3_pointOfReferenceHatchLine_copy = PointOfReferenceHatchLine.IfcIdCopy(map);
            Entry<IfcId> attr_4_patternStart_copy = PatternStart.IfcIdCopy(map);
            // The public constructor adds the copy to the other database, so the unused local is
            // only there to make the copy happen. The angle is copied as is, because it holds no
            // ids.
            var res_5_copy = new IfcFillAreaStyleHatching(other, IfcId_copy, attr_1_hatchLineAppearance_copy, attr_2_startOfNextHatchLine_copy, attr_3_pointOfReferenceHatchLine_copy, attr_4_patternStart_copy, HatchLineAngle);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item)  => SameContent(item);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            // This compares attributes only, so two entries with different ids but equal
            // attributes count as the same content.
            if (item != null)
                if (item is IfcFillAreaStyleHatching o)
                    if (HatchLineAppearance == o.HatchLineAppearance)
                        if (StartOfNextHatchLine == o.StartOfNextHatchLine)
                            if (PointOfReferenceHatchLine == o.PointOfReferenceHatchLine)
                                if (PatternStart == o.PatternStart)
                                    if (HatchLineAngle == o.HatchLineAngle)
                                        return true;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> hatchLineAppearance_1, Entry<IfcId> startOfNextHatchLine_2, Entry<IfcId> pointOfReferenceHatchLine_3, Entry<IfcId> patternStart_4, Entry<double> hatchLineAngle_5)
        {
            Crc32 hash = new Crc32();
            hash.Add(hatchLineAppearance_1);
            hash.Add(startOfNextHatchLine_2);
            hash.Add(pointOfReferenceHatchLine_3);
            hash.Add(patternStart_4);
            hash.Add(hatchLineAngle_5);
            // Attributes are hashed in declaration order. Reordering these calls changes every
            // stored hash and breaks duplicate lookup against hashes computed before the change.
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            // Reference attributes are hashed by the content they point to rather than by id, so
            // equal structures under different ids hash alike.
            hash.AddDeepHash(Database, HatchLineAppearance, addOns);
            hash.AddDeepHash(Database, StartOfNextHatchLine, addOns);
            hash.AddDeepHash(Database, PointOfReferenceHatchLine, addOns);
            hash.AddDeepHash(Database, PatternStart, addOns);
            hash.Add(HatchLineAngle);
            // Add-ons recorded for this entry are hashed as an unordered set, and a missing or
            // null map counts as having none.
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            hash.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFillAreaStyleHatching o)) return false;
            // Each reference is compared structurally across the two databases. The angle at the
            // end is compared by value, so an exact double match is needed.
            if (!Database.DeepEquals(HatchLineAppearance, thisAddOns, o.Database, o.HatchLineAppearance, itemAddOns)) return false;
            if (!Database.DeepEquals(StartOfNextHatchLine, thisAddOns, o.Database, o.StartOfNextHatchLine, itemAddOns)) return false;
            if (!Database.DeepEquals(PointOfReferenceHatchLine, thisAddOns, o.Database, o.PointOfReferenceHatchLine, itemAddOns)) return false;
            if (!Database.DeepEquals(PatternStart, thisAddOns, o.Database, o.PatternStart, itemAddOns)) return false;
            if (HatchLineAngle != o.HatchLineAngle) return false;
            // Add-on lists are looked up by each side's own id, since the ids may differ between
            // the databases.
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            List<IfcId> itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, o.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
