namespace Galritec.Model
{
    /// <summary>
    /// Define o aplicativo de origem
    /// </summary>
    public enum SourceApplicationEnum : byte
    {
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop = 1,

        /// <summary>
        /// Android Vendedor
        /// </summary>
        AndroidSalesman,

        /// <summary>
        /// Android Pre Venda
        /// </summary>
        AndroidPreSale,

        /// <summary>
        /// Android Cliente
        /// </summary>
        AndroidCustomer,

        /// <summary>
        /// IOS Vendedor
        /// </summary>
        IOSSalesman,

        /// <summary>
        /// IOS Cliente
        /// </summary>
        IOSCustomer,

        /// <summary>
        /// Poynt
        /// </summary>
        Poynt = 9,

        /// <summary>
        /// LINXPOS
        /// </summary>
        BeltaroPOS,

        /// <summary>
        /// BELTARO MOBILE
        /// </summary>
        BeltaroMobile,

        /// <summary>
        /// Microvix
        /// </summary>
        Microvix,

        /// <summary>
        /// Degust Restaurant
        /// </summary>
        Degust,

        /// <summary>
        /// Sistema de Farmácia SoftPharna
        /// </summary>
        SoftPharna
    }
}
