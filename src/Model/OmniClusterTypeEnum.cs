/*
 * Byte enum with PrimeiraLoja as 1 and TodasLojas as 2.
 */
namespace Galritec.Model
{
    public enum OmniClusterTypeEnum : byte
    {
        PrimeiraLoja = 1,

        TodasLojas
    }
}
