// Stand-in of the auth, access and BSOS servers: their state, held in memory.
using System.Collections.Concurrent;
using System.Collections.Generic;
using Daldetro.Bsos.Contracts;

namespace StandInServer
{
    public class StandInState
    {
        /// <summary>Known clients (the back-office client and the trusted clients) by id, with their secrets.</summary>
        public ConcurrentDictionary<string, string> Clients { get; } = new ConcurrentDictionary<string, string>();

        public ConcurrentDictionary<string, Device> Devices { get; } = new ConcurrentDictionary<string, Device>();

        public ConcurrentDictionary<string, MasterData> DataTransactions { get; } = new ConcurrentDictionary<string, MasterData>();

        /// <summary>The master data of the last committed data transaction.</summary>
        public MasterData MasterData { get; set; } = new MasterData();

        public List<StoredReplenishment> Replenishments { get; set; } = new List<StoredReplenishment>();
    }

    public class MasterData
    {
        public List<Barcode> Barcodes { get; } = new List<Barcode>();
        public List<Department> Departments { get; } = new List<Department>();
        public List<Product> Products { get; } = new List<Product>();
        public List<User> Users { get; } = new List<User>();
        /// <summary>The number of rows of each page received, in order.</summary>
        public List<int> PageSizes { get; } = new List<int>();
        public bool Committed { get; set; }
    }

    /// <summary>A committed replenishment transaction as read from the replenishment file.</summary>
    public class StoredReplenishment
    {
        public string Id { get; set; }
        public Device Device { get; set; }
        public List<ReplenishmentLine> Lines { get; set; } = new List<ReplenishmentLine>();
        public string BlockedByHandlerId { get; set; }
        public bool Acknowledged { get; set; }
    }
}
