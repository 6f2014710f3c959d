/*
 * Byte enum of response reasons with the same numbering as LabelResponseTypeEnum: Positivo 1,
 * Negativo 2, Neutro 3.
 */
namespace Galritec.Model
{
    public enum ResponseReasonType : byte
    {
        Positivo = 1,

        Negativo,

        Neutro
    }
}
