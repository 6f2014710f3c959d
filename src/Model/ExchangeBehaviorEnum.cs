/*
 * Byte enum of exchange behaviors, numbered 1 to 4 in declaration order.
 */
namespace Galritec.Model
{
    public enum ExchangeBehaviorEnum : byte
    {
        NaoAtivaCampanha = 1,

        AtivaComPrecoEfetivo,

        AtivaComPrecoOriginal,

        AtivaComPrecoAtual
    }
}
