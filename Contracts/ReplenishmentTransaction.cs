namespace Daldetro.Bsos.Contracts
{
    /// <summary>
    /// A committed replenishment transaction and the device it belongs to.
    /// </summary>
    public class ReplenishmentTransaction
    {
        public string Id { get; set; }
        public string BlockedByHandlerId { get; set; }
        public Device Device { get; set; }
    }
}
