/*
 * Byte enum of job roles numbered 1 to 6, Diretor first and Backoffice last.
 */
namespace Galritec.Model
{
    public enum JobEnum : byte
    {
        Diretor = 1,

        Supervisor,

        Gerente,

        Vendedor,

        Caixa,

        Backoffice
    }
}
