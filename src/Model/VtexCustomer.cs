namespace Galritec.Model
{
    public class VtexCustomer
    {
    }
}
