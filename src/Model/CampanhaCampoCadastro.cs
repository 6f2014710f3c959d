/*
 * Has no members; ConsultaCampanhaResult lists it as CamposCadastro.
 */
namespace Galritec.Model
{
    public class CampanhaCampoCadastro
    {
    }
}
