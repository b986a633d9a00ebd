/*
 * User entity whose Perfil navigation is loaded on first read through an ILazyLoader that Entity
 * Framework Core supplies when it materializes the entity.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.ComponentModel.DataAnnotations.Schema;

namespace devaplication.Models
{
    public class Usuario
    {
        private Perfil perfil;

        public Usuario()
        {
        }

        /// <summary>
        /// EF Core picks this constructor and passes the loader; the public constructor leaves
        /// LazyLoader null.
        /// </summary>
        private Usuario(ILazyLoader lazyLoader)
        {
            LazyLoader = lazyLoader;
        }

        private ILazyLoader LazyLoader { get; set; }

        public int Id { get; set; }
        public string Descricao { get; set; }
        public string Observacao { get; set; }
        public int IdPerfil { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public bool Ativo { get; set; }

        /// <summary>
        /// Binds this navigation to the IdPerfil column as its foreign key.
        /// </summary>
        [ForeignKey("IdPerfil")]
        public Perfil Perfil
        {
            // Load fills the perfil field from the database if not already loaded; with a null
            // loader, reading this throws.
            get => LazyLoader.Load(this, ref perfil);
            set => perfil = value;
        }
    }
}
