namespace Galritec.Model
{
    public class EnumEcommerceItem
    {
    }
}
