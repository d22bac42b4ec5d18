CREATE TABLE Parametros (Nombre TEXT PRIMARY KEY, Valor INTEGER NOT NULL);
INSERT INTO Parametros (Nombre, Valor) VALUES ('ClickOnceEnable', 0), ('IsDebug', 0);
PRAGMA user_version = 1;
