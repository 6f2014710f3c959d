namespace Galritec.Model
{
    /// <summary>
    /// Índica o método que gerou o evento na Agenda de Relacionamento
    /// </summary>
    public enum TenantScheduleItemTypeEnum
    {
        /// <summary>
        /// Aniversariante
        /// </summary>
        Aniversariante = 1,

        /// <summary>
        /// Meses sem compra
        /// </summary>
        MesesSemCompra,

        /// <summary>
        /// Ativação da campanha
        /// </summary>
        Campanha,

        /// <summary>
        /// Pontos à Expirar
        /// </summary>
        PontosAExpirar,

        /// <summary>
        /// Eventos criados manualmente
        /// </summary>
        Manual
    }
}
