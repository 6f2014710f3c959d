namespace Galritec.Model
{
    public class StoreTerminalListResult : GalritecApiResult
    {
    }
}
