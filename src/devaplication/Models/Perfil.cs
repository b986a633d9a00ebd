/*
 * Profile entity: Id is its key by convention, referenced from Usuario.IdPerfil.
 */
namespace devaplication.Models
{
    public class Perfil
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
    }
}
