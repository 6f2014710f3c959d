namespace Galritec.Model
{
    /// <summary>
    /// Define o tipo da transação de pontos em uma nota fiscal
    /// </summary>
    public enum TransactionTypeEnum : byte
    {
        /// <summary>
        /// Pontos gerados por venda
        /// </summary>
        Venda = 1,

        /// <summary>
        /// Pontos gerados por devolução
        /// </summary>
        Devolucao,

        /// <summary>
        /// Pontos ganhos em uma campanha
        /// </summary>
        Campanha,

        /// <summary>
        /// Pontos transferidos de um cartão para outro
        /// </summary>
        Transferencia,

        /// <summary>
        /// Troca de ponto manual
        /// </summary>
        Manual,

        /// <summary>
        /// Pontos de Saldo Inicial
        /// </summary>
        SaldoInicial,

        /// <summary>
        /// Pontos resgatados Offline
        /// </summary>
        ResgateOffline,

        /// <summary>
        /// Pontos de ajuste
        /// </summary>
        Ajuste,

        /// <summary>
        /// Pontos resgatados no Ecommerce
        /// </summary>
        ResgateEcommerce,

        /// <summary>
        /// Transação de vale crédito
        /// </summary>
        ValeCredito,
        
        /// <summary>
        /// Pontos
        /// </summary>
        PontosAdicionais,

        /// <summary>
        /// Transação de pontos alterados pela data de vencimento manualmente
        /// </summary>
        AlteracaoVencimento
    }
}
