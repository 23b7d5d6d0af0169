/*
 * Holds a client ID and secret pair, which CredentialHelper fills by deserializing a JSON file.
 */
namespace Daldetro.Bsos.Api.Client.Helpers
{
    internal class AuthCredentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
