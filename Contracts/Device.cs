namespace Daldetro.Bsos.Contracts
{
    /// <summary>
    /// A hardware device cached by BSOS.
    /// </summary>
    public class Device
    {
        public string Id { get; set; }
        public string SerialNumber { get; set; }
        public string Attribute { get; set; }
        public string Status { get; set; }
    }
}
