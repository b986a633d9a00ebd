/*
 * Handles user accounts over MVC actions: login, password recovery by email, and list, view,
 * create, edit and delete of users through one Entity Framework context. Login finds the user by
 * email, decrypts the stored password with Criptografia and compares it to the typed one. On a
 * match it writes the Session keys "logado" and "perfil" that every admin action reads later. So
 * Login has to succeed before Index, Details, Edit or Delete get past their redirect. Passwords
 * are encrypted before saving, and decrypted only for the edit form and the recovery email.
 */
using devaplication.Models;
using devaplication.Service;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace devaplication.Controllers
{
    public class UsuariosController : Controller
    {
        /// <summary>
        /// One context per controller instance, shared by every action and released in Dispose.
        /// </summary>
        private TreinamentoEntities db = new TreinamentoEntities();
        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(FormCollection form)
        {
            try
            {
               
                string Usuario = form["usuario"];
                string Senha = form["senha"];

                // Matches on Email only. FirstOrDefault yields null when nothing matches, and the
                // first row when several share an email.
                var dados = db.Usuario.Where(a => a.Email == Usuario).FirstOrDefault();

                if (dados != null)
                {


                    // The stored value is decrypted and compared to the typed text with
                    // case-sensitive string equality, so "Abc" and "abc" differ.
                    if (Criptografia.Decrypt(dados.Senha) == Senha)
                    {
                        Session["logado"] = true;
                        // Holds the profile's Descricao text, not its id. Every gate below
                        // compares this text to "Administrador".
                        Session["perfil"] = dados.Perfil.Descricao;
                        return RedirectToAction("PaginaInicial", "Home");
                    }
                    else
                    {
                        // Thrown so the catch block puts the message in ViewBag and shows the
                        // login view again.
                        throw new Exception("Senha incorreta!!");
                    }
                   

                }
                else
                {
                    ViewBag.Mensagem = "Usuario não localizado";
                }


                // Reached only when no user has that email.
                return View();
            }
            catch (Exception ex)
            {
                ViewBag.Mensagem = ex.Message;
                return View();
            }


        }
        // GET: Usuarios
        public ActionResult Index()
        {
            var Perfil = Session["perfil"];

            if (Perfil != null)
                ViewBag.Perfil = Perfil.ToString();
            // Perfil is an object, so string.Equals(object) returns false for null or a
            // non-string. No session sends the user to Login, and so does "administrador", because
            // the comparison is case-sensitive.
            if (!"Administrador".Equals(Perfil)) return RedirectToAction("Login");

            // Include loads each user's Perfil in the same query for the list view.
            var usuario = db.Usuario.Include(u => u.Perfil);
            return View(usuario.ToList());
        }

        // GET: Usuarios/Details/5
        public ActionResult Details(int? id)
        {
            var Perfil = Session["perfil"];

            if (Perfil != null)
                ViewBag.Perfil = Perfil.ToString();
            if (!"Administrador".Equals(Perfil)) return RedirectToAction("Login");
            // A missing id gives 400 and an unknown id gives 404, before the view is built.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            Usuario usuario = db.Usuario.Find(id);
            if (usuario == null)
            {
                return HttpNotFound();
            }
            return View(usuario);
        }

        [HttpPost]
        public ActionResult Esqueci(FormCollection form)
        {
            try
            {

                string Usuario = form["usuario"];

                // Same email lookup as Login.
                var dados = db.Usuario.Where(a => a.Email == Usuario).FirstOrDefault();

                if (dados != null)
                {
                    string email = dados.Email;
                    string senha = dados.Senha;

                    string assunto = "Recuperar Senha";
                    // The stored value is decrypted before it goes into the message body.
                    string mensagem = "Sua senha de acesso é:" + Criptografia.Decrypt(senha);

                    // Any exception from sending reaches the catch block, which shows its message
                    // in place of the confirmation.
                    Email.EnviarEmail(email, assunto, mensagem);

                    ViewBag.Mensagem = "Sua senha foi enviada para o e-mail " + email;
                }
                else
                {
                    ViewBag.Mensagem = "usuario não localizado";
                }

               
                return View();
            }
            catch (Exception ex)

            {
                ViewBag.Mensagem = ex.Message;
                return View();
            }


        }


        public ActionResult Esqueci()
        {
           
                return View();
        }
        // GET: Usuarios/Create
        public ActionResult Create()
        {
            try
            {
               
                // With no login, Session["logado"] is null and ToString throws. That sends control
                // to the catch block, so the view renders with no profile list.
                bool Logado = bool.Parse(Session["logado"].ToString());
                var Perfil = Session["perfil"];

                if (Perfil != null)
                    ViewBag.Perfil = Perfil.ToString();

                ViewBag.IdPerfil = new SelectList(db.Perfil, "Id", "Descricao");
                return View();
            }
            catch (Exception)
            {
                // Set only on this path, where ViewBag.IdPerfil is left unset.
                ViewBag.Acesso = "Usuario";
                return View();
            }
        }

        // POST: Usuarios/Create
        // Para proteger-se de mais ataques, ative as propriedades específicas a que você quer se conectar. Para 
        // obter mais detalhes, consulte https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "Id,Descricao,Observacao,IdPerfil,Email,Senha")] Usuario usuario)
        {
            try
            {
               

                var Perfil = Session["perfil"];

                if (Perfil != null)
                    ViewBag.Perfil = Perfil.ToString();
                if (!"Administrador".Equals(Perfil))
                {
                    // Any poster without the admin profile, anonymous ones included, gets IdPerfil
                    // 2 whatever the form sent.
                    usuario.IdPerfil = 2;
                }


                    // Ativo is not in the Bind list, so it is set here and new users always start
                    // active.
                    usuario.Ativo = true;
                usuario.Senha = Criptografia.Encrypt(usuario.Senha);



                if (ModelState.IsValid)
                {
                    db.Usuario.Add(usuario);
                    db.SaveChanges();

                    // Any session profile goes to Index, which sends non-admins on to Login. No
                    // profile goes straight to Login.
                    if (Perfil != null)
                        return RedirectToAction("Index");
                    else
                        return RedirectToAction("Login", "Usuarios");
                }

                // Rebuilt with the posted IdPerfil preselected, since ViewBag does not survive the
                // failed post.
                ViewBag.IdPerfil = new SelectList(db.Perfil, "Id", "Descricao", usuario.IdPerfil);
                return View(usuario);
            }
            catch (Exception ex)
            {
                ViewBag.Mensagem = ex.Message;
                return View(usuario);
            }
        }

        // GET: Usuarios/Edit/5
        public ActionResult Edit(int? id)
        {
          

            var Perfil = Session["perfil"];

            if (Perfil != null)
                ViewBag.Perfil = Perfil.ToString();
            if (!"Administrador".Equals(Perfil)) return RedirectToAction("Login");
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            Usuario usuario = db.Usuario.Find(id);

            if (usuario == null)
            {
                return HttpNotFound();
            }
            ViewBag.IdPerfil = new SelectList(db.Perfil, "Id", "Descricao", usuario.IdPerfil);

            // Decrypted only for the form. The POST Edit encrypts it again before saving, so the
            // database keeps the encrypted form.
            usuario.Senha = Criptografia.Decrypt(usuario.Senha);
            return View(usuario);
        }

        // POST: Usuarios/Edit/5
        // Para proteger-se de mais ataques, ative as propriedades específicas a que você quer se conectar. Para 
        // obter mais detalhes, consulte https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "Id,Descricao,Observacao,IdPerfil,Email,Senha,Ativo")] Usuario usuario)
        {
            // Runs before the profile check, so it happens even when the request ends in a
            // redirect.
            usuario.Senha = Criptografia.Encrypt(usuario.Senha);

            var Perfil = Session["perfil"];

            if (Perfil != null)
                ViewBag.Perfil = Perfil.ToString();
            if (!"Administrador".Equals(Perfil)) return RedirectToAction("Login");

            if (ModelState.IsValid)
            {
                // Attaches the posted object as Modified, so all its mapped properties are
                // written. Any property not in the Bind list is saved with its default value.
                db.Entry(usuario).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // Same select-list rebuild as in Create, for redisplaying the failed form.
            ViewBag.IdPerfil = new SelectList(db.Perfil, "Id", "Descricao", usuario.IdPerfil);
            return View(usuario);
        }

        // GET: Usuarios/Delete/5
        public ActionResult Delete(int? id)
        {
            var Perfil = Session["perfil"];

            if (Perfil != null)
                ViewBag.Perfil = Perfil.ToString();
            if (!"Administrador".Equals(Perfil)) return RedirectToAction("Login");

            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            Usuario usuario = db.Usuario.Find(id);
            if (usuario == null)
            {
                return HttpNotFound();
            }
            return View(usuario);
        }

        // POST: Usuarios/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            // Checks Session directly, because this action writes no ViewBag data.
            if (!"Administrador".Equals(Session["perfil"])) return RedirectToAction("Login");
            Usuario usuario = db.Usuario.Find(id);
            db.Usuario.Remove(usuario);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context is disposed only when called with disposing true.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
