/*
 * Byte enum with Masculino as 1 and Feminino as 2; 0 names no member.
 */
namespace Galritec.Model
{
    public enum GenderEnum : byte
    {
        Masculino = 1,

        Feminino,
    }
}
