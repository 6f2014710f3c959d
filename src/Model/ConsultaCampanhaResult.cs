/*
 * Reply to a ConsultaCampanha: campaigns activated, gift campaigns to add and conflicting
 * campaigns, all as CampanhaAtivada lists, plus registration fields and an Nsu.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ConsultaCampanhaResult : GalritecApiResult
    {
        public List<CampanhaAtivada> CampanhasAtivadas { get; set; }

        public List<CampanhaAtivada> CampanhasBrindeAdicionar { get; set; }

        public List<CampanhaAtivada> CampanhasConflito { get; set; }

        public List<CampanhaCampoCadastro> CamposCadastro { get; set; }

        public string Nsu { get; set; }
    }
}
