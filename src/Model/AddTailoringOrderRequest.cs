namespace Galritec.Model
{
    public class AddTailoringOrderRequest
    {
    }
}
