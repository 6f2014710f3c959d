namespace Galritec.Model
{
    public class CreateCustomerRequest
    {
    }
}
