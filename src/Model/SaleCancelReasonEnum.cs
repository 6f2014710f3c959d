namespace Galritec.Model
{
    /// <summary>
    /// Numbering starts at 0, so a default value reads as ErroProduto and CancelamentoAutomatico is
    /// 8.
    /// </summary>
    public enum SaleCancelReasonEnum : byte
    {
        ErroProduto = 0,

        DesistenciaLoja,

        DesistenciaCliente,

        Simulacao,

        ProblemaPagamento,

        Duplicidade,

        ErroSistema,

        ProblemaImpressao,

        /// <summary>
        /// Venda cancelada automaticamente apos cancelamento da transação.
        /// </summary>
        CancelamentoAutomatico,
    }
}
