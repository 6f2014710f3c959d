/*
 * Int-backed codes for core client operations from zero to six, with Unknown at seven.
 */
namespace Galritec.Client.Framework
{
    public enum CoreMethods : int
    {
        ConsultaCliente = 0,
        ConsultaCampanha = 1,
        ProcessaOperacao = 2,

        ConfirmaOperacao = 3,

        Token = 4,

        SemAcessoAInternet = 5,

        Ping = 6,

        Unknown = 7
    }
}
