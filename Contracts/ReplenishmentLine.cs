/*
 * One downloaded replenishment line, holding a barcode string and its quantity.
 */
namespace Daldetro.Bsos.Contracts
{
    public class ReplenishmentLine
    {
        public string Barcode { get; set; }
        public int Quantity { get; set; }
    }
}
