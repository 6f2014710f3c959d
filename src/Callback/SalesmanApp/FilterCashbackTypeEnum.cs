namespace Galritec.Callback.SalesmanApp
{
    public enum FilterCashbackTypeEnum : byte
    {
        Todos = 1,
        CreditadoReais = 2,
        CreditadoPorcentual = 3,
        Resgatado = 4,
        Expirado = 5
    }
}
