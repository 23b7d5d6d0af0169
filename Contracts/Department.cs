/*
 * Department master data, an id and a name, uploaded in pages.
 */
namespace Daldetro.Bsos.Contracts
{
    public class Department
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
