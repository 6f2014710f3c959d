/*
 * Byte-backed campaign configuration enums for activation recurrence, benefit and conflict
 * behaviour, blacklist targets, campaign and communication kinds, comparison operators, credit
 * model, rounding and customer activation. Every member starts at one, so a zero cast or default
 * value matches no name.
 */
namespace Galritec.Model
{
    /// <summary>
    /// Recorrencia de ativação
    /// </summary>
    public enum ActivationRecurrenceEnum : byte
    {
        Nenhuma = 1,
        Diaria = 2,
        Semanal = 3,
        Mensal = 4,
        Anual = 5,
        /// <summary>
        /// The values are not in period order: Semestral is six and Trimestral seven, both after
        /// Anual, so comparing numbers does not compare period lengths.
        /// </summary>
        Semestral = 6,
        Trimestral = 7
    }

    public enum BenefitBehaviorEnum : byte
    {
        ConcederTodos = 1,
        MaiorBeneficio = 2,
        MenorBeneficio = 3,
        OrdemRegistro = 4
    }

    public enum BlackListTypeEnum : byte
    {
        Customer = 1,
        Product = 2
    }

    public enum CampaignTypeEnum : byte
    {
        Produto = 1,
        Pagamento = 2,
        Cliente = 3,
        PromoCode = 4,
        Composta = 5,
        Ativacao = 6,
        PrimeiraCompra = 7,
        PrimeiroAcesso = 8
    }

    public enum CommunicationTypeEnum : byte
    {
        SMS = 1,
        Email = 2,
        WhatsApp = 3
    }

    /// <summary>
    /// Comparador para valores disponíveis em regras
    /// </summary>
    public enum ComparisonRuleOperatorEnum : byte
    {
        /// <summary>
        /// The operators run from MenorOuIgual up to MaiorOuIgual, and Diferente comes last at six.
        /// </summary>
        MenorOuIgual = 1,
        Menor = 2,
        Igual = 3,
        Maior = 4,
        MaiorOuIgual = 5,
        Diferente = 6
    }

    public enum CreditModelEnum : byte
    {
        Venda = 1,
        Valor = 2
    }

    public enum CampaignRoundTypeEnum : byte
    {
        ManterValor = 1,
        PraMaior = 2,
        PraMenor = 3,
        Matematico = 4
    }

    /// <summary>
    /// Regras de comportamento de conflito
    /// </summary>
    public enum ConflictBehaviorEnum : byte
    {
        AtivarTodas = 1,
        AtivarMaior = 2,
        AtivarMenor = 3,
        PerguntarOperador = 4
    }

    public enum CustomerActivationTypeEnum : byte
    {
        Item = 1,
        Venda = 2
    }
}
