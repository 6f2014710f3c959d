namespace Galritec.Model
{
    public class RequestPhoneCreditRequest
    {
    }
}
