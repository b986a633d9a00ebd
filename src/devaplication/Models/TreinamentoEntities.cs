/*
 * Entity Framework Core context exposing users and profiles, connecting to PostgreSQL through
 * Npgsql with a connection string read from application configuration.
 */
using Microsoft.EntityFrameworkCore;
using System.Configuration;

namespace devaplication.Models
{
    public class TreinamentoEntities : DbContext
    {
        public DbSet<Usuario> Usuario { get; set; }
        public DbSet<Perfil> Perfil { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // If the "TreinamentoEntities" entry is absent, the indexer yields null and this line
            // throws.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["TreinamentoEntities"].ConnectionString);
        }
    }
}
