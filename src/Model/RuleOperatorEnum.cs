/*
 * Byte enum of rule operators: E is 1 and OU is 2.
 */
namespace Galritec.Model
{
    public enum RuleOperatorEnum : byte
    {
        E = 1,

        OU
    }
}
