/*
 * Data access for the Seguimiento database: a backup call that delegates to Conexion.doBackup, and
 * a query that returns one context's budget rows as a DataTable ordered by Codigo.
 */
using System.Data;
using Mono.Data.Sqlite;
using Alpha.Generica.Dao;

namespace Alpha.DAO.Seguimiento
{
    public static class BackupDA
    {
        public static bool doBackup()
        {
            return Conexion.doBackup("Seguimiento");
        }
    }

    public static class PresupuestoDA
    {
        /// <summary>
        /// Lee los presupuestos de un contexto.
        /// </summary>
        public static DataTable getPresupuestos(string contexto)
        {
            using (SqliteConnection conexion = Conexion.getConexion("Seguimiento"))
            using (SqliteDataAdapter adaptador = new SqliteDataAdapter("SELECT Codigo, Nombre, Valor FROM Presupuesto WHERE Contexto = @contexto ORDER BY Codigo", conexion))
            {
                adaptador.SelectCommand.Parameters.AddWithValue("@contexto", contexto);
                DataTable tabla = new DataTable();
                // Fill finishes before the using blocks close the connection, so the returned
                // table stays usable, and a context with no rows gives an empty table.
                adaptador.Fill(tabla);
                return tabla;
            }
        }
    }
}
