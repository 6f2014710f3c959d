namespace Galritec.Model
{
    /// <summary>
    /// Byte enum of rule integration kinds; Nenhum is 0, so
    /// default(CustomerRuleIntegrationTypeEnum) equals Nenhum.
    /// </summary>
    public enum CustomerRuleIntegrationTypeEnum : byte
    {
        Nenhum = 0,

        Oab = 1
    }
}
