namespace Galritec.Model
{
    public class SetOmniClusterInvoiceRequest
    {
    }
}
