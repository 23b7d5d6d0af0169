/*
 * Normalizes trailing slashes on URI strings: removal strips every trailing slash, so a// becomes
 * a, while the other appends one only when none is present.
 */
namespace Daldetro.Bsos.Api.Client.Extensions
{
    public static class UriExtensions
    {
        private const char SlashChar = '/';

        public static string RemoveTrailingSlash(this string uri)
        {
            return uri.TrimEnd(SlashChar);
        }
        public static string EnsureTrailingSlash(this string uri)
        {
            return !uri.EndsWith($"{SlashChar}") ? uri + SlashChar : uri;
        }
    }
}
