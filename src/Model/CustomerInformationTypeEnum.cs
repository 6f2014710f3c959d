/*
 * Byte-backed enum of customer information kinds, numbered 1 to 11 in declaration order; 0 names
 * no member.
 */
namespace Galritec.Model
{
    public enum CustomerInformationTypeEnum : byte
    {
        NomeCompleto = 1,

        Email,

        Telefone,

        Endereco,

        DataNascimento,

        DiaNascimento,

        SemanaNascimento,

        MesNascimento,

        CPF,

        Idade,

        Sexo
    }
}
