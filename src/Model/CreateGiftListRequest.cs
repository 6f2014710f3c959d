namespace Galritec.Model
{
    public class CreateGiftListRequest
    {
    }
}
