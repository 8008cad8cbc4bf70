using System;

namespace VisuNetCC4.Shared.Helper
{
    /// <summary>
    /// UriValidator
    /// </summary>
    public static class UriValidation
    {
        /// <summary>
        /// Gets the valid URL.
        /// </summary>
        /// <param name="rawUrl">The raw URL.</param>
        /// <returns></returns>
        public static string GetValidUrl(string rawUrl)
        {
            // Null, empty or whitespace-only input returns null instead of throwing.
            if (string.IsNullOrWhiteSpace(rawUrl)) return null;
            // Trailing slashes are stripped before parsing, but AbsoluteUri puts one slash back
            // when the path is empty.
            rawUrl = rawUrl.Trim().TrimEnd('/');
            Uri outUri;
            if (!rawUrl.Contains("://") || !Uri.TryCreate(rawUrl, UriKind.Absolute, out outUri))  //check and try add missing scheme 
            {
                try
                {
                    // Input without a scheme, such as "host:8080/path", is retried with an http
                    // prefix.
                    if (Uri.TryCreate("http://" + rawUrl, UriKind.Absolute, out outUri))
                    {
                        return outUri.AbsoluteUri;
                    }
                }
                catch
                {
                    return null; // dont throw Exception
                }
            }
            else if (outUri.Scheme == Uri.UriSchemeHttp || outUri.Scheme == Uri.UriSchemeHttps) //check for valid scheme
            {
                return outUri.AbsoluteUri;
            }

            // Reached for absolute addresses with any scheme other than http or https.
            return null;
        } 
    }
}
