/*
 * Code, description and decimal value, shared by several result types in this model.
 */
namespace Galritec.Model
{
    public class ServiceItem
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public decimal Value { get; set; }
    }
}
