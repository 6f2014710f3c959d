namespace Galritec.Model
{
    public class SetTailoringOrderStatusRequest
    {
    }
}
