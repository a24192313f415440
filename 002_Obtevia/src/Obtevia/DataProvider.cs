/*
 * Picks an IDataProvider for a base path and wraps the built-in ones in
 * ThreadedPrefetchDataProvider.
 */
using Obtevia.Utils;
using System;

namespace Obtevia
{
    public static class DataProvider
    {
        public static Func<string, IDataProvider> CustomHttpDataProvider;

        public static IDataProvider For(string basePath)
        {
            // The check is case-sensitive and also matches "https". A null basePath throws.
            if (basePath.StartsWith("http"))
            {
                // When CustomHttpDataProvider is set, its result is returned unwrapped.
                if (CustomHttpDataProvider == null)
                {
                    return new ThreadedPrefetchDataProvider(new HttpClientDataProvider(basePath));
                }
                else
                {
                    return CustomHttpDataProvider(basePath);
                }

            }
            else
            {
                return new ThreadedPrefetchDataProvider(new DiskDataProvider(basePath));
            }
        }

    }
}
