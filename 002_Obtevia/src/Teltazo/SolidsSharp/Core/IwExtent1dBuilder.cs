using System;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Until the first value is added the builder is not valid and ToExtent returns null, so no
    /// placeholder bounds ever leak out.
    /// </summary>
    public struct IwExtent1dBuilder
    {
        private double _min;
        private double _max;
        private Boolean _isValid;

        /// <summary>
        /// Indicates if the builder has been initialized with a values or an extent.
        /// </summary>
        public Boolean IsValid { get => _isValid; }

        /// <summary>
        /// Constructs a new extent builder that enlarges the source extent.
        /// </summary>
        /// <param name="interval">Interval to enlarge.</param>
        public IwExtent1dBuilder(in IwExtent1d interval)
        {
            _min = interval.Min;
            _max = interval.Max;
            _isValid = true;
        }

        /// <summary>
        /// Add a single value to the extent.
        /// </summary>
        /// <param name="value">Value to add.</param>
        public void AddValue(double value)
        {
            // The first value sets both min and max, so the bounds never need sentinel values such
            // as infinity.
            if (!_isValid)
            {
                _min = value;
                _max = value;
                _isValid = true;
            }
            else
            {
                if (value < _min)
                    _min = value;

                // A NaN value fails both comparisons and so never changes an extent that is
                // already started.
                if (value > _max)
                    _max= value;
            }
        }

        /// <summary>
        /// Adds an extent to the current extent object.
        /// The current extent is enlarged to enclose the input.
        /// </summary>
        /// <param name="value">Input extent to add.</param>
        public void AddValue(in IwExtent1d value)
        {
            if (!_isValid)
            {
                _min = value.Min;
                _max = value.Max;
                _isValid = true;
            }
            else
            {
                if (value.Min < _min)
                    _min = value.Min;

                if (value.Max > _max)
                    _max = value.Max;
            }
        }

        /// <summary>
        /// Returns the constructed extent.
        /// </summary>
        /// <returns>The extent if it is valid; otherwise, null</returns>
        public readonly IwExtent1d? ToExtent()
        {
            // The third argument to the IwExtent1d constructor is always false here.
            return _isValid
                ? new IwExtent1d(_min, _max, false)
                : null;
        }
    }
}
