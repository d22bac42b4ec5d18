using System;
using System.Configuration;
using Mono.Data.Sqlite;
using Alpha.Util.Log;

namespace Alpha.Generica.Dao
{
    public static class Conexion
    {
        /// <summary>
        /// Abre la conexion a la base de datos con su nombre en App.config.
        /// </summary>
        public static SqliteConnection getConexion(string nombre)
        {
            SqliteConnection conexion = new SqliteConnection(ConfigurationManager.ConnectionStrings[nombre].ConnectionString);
            conexion.Open();
            return conexion;
        }

        /// <summary>
        /// Copia la base de datos a un archivo con fecha y hora a su lado.
        /// </summary>
        public static bool doBackup(string nombre)
        {
            try
            {
                using (SqliteConnection conexion = getConexion(nombre))
                using (SqliteCommand comando = new SqliteCommand("VACUUM INTO @archivo", conexion))
                {
                    string archivo = new SqliteConnectionStringBuilder(conexion.ConnectionString).DataSource;
                    comando.Parameters.AddWithValue("@archivo", archivo + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak");
                    comando.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MyLog.getLog().Error("doBackup, no se pudo copiar " + nombre + ". " + ex.Message);
                return false;
            }
        }
    }

    public static class ParametrosDA
    {
        public static int getClickOnceEnable()
        {
            return getParametro("ClickOnceEnable");
        }

        public static int getIsDebug()
        {
            return getParametro("IsDebug");
        }

        /// <summary>
        /// Lee el valor de un parametro de la base de datos generica.
        /// </summary>
        private static int getParametro(string nombre)
        {
            using (SqliteConnection conexion = Conexion.getConexion("Generica"))
            using (SqliteCommand comando = new SqliteCommand("SELECT Valor FROM Parametros WHERE Nombre = @nombre", conexion))
            {
                comando.Parameters.AddWithValue("@nombre", nombre);
                return Convert.ToInt32(comando.ExecuteScalar());
            }
        }
    }

    public static class BkupGenericaDA
    {
        public static bool doBackup()
        {
            return Conexion.doBackup("Generica");
        }
    }
}
