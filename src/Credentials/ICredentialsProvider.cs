/*
 * Abstraction for any source that supplies client authentication credentials.
 */
namespace Daldetro.Bsos.Api.Client.Credentials
{
    public interface ICredentialsProvider
    {
        AuthCredentials GetCredentials();
    }
}
