namespace Galritec.Model
{
    /// <summary>
    /// Identificador do meio de pagamento
    /// </summary>
    public enum PaymentTypeEnum : byte
    {
        /// <summary>
        /// Identificador de pagamento em dinheiro
        /// </summary>
        Dinheiro = 1,

        /// <summary>
        /// Identificador de pagamento em cheque
        /// </summary>
        Cheque,

        /// <summary>
        /// Identificador de pagamento em cartão
        /// </summary>
        Cartao,

        /// <summary>
        /// Identificador de pagamento em Pontos de Fidelidade
        /// </summary>
        PontosFidelidade,

        /// <summary>
        /// Identificador de pagamento em Gift Card
        /// </summary>
        GiftCard,

        /// <summary>
        /// Identificador de pagamento em troca
        /// </summary>
        Troca,

        /// <summary>
        /// Identificador de pagamento em Outros
        /// </summary>
        Outros,

        /// <summary>
        /// Identificador de pagamento em cheque pré
        /// </summary>
        ChequePre,

        /// <summary>
        /// Identificador de pagamento em cartão débito
        /// </summary>
        CartaoDebito,

        /// <summary>
        /// Identificador de pagamento em crédito da loja
        /// </summary>
        CreditoLoja,

        /// <summary>
        /// Identificador de pagamento em vale alimentação
        /// </summary>
        ValeAlimentacao,

        /// <summary>
        /// Identificador de pagamento em vale refeição
        /// </summary>
        ValeRefeicao,

        /// <summary>
        /// Identificador de pagamento em vale combustível
        /// </summary>
        ValeCombustivel
    }
}
