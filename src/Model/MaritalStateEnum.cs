/*
 * Byte enum of marital states numbered 1 to 4 in declaration order.
 */
namespace Galritec.Model
{
    public enum MaritalStateEnum : byte
    {
        Solteiro = 1,

        Casado,

        Divorciado,

        Viúvo
    }
}
