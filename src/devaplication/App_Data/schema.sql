CREATE TABLE "Perfil" ("Id" serial PRIMARY KEY, "Descricao" text);
CREATE TABLE "Usuario" ("Id" serial PRIMARY KEY, "Descricao" text, "Observacao" text,
  "IdPerfil" int NOT NULL REFERENCES "Perfil", "Email" text, "Senha" text, "Ativo" boolean NOT NULL);
INSERT INTO "Perfil" VALUES (1, 'Administrador'), (2, 'Usuario');
