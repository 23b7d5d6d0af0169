/*
 * Holds the JSON media type string for shared use.
 */
namespace Daldetro.Bsos.Api.Client
{
    public static class MediaTypes
    {
        public static string Json = "application/json";
    }
}
