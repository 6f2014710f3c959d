/*
 * Request naming a product by name and path, with a revision number and store and terminal codes.
 */
namespace Galritec.Model
{
    public class SetProductRequest
    {
        public string ProductName { get; set; }
        public string Path { get; set; }
        public int Revision { get; set; }
        public string StoreCode { get; set; }
        public string TerminalCode { get; set; }
    }

}
