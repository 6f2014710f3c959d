using System.Collections.Generic;
using Galritec.Model;

namespace Galritec.WebApi
{
    public partial class FidelidadeController
    {
        private ConsultaCampanhaResult QueryCampaign(ConsultaCampanha operation)
        {
            return new ConsultaCampanhaResult { Result = true, CampanhasAtivadas = new List<CampanhaAtivada>(), CampanhasConflito = new List<CampanhaAtivada>(), CamposCadastro = new List<CampanhaCampoCadastro>(), CampanhasBrindeAdicionar = new List<CampanhaAtivada>() };
        }
    }
}
