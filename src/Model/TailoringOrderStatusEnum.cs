/*
 * Byte enum of tailoring order statuses numbered 1 to 10 in declaration order, from Criada to
 * Concluida.
 */
namespace Galritec.Model
{
    public enum TailoringOrderStatusEnum : byte
    {
        Criada  = 1,

        AguardandoColetaPrestador,

        ColetadaPeloPrestador,

        RecebidaPeloPrestador,

        EmExecucao,

        AguardandoRetornoLoja,

        EnviadaPeloPrestador,

        RecebidaPelaLoja,

        AguardandoCliente,

        Concluida
    }
}
