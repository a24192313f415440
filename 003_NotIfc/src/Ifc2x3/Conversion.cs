/*
 * Converts Ifc2x3 entities that do not map one-to-one onto Ifc4 into Ifc4 entities in the target
 * database db4. Each method reads one source entity, checks or reshapes its attributes, and builds
 * the Ifc4 counterpart against db4, usually under the source IfcId. When the input cannot be
 * converted, the method reports a warning and returns without building anything. The
 * classification methods turn each IfcClassificationNotationFacet into an Ifc4
 * IfcClassificationReference under the facet's own IfcId. They share one rule: they first check
 * db4 for an existing reference at that id and skip creating it again, so repeated or overlapping
 * calls do not rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {

        /// <summary>
        /// Rebuilds a piecewise Bezier curve as an Ifc4 B-spline with PIECEWISE_BEZIER_KNOTS,
        /// keeping the source degree, control points and flags. Every check below must pass before
        /// the knot vector is built; any failure warns and creates nothing.
        /// </summary>
        static void CustomConvertBezierCurve(NotIfc.Ifc4.IfcDatabase db4, IfcBezierCurve entity2x3)
        {
            if (entity2x3.Degree.Data != DataEntry.Value)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute Degree " + ImportIO.ToIfcString(entity2x3.Degree) + ", but requires value.");
                return;
            }
            int degree = entity2x3.Degree.Value;
            if (degree < 1)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute Degree " + degree + " < 1.");
                return;
            }
            if (entity2x3.ControlPointsList.Data != DataEntry.Value)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute ControlPointsList " + ImportIO.ToIfcString(entity2x3.ControlPointsList) + ", but requires value.");
                return;
            }
            // Uses the upper index rather than the count, because a piecewise Bezier of degree d
            // needs upper index k*d for some k ≥ 1.
            int lastControlPointsIndex = entity2x3.ControlPointsList.Value.Count - 1;
            // Catches a null-length or one-point list with its own message before the degree
            // comparison below.
            if (lastControlPointsIndex < 1)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute SIZE(ControlPointsList) " + (lastControlPointsIndex + 1) + " < 2.");
                return;
            }
            if (lastControlPointsIndex < degree)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Conversion of Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " to Ifc4.IfcBSplineCurveWithKnots requires upper index control points " + lastControlPointsIndex + " >= degree " + degree + ".");
                return;
            }
            // The integer division rounds down, so the product test on the next line accepts only
            // an upper index that is an exact multiple of degree. Example: degree 3 with 7 points
            // gives upper index 6 and segs 1, and 1*3+3 = 6 passes. Degree 2 with 4 points gives
            // upper index 3 and segs 0, and 0+2 = 2 fails.
            int segs = ((lastControlPointsIndex - degree) / degree);
            if (segs * degree + degree != lastControlPointsIndex)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has inconsistent Degree " + degree + " and SIZE(ControlPointsList) " + (lastControlPointsIndex + 1) + ".");
                return;
            }
            // segs+2 distinct knots 0,1,2,… bound the segs+1 Bezier segments. Example: degree 3
            // with 7 points gives knots [0,1,2] for two segments.
            double[] knots = Enumerable.Range(0, segs + 2).Select(i => ((double)i)).ToArray();
            // Interior knots repeat degree times, and the ends repeat degree+1 times so the curve
            // passes through its first and last control points. Example: degree 3 with 7 points
            // gives [4,3,4], whose sum 11 equals points plus degree plus one.
            int[] multiplicity = Enumerable.Repeat<int>(degree, segs + 2).ToArray();
            multiplicity[0] = degree + 1; multiplicity[segs + 1] = degree + 1;
            new NotIfc.Ifc4.IfcBSplineCurveWithKnots(db4, entity2x3.IfcId, entity2x3.Degree, entity2x3.ControlPointsList, ConvertBSplineCurveForm(entity2x3.CurveForm), entity2x3.ClosedCurve, entity2x3.SelfIntersect, new Entry<ReadOnlyCollection<int>>(DataEntry.Value, new ReadOnlyCollection<int>(multiplicity)), new Entry<ReadOnlyCollection<double>>(DataEntry.Value, new ReadOnlyCollection<double>(knots)), new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.PIECEWISE_BEZIER_KNOTS));
        }

        /// <summary>
        /// Same validation and knot construction as CustomConvertBezierCurve, but it builds the
        /// rational Ifc4 B-spline and passes the source WeightsData through unchanged.
        /// </summary>
        static void CustomConvertRationalBezierCurve(NotIfc.Ifc4.IfcDatabase db4, IfcRationalBezierCurve entity2x3)
        {
            if (entity2x3.Degree.Data != DataEntry.Value)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute Degree " + ImportIO.ToIfcString(entity2x3.Degree) + ", but requires value.");
                return;
            }
            int degree = entity2x3.Degree.Value;
            if (degree < 1)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute Degree " + degree + " < 1.");
                return;
            }
            if (entity2x3.ControlPointsList.Data != DataEntry.Value) 
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute ControlPointsList " + ImportIO.ToIfcString(entity2x3.ControlPointsList) + ", but requires value.");
                return;
            }
            int lastControlPointsIndex = entity2x3.ControlPointsList.Value.Count - 1;
            if (lastControlPointsIndex < 1)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has attribute SIZE(ControlPointsList) " + (lastControlPointsIndex + 1) + " < 2.");
                return;
            }
            if (lastControlPointsIndex < degree)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Conversion of Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " to Ifc4.IfcRationalBSplineCurveWithKnots requires upper index control points " + lastControlPointsIndex + " >= degree " + degree + ".");
                return;
            }
            // Accepts only an upper index that is a multiple of degree, as in the non-rational
            // case. Example: degree 2 with 5 points gives upper index 4 and segs 1, and 1*2+2 = 4
            // passes.
            int segs = ((lastControlPointsIndex - degree) / degree);
            if (segs * degree + degree != lastControlPointsIndex)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRationalBezierCurve " + ImportIO.ToIfcString(entity2x3.IfcId) + " has inconsistent Degree " + degree + " and SIZE(ControlPointsList) " + (lastControlPointsIndex + 1) + ".");
                return;
            }
            double[] knots = Enumerable.Range(0, segs + 2).Select(i => ((double)i)).ToArray();
            int[] multiplicity = Enumerable.Repeat<int>(degree, segs + 2).ToArray();
            multiplicity[0] = degree + 1; multiplicity[segs + 1] = degree + 1;
            // The knots and multiplicities are derived exactly as for the non-rational curve. The
            // weights are handed over as they stand, with no count check here.
            new NotIfc.Ifc4.IfcRationalBSplineCurveWithKnots(db4, entity2x3.IfcId, entity2x3.Degree, entity2x3.ControlPointsList, ConvertBSplineCurveForm(entity2x3.CurveForm), entity2x3.ClosedCurve, entity2x3.SelfIntersect, new Entry<ReadOnlyCollection<int>>(DataEntry.Value, new ReadOnlyCollection<int>(multiplicity)), new Entry<ReadOnlyCollection<double>>(DataEntry.Value, new ReadOnlyCollection<double>(knots)), new Entry<NotIfc.Ifc4.IfcKnotType>(DataEntry.Value, NotIfc.Ifc4.IfcKnotType.PIECEWISE_BEZIER_KNOTS), entity2x3.WeightsData);
        }

        /// <summary>
        /// Converts the edition date select into an Ifc4 IfcDate reference. The three trailing Ifc4
        /// attributes, which have no Ifc2x3 source, are left null, with an empty id list for the
        /// last.
        /// </summary>
        static void CustomConvertClassification(NotIfc.Ifc4.IfcDatabase db4, IfcClassification entity2x3)
        {
            Entry<IfcId> nnnEditionDate = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.EditionDate, NotIfc.Ifc4.IfcClassId.IfcDate);
            new NotIfc.Ifc4.IfcClassification(db4, entity2x3.IfcId, entity2x3.Source, entity2x3.Edition, nnnEditionDate, entity2x3.Name, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection));
        }

        static void CustomConvertClassificationReference(NotIfc.Ifc4.IfcDatabase db4, IfcClassificationReference entity2x3)
        {
            // Maps the four Ifc2x3 attributes positionally onto the Ifc4 reference and leaves the
            // last two Ifc4 attributes null.
            new NotIfc.Ifc4.IfcClassificationReference(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name, entity2x3.ReferencedSource, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
        }

        /// <summary>
        /// An item converts only when its Notation is a reference to an
        /// IfcClassificationNotationFacet. The output is an Ifc4 IfcClassificationReference under
        /// the facet's IfcId, not the item's. Its Identification is the facet's NotationValue, its
        /// Name is the item's Title, and its ReferencedSource is ItemOf. Any other Notation,
        /// including a non-reference value, falls through to the warning at the end.
        /// </summary>
        static void CustomConvertClassificationItem(NotIfc.Ifc4.IfcDatabase db4, IfcClassificationItem entity2x3)
        {
            if (entity2x3.Notation.Data == DataEntry.Value)
            {
                IfcId notNotation = entity2x3.Notation.Value;
                if (notNotation.IsReference)
                {
                    IfcId notationValue = entity2x3.Notation.Value;
                    IfcClassId idtNotation = entity2x3.Database.GetClassId(notationValue);
                    if (IfcClassId.IfcClassificationNotationFacet == idtNotation)
                    {
                        // Skips creation when db4 already holds a reference at this id. A later
                        // call then cannot overwrite a reference whose ReferencedSource
                        // CustomConvertClassificationItemRelationship has already changed.
                        if (NotIfc.Ifc4.IfcClassId.IfcClassificationReference != db4.GetClassId(notationValue))
                        {
                            IfcClassificationNotationFacet notationFacet = (IfcClassificationNotationFacet)entity2x3.Database.GetObject(notationValue);
                            new NotIfc.Ifc4.IfcClassificationReference(db4, notationValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null), notationFacet.NotationValue, entity2x3.Title, entity2x3.ItemOf, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
                        }
                        // Returns in both branches, so the generic warning below is reached only
                        // when Notation is absent or not a reference.
                        return;
                    }
                    else
                    {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationItem " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute Notation = " + ImportIO.ToIfcString(entity2x3.Notation) + " refers to " + idtNotation.ToString() + " : skipping conversion.");
                        return;
                    }
                }
            }
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationItem " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute Notation = " + ImportIO.ToIfcString(entity2x3.Notation) + " : skipping conversion.");
        }
        
        /// <summary>
        /// Converts an item hierarchy by making each child's converted reference point to the
        /// root's converted reference through ReferencedSource. It converts the root and then all
        /// children first, because the lookups in db4 below only find references that those calls
        /// have created.
        /// </summary>
        static void CustomConvertClassificationItemRelationship(NotIfc.Ifc4.IfcDatabase db4, IfcClassificationItemRelationship entity2x3)
        {
            if ((entity2x3.RelatingItem.Data == DataEntry.Value) && (entity2x3.RelatedItems.Data == DataEntry.Value))
            {
                IfcId notRelatingItem = entity2x3.RelatingItem.Value;
                // Silently drops related ids that are not IfcClassificationItem, so only valid
                // children are converted and re-parented.
                IfcClassificationItem[] rgItemsRelations = entity2x3.RelatedItems.Value.Where<IfcId>((IfcId id) => { return (IfcClassId.IfcClassificationItem == entity2x3.Database.GetClassId(id)); }).Select<IfcId,IfcClassificationItem>((IfcId id) => { return ((IfcClassificationItem)entity2x3.Database.GetObject(id)); }).ToArray();
                if ((IfcClassId.IfcClassificationItem == entity2x3.Database.GetClassId(notRelatingItem)) && (0 < rgItemsRelations.Length))
                {
                    IfcClassificationItem rootItem = (IfcClassificationItem)entity2x3.Database.GetObject(notRelatingItem);
                    CustomConvertClassificationItem(db4, rootItem);
                    foreach (IfcClassificationItem item in rgItemsRelations)
                    {
                        CustomConvertClassificationItem( db4, item );
                    }
                    // IfcId.Null stands in when the root has no Notation. The db4 class lookup
                    // below then decides whether any re-parenting happens.
                    IfcId notNotationRoot = ((rootItem.Notation.Data == DataEntry.Value) ? (rootItem.Notation.Value) : (IfcId.Null));
                    
                    // When the root's notation did not become a reference, the method ends here
                    // without re-parenting and without a message.
                    if (NotIfc.Ifc4.IfcClassId.IfcClassificationReference == db4.GetClassId(notNotationRoot))
                    {
                        foreach (IfcClassificationItem item in rgItemsRelations)
                        {
                            IfcId notNotationItem = ( ( item.Notation.Data == DataEntry.Value ) ? ( item.Notation.Value ) : ( IfcId.Null ) );
                            if ( NotIfc.Ifc4.IfcClassId.IfcClassificationReference == db4.GetClassId( notNotationItem ) )
                            {
                                NotIfc.Ifc4.IfcClassificationReference notationItem = (NotIfc.Ifc4.IfcClassificationReference)db4.GetObject(notNotationItem);
                                // Builds the child's reference again under the same IfcId, copying
                                // Location, Identification, Name, Description and Sort from the
                                // existing one and changing only ReferencedSource to the root's
                                // notation id. A child whose notation did not convert is left
                                // untouched.
                                new NotIfc.Ifc4.IfcClassificationReference(db4, notationItem.IfcId, notationItem.Location, notationItem.Identification, notationItem.Name, new Entry<IfcId>(DataEntry.Value, notNotationRoot), notationItem.Description, notationItem.Sort);
                            }
                        }
                        return;
                    }
                }
                else
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationItemRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect Items : skipping conversion.");
                    return;
                }
            }
            else
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationItemRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect Items : skipping conversion.");
            }
        }

        /// <summary>
        /// Ifc4 relates one classification reference per relationship, so a notation with several
        /// facets is split into one Ifc4 relationship per facet. A classification reference is
        /// passed through as is, and any other target is warned about and skipped.
        /// </summary>
        static void CustomConvertRelAssociatesClassification(NotIfc.Ifc4.IfcDatabase db4, IfcRelAssociatesClassification entity2x3)
        {
            if (entity2x3.RelatingClassification.Data == DataEntry.Value)
            {
                IfcClassId idtRelatingClassification = entity2x3.Database.GetClassId(entity2x3.RelatingClassification.Value);
                if (idtRelatingClassification == IfcClassId.IfcClassificationNotation)
                {
                    IfcClassificationNotation notation = (IfcClassificationNotation)entity2x3.Database.GetObject(entity2x3.RelatingClassification.Value);
                    if (notation.NotationFacets.Data == DataEntry.Value && (0 < notation.NotationFacets.Value.Count))
                    {
                        int cNotations = notation.NotationFacets.Value.Count;
                        // New ids start above the largest id in either database so they clash with
                        // neither. Example: maxima 500 and 420 with three facets give ids
                        // original, 501, 502. With a single facet no new id is needed, and the
                        // value 0 is never used.
                        int idNotationNext = ((1 >= cNotations) ? (0) : (Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1));
                        for (int i = 0; i < cNotations; ++i)
                        {
                            IfcId notNotationFacet = notation.NotationFacets.Value[i];
                            IfcClassId idtNotationFacet = entity2x3.Database.GetClassId(notNotationFacet);
                            if (IfcClassId.IfcClassificationNotationFacet == idtNotationFacet)
                            {
                                // Creates the facet's reference only once, with just
                                // Identification set, and reuses it if it already exists in db4.
                                if (NotIfc.Ifc4.IfcClassId.IfcClassificationReference != db4.GetClassId(notNotationFacet))
                                {
                                    IfcClassificationNotationFacet notationFacet = (IfcClassificationNotationFacet)entity2x3.Database.GetObject(notNotationFacet);
                                    new NotIfc.Ifc4.IfcClassificationReference(db4, notNotationFacet, new Entry<IfcId>(DataEntry.Null, IfcId.Null), notationFacet.NotationValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
                                }
                                // Index 0 takes the source IfcId and GlobalId, and later facets
                                // get fresh ids and GUIDs from db4.SpawnGuid. If entry 0 is not a
                                // facet and is skipped, neither the source IfcId nor its GlobalId
                                // is used. All split relationships share the same RelatedObjects,
                                // OwnerHistory, Name and Description.
                                new NotIfc.Ifc4.IfcRelAssociatesClassification(db4, ((i == 0)?(entity2x3.IfcId):( new IfcId(idNotationNext++) )), ((i == 0) ? (entity2x3.GlobalId) : (db4.SpawnGuid())), entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, new Entry<IfcId>(DataEntry.Value, notNotationFacet));
                            }
                            else
                            {
                                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationNotation " + ImportIO.ToIfcString(notation.IfcId) + " attribute NotationFacets[" + i + "] = " + ImportIO.ToIfcString(notNotationFacet) + " refers to " + idtNotationFacet.ToString() + " : skipping conversion.");
                            }
                        }
                        return;
                    }
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationNotation " + ImportIO.ToIfcString(notation.IfcId) + " attribute NotationFacets = " + ImportIO.ToIfcString(notation.NotationFacets) + " : empty : skipping conversion.");
                    return;
                }
                else if (idtRelatingClassification == IfcClassId.IfcClassificationReference)
                {
                    new NotIfc.Ifc4.IfcRelAssociatesClassification(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingClassification);
                    return;
                }
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRelAssociatesClassification " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute RelatingClassification = " + ImportIO.ToIfcString(entity2x3.RelatingClassification) + " refers to " + idtRelatingClassification.ToString() + " : skipping conversion.");
                return;
            }
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcRelAssociatesClassification " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute RelatingClassification = " + ImportIO.ToIfcString(entity2x3.RelatingClassification) + " : skipping conversion.");
        }

        /// <summary>
        /// Ifc4 lists only classification references here. A list that is already all references is
        /// copied through. Otherwise each notation is expanded in place into its facets'
        /// references, references are kept, and other entries are dropped with a warning.
        /// </summary>
        static void CustomConvertMaterialClassificationRelationship(NotIfc.Ifc4.IfcDatabase db4, IfcMaterialClassificationRelationship entity2x3)
        {
            if (entity2x3.MaterialClassifications.Data == DataEntry.Value && (entity2x3.MaterialClassifications.Value.Count != 0))
            {
                // The fast path passes the original list unchanged when no expansion is needed.
                if (entity2x3.MaterialClassifications.Value.All((IfcId id) => { return (IfcClassId.IfcClassificationReference == entity2x3.Database.GetClassId(id)); }))
                {
                    new NotIfc.Ifc4.IfcMaterialClassificationRelationship(db4, entity2x3.IfcId, entity2x3.MaterialClassifications, entity2x3.ClassifiedMaterial);
                    return;
                }
                // Keeps the input order, with each notation's facets inserted in its place.
                // Example: [notation(f1,f2), r] becomes [f1, f2, r].
                List<IfcId> rgidts = new List<IfcId>();
                foreach(IfcId idt in entity2x3.MaterialClassifications.Value ) {
                    IfcClassId idtNotationApparent = entity2x3.Database.GetClassId(idt);
                    if ( idtNotationApparent == IfcClassId.IfcClassificationNotation )
                    {
                        IfcClassificationNotation notation = (IfcClassificationNotation)entity2x3.Database.GetObject(idt);
                        // A notation whose NotationFacets is not a value adds nothing and gives no
                        // message.
                        if (notation.NotationFacets.Data == DataEntry.Value)
                        {
                            for (int i = 0; i < notation.NotationFacets.Value.Count; ++i)
                            {
                                IfcId notNotationFacet = notation.NotationFacets.Value[i];
                                IfcClassId idtNotationFacet = entity2x3.Database.GetClassId(notNotationFacet);
                                if (IfcClassId.IfcClassificationNotationFacet == idtNotationFacet)
                                {
                                    if (NotIfc.Ifc4.IfcClassId.IfcClassificationReference != db4.GetClassId(notNotationFacet))
                                    {
                                        IfcClassificationNotationFacet notationFacet = (IfcClassificationNotationFacet)entity2x3.Database.GetObject(notNotationFacet);
                                        new NotIfc.Ifc4.IfcClassificationReference(db4, notNotationFacet, new Entry<IfcId>(DataEntry.Null, IfcId.Null), notationFacet.NotationValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
                                    }
                                    rgidts.Add(notNotationFacet);
                                }
                                else
                                {
                                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcClassificationNotation " + ImportIO.ToIfcString(notation.IfcId) + " attribute NotationFacets[" + i + "] = " + ImportIO.ToIfcString(notNotationFacet) + " refers to " + idtNotationFacet.ToString() + " : skipping conversion.");
                                }
                            }
                        }
                    }
                    else if ( idtNotationApparent == IfcClassId.IfcClassificationReference )
                    {
                        rgidts.Add(idt);
                    }
                    else
                    {
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute MaterialClassifications entry " + ImportIO.ToIfcString(idt) + " refers to " + idtNotationApparent.ToString() + " : skipping entry conversion.");
                    }
                }
                // Creates the relationship only if at least one usable reference survived;
                // otherwise it warns and creates nothing.
                if (0 < rgidts.Count)
                {
                    new NotIfc.Ifc4.IfcMaterialClassificationRelationship(db4, entity2x3.IfcId, new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(rgidts.ToArray())), entity2x3.ClassifiedMaterial);
                    return;
                }
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute MaterialClassifications does not contain valid data : skipping conversion.");
                return;
            }
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute MaterialClassifications = " + ImportIO.ToIfcString(entity2x3.MaterialClassifications) + " : skipping conversion.");
        }

        /// <summary>
        /// Copies the metric, replacing Ifc2x3 date and time entities in DataValue with Ifc4 date,
        /// date-time or time entities. A conversion that fails leaves DataValue null, and any other
        /// class is passed through unchanged. CreationTime, ConstraintGrade and Benchmark go
        /// through their own converters, and the last Ifc4 attribute is left null.
        /// </summary>
        static void CustomConvertMetric(NotIfc.Ifc4.IfcDatabase db4, IfcMetric entity2x3)
        {
            Entry<IfcId> nnnDataValue;
            if( entity2x3.DataValue.Data == DataEntry.Value ) {
                IfcClassId idtDataValue = entity2x3.Database.GetClassId(entity2x3.DataValue.Value);
                switch ( idtDataValue ) {
                case IfcClassId.IfcCalendarDate:
                    Entry<IfcId> nnnDataValueDate = ConvertDateTimeSelect( entity2x3.Database, db4, entity2x3.DataValue, NotIfc.Ifc4.IfcClassId.IfcDate );
                    if ( nnnDataValueDate.Data == DataEntry.Value ) {
                        // ConvertDateTimeSelect yields the converted value. Spawn then builds an
                        // Ifc4 IfcDate entity in db4 from that value, and its IfcId becomes
                        // DataValue.
                        IfcId idDataValueDate = NotIfc.Ifc4.IfcDate.Spawn( db4, nnnDataValueDate.Value ).IfcId;
                        nnnDataValue = new Entry<IfcId>(DataEntry.Value, idDataValueDate);
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.INFO, "Ifc2x3.IfcMetric " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute DataValue " + ImportIO.ToIfcString(entity2x3.DataValue) + " converted to IFCDATE(" + ImportIO.SelectToIfcString(nnnDataValueDate, db4) + ").");
                    } else {
                        nnnDataValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                    }
                    break;
                case IfcClassId.IfcDateAndTime:
                    Entry<IfcId> nnnDataValueDateTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.DataValue, NotIfc.Ifc4.IfcClassId.IfcDateTime);
                    if (nnnDataValueDateTime.Data == DataEntry.Value)
                    {
                        // Same wrapping as the date case, producing an Ifc4 IfcDateTime entity
                        // whose IfcId is stored in DataValue.
                        IfcId idDataValueDateTime = NotIfc.Ifc4.IfcDateTime.Spawn(db4, nnnDataValueDateTime.Value).IfcId;
                        nnnDataValue = new Entry<IfcId>(DataEntry.Value, idDataValueDateTime);
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.INFO, "Ifc2x3.IfcMetric " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute DataValue " + ImportIO.ToIfcString(entity2x3.DataValue) + " converted to IFCDATETIME(" + ImportIO.SelectToIfcString(nnnDataValueDateTime, db4) + ").");
                    }
                    else
                    {
                        nnnDataValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                    }
                    break;
                case IfcClassId.IfcLocalTime:
                    Entry<IfcId> nnnDataValueTime = ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.DataValue, NotIfc.Ifc4.IfcClassId.IfcTime);
                    if (nnnDataValueTime.Data == DataEntry.Value)
                    {
                        // Same wrapping again, producing an Ifc4 IfcTime entity from the converted
                        // local time.
                        IfcId idDataValueTime = NotIfc.Ifc4.IfcTime.Spawn(db4, nnnDataValueTime.Value).IfcId;
                        nnnDataValue = new Entry<IfcId>(DataEntry.Value, idDataValueTime);
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.INFO, "Ifc2x3.IfcMetric " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute DataValue " + ImportIO.ToIfcString(entity2x3.DataValue) + " converted to IFCTIME(" + ImportIO.SelectToIfcString(nnnDataValueTime, db4) + ").");
                    }
                    else
                    {
                        nnnDataValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                    }
                    break;
                default:
                    // Non-date values are reused by IfcId unchanged.
                    nnnDataValue = entity2x3.DataValue;
                    break;
                }
            } else {
                nnnDataValue = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            new NotIfc.Ifc4.IfcMetric(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, ConvertConstraintEnum(entity2x3.ConstraintGrade), entity2x3.ConstraintSource, entity2x3.CreatingActor, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.CreationTime, NotIfc.Ifc4.IfcClassId.IfcDateTime), entity2x3.UserDefinedGrade, ConvertBenchmarkEnum(entity2x3.Benchmark), entity2x3.ValueSource, nnnDataValue, new Entry<IfcId>(DataEntry.Null,IfcId.Null));
        }

        /// <summary>
        /// Converts an objective once; if db4 already holds an Ifc4 IfcObjective at this id, it
        /// returns without a message. Ifc2x3 ResultValues has no target, so it is reported and
        /// dropped. The objective itself is still created.
        /// </summary>
        static void CustomConvertObjective(NotIfc.Ifc4.IfcDatabase db4, IfcObjective entity2x3)
        {
            if (NotIfc.Ifc4.IfcClassId.IfcObjective == db4.GetClassId(entity2x3.IfcId))
            {
                return;
            }
            if (entity2x3.ResultValues.Data != DataEntry.Null)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcObjective " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute ResultValues = " + ImportIO.ToIfcString(entity2x3.ResultValues) + " deprecated : skipping conversion.");
            }
            // The single Ifc2x3 BenchmarkValues reference becomes a one-element list that keeps
            // the source Data state, or an empty list when it is not a value. The logical
            // aggregator is left null, and ObjectiveQualifier is mapped by ConvertObjectiveEnum.
            new NotIfc.Ifc4.IfcObjective(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, ConvertConstraintEnum(entity2x3.ConstraintGrade), entity2x3.ConstraintSource, entity2x3.CreatingActor, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.CreationTime, NotIfc.Ifc4.IfcClassId.IfcDateTime), entity2x3.UserDefinedGrade, new Entry<ReadOnlyCollection<IfcId>>(entity2x3.BenchmarkValues.Data, (DataEntry.Value == entity2x3.BenchmarkValues.Data) ? (new ReadOnlyCollection<IfcId>(new IfcId[] { entity2x3.BenchmarkValues.Value })) : ( ImportIO.EmptyIfcIdCollection ) ), new Entry<NotIfc.Ifc4.IfcLogicalOperatorEnum>( DataEntry.Null, NotIfc.Ifc4.IfcLogicalOperatorEnum.NULL ), ConvertObjectiveEnum(entity2x3.ObjectiveQualifier), entity2x3.UserDefinedQualifier);
        }

        /// <summary>
        /// Maps the Ifc2x3 property-constraint link onto the Ifc4 resource constraint relationship
        /// under the same IfcId. The relating constraint and the related properties are passed
        /// positionally.
        /// </summary>
        static void CustomConvertPropertyConstraintRelationship(NotIfc.Ifc4.IfcDatabase db4, IfcPropertyConstraintRelationship entity2x3)
        {          
            new NotIfc.Ifc4.IfcResourceConstraintRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.RelatingConstraint, entity2x3.RelatedProperties);
        }

    }
}
