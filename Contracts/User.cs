/*
 * User master data, an id and a name, uploaded in pages.
 */
namespace Daldetro.Bsos.Contracts
{
    public class User
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
