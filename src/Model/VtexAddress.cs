namespace Galritec.Model
{
    public class VtexAddress
    {
    }
}
