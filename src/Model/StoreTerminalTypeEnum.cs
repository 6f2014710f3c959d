namespace Galritec.Model
{
    public enum StoreTerminalTypeEnum : byte
    {
        Venda = 1,

        PreVenda,

        Todos
    }
}
