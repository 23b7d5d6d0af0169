/*
 * Pairs a barcode's code with a product id, uploaded as master data.
 */
namespace Daldetro.Bsos.Contracts
{
    public class Barcode
    {
        public string Code { get; set; }
        public string ProductId { get; set; }
    }
}
