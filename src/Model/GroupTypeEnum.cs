/*
 * Byte enum of group kinds: Produto is 1, Cpf 2, CodigoLoja 3.
 */
namespace Galritec.Model
{
    public enum GroupTypeEnum : byte
    {
        Produto = 1,

        Cpf,

        CodigoLoja
    }
}
