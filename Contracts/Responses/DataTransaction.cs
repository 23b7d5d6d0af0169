/*
 * A started data transaction; its Id goes with every later upload page.
 */
namespace Daldetro.Bsos.Contracts.Responses
{
    public class DataTransaction
    {
        public string Id { get; set; }
    }
}
