// Stand-in for the outside package Galtelix.Auth.Contracts, which no registry serves.
namespace Galtelix.Auth.Contracts.AccessApi
{
    public class ClientKey
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
