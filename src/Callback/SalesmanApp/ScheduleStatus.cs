/*
 * Three byte-backed schedule enums: a status, a request filter, and an info state whose members
 * carry Portuguese DescriptionAttribute labels.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ScheduleStatus : byte
    {
        Available = 1,
        Pending = 2,
        Finished = 3
    }

    public enum ScheduleStatusRequest : byte
    {
        Todos = 1,
        VencimentoHoje = 2,
        VencimentoProximosDias = 3,
        MaiorTicketMedio = 4
    }

    /// <summary>
    /// Each label is read from the DescriptionAttribute on the member's field through reflection.
    /// </summary>
    public enum ScheduleStatusInfo : byte
    {
        [System.ComponentModel.Description("Não iniciado")]
        NaoIniciado = 1,

        [System.ComponentModel.Description("Em Andamento")]
        EmAndamento = 2,

        [System.ComponentModel.Description("Concluído")]
        Concluido = 3
    }
}
