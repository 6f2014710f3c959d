namespace Galritec.Model
{
    public class ModifySaleRequest
    {
    }
}
