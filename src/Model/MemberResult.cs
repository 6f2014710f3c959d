namespace Galritec.Model
{
    public class MemberResult : GalritecApiResult
    {
    }
}
