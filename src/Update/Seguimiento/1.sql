CREATE TABLE Presupuesto (Codigo INTEGER PRIMARY KEY, Contexto TEXT NOT NULL, Nombre TEXT NOT NULL, Valor REAL NOT NULL);
PRAGMA user_version = 1;
