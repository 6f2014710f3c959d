/*
 * Byte enum of label responses: Positivo is 1, Negativo 2, Neutro 3.
 */
namespace Galritec.Model
{
    public enum LabelResponseTypeEnum : byte
    {
        Positivo = 1,

        Negativo,

        Neutro
    }
}
