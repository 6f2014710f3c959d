namespace Galritec.Model
{
    /// <summary>
    /// Reply of the loyalty web service of the tenant to a ConfirmaTrocaRequest; resultado "0" is success.
    /// </summary>
    public class ConfirmaTrocaResult
    {
        public string resultado { get; set; }

        public string mensagem { get; set; }
    }
}
