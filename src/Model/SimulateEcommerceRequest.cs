namespace Galritec.Model
{
    public class SimulateEcommerceRequest
    {
    }
}
