/*
 * Builds one feature vector per object by running ten sub-generators in a fixed sequence. Each
 * writes its own contiguous block and returns the offset where the next one begins. Length is the
 * sum of their lengths, and CreateTensor allocates a zeroed array of exactly that size before
 * filling it. Two caches are kept per Model: a shared CachedTensorData for geometry lookups, and
 * the model fingerprint, which is computed once and then replayed as a constant block for every
 * object of that model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia.AI
{
    /// <summary>
    /// Generates scalar vector (points in feature space) intended for ML training.
    /// Completely ignoring one boolean property, which we then try to predict.
    /// </summary>
    public class MaskedBooleanPropertyTensorGenerator : TensorGenerator
    {
        private readonly ModelFingerPrintTensorGenerator _modelFootPrintTensorGenerator;
        private readonly ProximityTypesTensorGenerator _proximityTypesTensorGenerator;
        private readonly IfcObjectGeometryTensorGenerator _ifcObjectGeometryTensorGenerator;
        private readonly PathToRootTypeTensorGenerator _pathToRootTypeTensorGenerator;
        private readonly DescendantsTypeTensorGenerator _descendantsTypeTensorGenerator;
        private readonly ObjectTypeTensorGenerator _objectTypeTensorGenerator;
        private readonly BooleanPropertyTensorGenerator _booleanPropertyTensorGenerator;
        private readonly LogicalPropertyTensorGenerator _logicalPropertyTensorGenerator;
        private readonly IntegerPropertyTensorGenerator _integerPropertyTensorGenerator;
        private readonly DoublePropertyTensorGenerator _doublePropertyTensorGenerator;

        /// <summary>
        /// Both caches are keyed by Model, and this class never removes an entry from them.
        /// </summary>
        private readonly Dictionary<Model, ConstantTensorGenerator> _modelFootPrints = new();
        private readonly Dictionary<Model, CachedTensorData> _cachedTensorData = new();

        /// <summary>
        /// The masked name is taken out of the boolean property set only; the other generators keep
        /// their full lists.
        /// </summary>
        public MaskedBooleanPropertyTensorGenerator(string maskedProperty = "LoadBearing")
        {
            _modelFootPrintTensorGenerator = new();
            _proximityTypesTensorGenerator = ProximityTypesTensorGenerator.Create();
            _ifcObjectGeometryTensorGenerator = IfcObjectGeometryTensorGenerator.Create();
            _pathToRootTypeTensorGenerator = PathToRootTypeTensorGenerator.Create();
            _descendantsTypeTensorGenerator = DescendantsTypeTensorGenerator.Create();
            _objectTypeTensorGenerator = ObjectTypeTensorGenerator.Create();
            _booleanPropertyTensorGenerator = BooleanPropertyTensorGenerator.CreateWithout(maskedProperty);
            _logicalPropertyTensorGenerator = LogicalPropertyTensorGenerator.Create();
            _integerPropertyTensorGenerator = IntegerPropertyTensorGenerator.Create();
            _doublePropertyTensorGenerator = DoublePropertyTensorGenerator.Create();
        }

        public override int Length =>
            _modelFootPrintTensorGenerator.Length + 
            _proximityTypesTensorGenerator.Length + 
            _ifcObjectGeometryTensorGenerator.Length +
            _pathToRootTypeTensorGenerator.Length +
            _descendantsTypeTensorGenerator.Length +
            _objectTypeTensorGenerator.Length +
            _booleanPropertyTensorGenerator.Length + 
            _logicalPropertyTensorGenerator.Length +
            _integerPropertyTensorGenerator.Length +
            _doublePropertyTensorGenerator.Length;

        public async Task<float[]> CreateTensor(Model model, QGuid guid)
        {
            var writeTo = new float[Length];
            await WriteTensor(writeTo, model, guid);
            return writeTo;
        }

        /// <summary>
        /// Sub-generators write only the slots they have data for, so writeTo is expected to be
        /// zero-filled, as CreateTensor provides; a reused array would carry old values over.
        /// </summary>
        public async Task WriteTensor(float[] writeTo, Model model, QGuid guid)
        {
            if (!_cachedTensorData.TryGetValue(model, out var cachedTensorData))
            {
                // This is created first so that the fingerprint below and the proximity and
                // geometry segments share the same cache.
                _cachedTensorData[model] = cachedTensorData = new CachedTensorData(model); 
            }

            if (!_modelFootPrints.TryGetValue(model, out var modelFootPrintGenerator))
            {
                // The fingerprint depends only on the model, so it is computed the first time a
                // model is seen, and later objects copy the stored values.
                _modelFootPrints[model] = modelFootPrintGenerator = new ConstantTensorGenerator(await _modelFootPrintTensorGenerator.CreateTensor(model, cachedTensorData));
            }

            // The call order fixes where each feature sits in the vector, so inserting, removing
            // or reordering a generator shifts every later segment.
            var writeIndex = 0;
            writeIndex = await modelFootPrintGenerator.WriteTensor(writeTo, writeIndex);
            writeIndex = await _proximityTypesTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid, cachedTensorData);
            writeIndex = await _ifcObjectGeometryTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid, cachedTensorData);
            writeIndex = await _pathToRootTypeTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _descendantsTypeTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _objectTypeTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _booleanPropertyTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _logicalPropertyTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _integerPropertyTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
            writeIndex = await _doublePropertyTensorGenerator.WriteTensor(writeTo, writeIndex, model, guid);
        }
    }
}
