namespace Galritec.Model
{
    public enum FirstLogonLocationEnum : byte
    {
        Galritec = 1,

        POS,

        Ecommerce,

        Mobile,

        Todos
    }
}
