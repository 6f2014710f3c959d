namespace Galritec.Model
{
    /// <summary>
    /// Confirmation of a change balance to the loyalty web service of the tenant.
    /// </summary>
    public class ConfirmaTrocaRequest
    {
        public ConfirmaTrocaRequest()
        {
            dados = new ConfirmaTrocaDados();
        }

        public ConfirmaTrocaDados dados { get; set; }
    }

    public class ConfirmaTrocaDados
    {
        public string cpf_cliente { get; set; }

        public string Url { get; set; }

        public string identificador { get; set; }

        public decimal valor_compra { get; set; }
    }
}
