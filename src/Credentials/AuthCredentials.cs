/*
 * Holds the client id and secret that the key file deserializes into.
 */
namespace Daldetro.Bsos.Api.Client.Credentials
{
    public class AuthCredentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
