namespace Galritec.Model
{
    /// <summary>
    /// Tipo de modulo para mensagem paperless 
    /// </summary>
    public enum PaperlessMessageTypeEnum : byte
    {
        /// <summary>
        /// Configuração
        /// </summary>
        Configuracao = 1,

        /// <summary>
        /// Registro de Venda
        /// </summary>
        RegistroVenda,

        /// <summary>
        /// Consulta Ultimo cupom gerado na impressora
        /// </summary>
        ConsultaUltimoCupom,

        /// <summary>
        /// Cancelamento Automatico de venda
        /// </summary>
        CancelamentoRegistroVenda,

        /// <summary>
        /// Configuracao de numeracao para geracao de notas
        /// </summary>
        ConfiguracaoNumeracao,

        /// <summary>
        /// Consulta Data/Hora Sefaz
        /// </summary>
        ConsultaDataHoraSefaz,

        /// <summary>
        /// Configuracao de Numeração NFe
        /// </summary>
        ConfiguracaoNumeracaoNFe,

        /// <summary>
        /// Registro de Venda NFe
        /// </summary>
        RegistroVendaNfe
    }
}
