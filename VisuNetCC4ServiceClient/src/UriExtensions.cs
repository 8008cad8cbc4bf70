/*
 * Appends path segments to a URI with exactly one slash between parts.
 */
using System;
using System.Linq;

namespace VisuNetCC4.ServiceClient
{
    public static class UriExtensions
    {
        public static Uri Append(this Uri uri, params string[] paths)
        {
            return new Uri(paths.Aggregate(uri.AbsoluteUri,
                (current, path) => $"{current.TrimEnd('/')}/{path.TrimStart('/')}"));
        }
    }
}
