// Stand-in for the outside package Galtelix.Auth.Contracts, which no registry serves.
using System;

namespace Galtelix.Auth.Contracts.AccessApi
{
    public class ClientKeyResponse
    {
        public ClientKey Client { get; set; }
        public DateTime? ExpiredAt { get; set; }
    }
}
