/*
 * Builds a fixed-length summary vector for a whole model from three parts: a normalized histogram
 * of object definition types over the declarations in scope, the raw object count, and a size
 * block from the model bounds held in the cached tensor data. CreateTensor allocates a fresh array
 * and hands it to WriteTensor. WriteTensor puts type fractions in slots 0 to 499, the count in
 * slot 500 and the size measures in the slots after it.
 */
using Obtevia.MicroIfc;
using System.Threading.Tasks;
using static Obtevia.MicroIfc.DeclarationTable;
using System;
using System.Collections.Generic;
using static Obtevia.MicroIfc.PropertyTable;
using System.IO.Compression;
using System.IO;
using OblaVio.BrepVariants;
using static Obtevia.MicroIfc.RelationTable;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.AI
{
    public class ModelFingerPrintTensorGenerator : TensorGenerator
    {
        public override int Length => 501 + _vertor3BoundSizeTensorGenerator.Length;

        public async Task<float[]> CreateTensor(Model model, CachedTensorData cachedTensorData)
        {
            // A fresh array matters here, because WriteTensor writes only the type slots that got
            // a count and leaves the others at this zero fill.
            var writeTo = new float[Length];
            await WriteTensor(writeTo, 0, model, cachedTensorData);
            return writeTo;
        }

        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, CachedTensorData cachedTensorData)
        {
            var declarations = await model.GetDeclarationTable();
            Dictionary<int, float> typeToNumber = [];
            float totalObjects = 0;
            float totalTypedObjects = 0;
            // Each object is tested against every enum value, so one object can add to several
            // slots, for example its own type and the types it descends from. totalTypedObjects
            // counts these hits, not objects.
            foreach (var (id, objectId) in declarations.GetEnumerator(new ScopeFilter()))
            {
                totalObjects++;
                foreach (IfcObjectDefinitionEnum value in Enum.GetValues(typeof(IfcObjectDefinitionEnum)))
                {
                    var objectType = ObjectInfo.GetObjectDefInfo(value);
                    if (objectType is null) continue; // unknown type
                    if (objectType.HasDescendant(objectId) == true)
                    {
                        var i = (ushort)value;
                        if (i >= 0 && i <= 499)
                        {
                            totalTypedObjects++;
                            typeToNumber.TryGetValue(i, out var current);
                            typeToNumber[i] = current + 1;
                        }
                    }
                }
            }

            foreach (var typeValue in typeToNumber)
                writeTo[startIndex + typeValue.Key] = typeValue.Value / totalTypedObjects;

            // This slot holds the raw, unnormalized object count.
            writeTo[startIndex + 499 + 1] = totalObjects;

            await _vertor3BoundSizeTensorGenerator.WriteTensor(writeTo, startIndex + 499 + 2, await cachedTensorData.ModelBounds());

            // The block is 508 slots long, 501 plus the 7 of the size block, so the returned index
            // is where the next block starts.
            return startIndex + Length;
        }

        Vertor3BoundsSizeTensorGenerator _vertor3BoundSizeTensorGenerator = Vertor3BoundsSizeTensorGenerator.Create();
    }
}
