namespace Galritec.Model
{
    /// <summary>
    /// Values run 1 to 3; the default zero matches no target.
    /// </summary>
    public enum TargetEnum : byte
    {
        /// <summary>
        /// Meta do consumidor
        /// </summary>
        Consumidor = 1,

        /// <summary>
        /// meta do vendedor
        /// </summary>
        Vendedor,

        /// <summary>
        /// Meta da loja
        /// </summary>
        Loja,
    }
}
