using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using Mono.Data.Sqlite;
using Alpha.Generica.Dao;
using Alpha.Util.Log;

namespace LiveUpdate
{
    public class UpdateSql
    {
        public int getVersionSeguimiento()
        {
            return getVersion("Seguimiento");
        }

        public int getVersionGenerica()
        {
            return getVersion("Generica");
        }

        /// <summary>
        /// Corre los scripts pendientes de cada base de datos; devuelve true si alguno fallo.
        /// </summary>
        public bool getFrmUpdate(int sVersion, int gVersion)
        {
            try
            {
                // Order matters: a failure in Seguimiento throws before any Generica script runs.
                runScripts("Seguimiento", sVersion);
                runScripts("Generica", gVersion);
                return false;
            }
            catch (Exception ex)
            {
                MyLog.getLog().Error("getFrmUpdate, no se pudo actualizar la base de datos. " + ex.Message);
                return true;
            }
        }

        private int getVersion(string nombre)
        {
            using (SqliteConnection conexion = Conexion.getConexion(nombre))
            using (SqliteCommand comando = new SqliteCommand("PRAGMA user_version", conexion))
            {
                // SQLite returns 0 here for a database whose user_version was never set.
                return Convert.ToInt32(comando.ExecuteScalar());
            }
        }

        /// <summary>
        /// Corre en orden los scripts Update/nombre/N.sql con N mayor que la version.
        /// </summary>
        private void runScripts(string nombre, int version)
        {
            // Resolved from the application base directory, not the current directory.
            string carpeta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update", nombre);
            // int.Parse throws on a name like a.sql, and a missing folder throws from GetFiles, so
            // either aborts the whole update.
            var scripts = Directory.GetFiles(carpeta, "*.sql").Select(archivo => new { archivo, numero = int.Parse(Path.GetFileNameWithoutExtension(archivo)) });
            using (SqliteConnection conexion = Conexion.getConexion(nombre))
            {
                // Numeric order, not text order: with version 3 and files 2, 4 and 10, it runs 4
                // and then 10, skipping 2.
                foreach (var script in scripts.Where(s => s.numero > version).OrderBy(s => s.numero))
                {
                    // The whole file goes into one command on a shared connection.
                    using (SqliteCommand comando = new SqliteCommand(File.ReadAllText(script.archivo), conexion))
                    {
                        comando.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    public class FileXmlUpdate
    {
        public string Newversion { get; set; }
        public string Url { get; set; }
    }

    public class Update
    {
        /// <summary>
        /// Set by loadXml and read by parseXml, so a parse sees only the most recent download.
        /// </summary>
        private string xml;

        public string Folder { get; set; }

        public void loadXmlFromUrl()
        {
            loadXml("UrlUpdate");
        }

        public void loadXmlFromUrlDebug()
        {
            loadXml("UrlUpdateDebug");
        }

        /// <summary>
        /// Descarga el update.xml de la carpeta desde la url de App.config.
        /// </summary>
        private void loadXml(string clave)
        {
            try
            {
                using (WebClient cliente = new WebClient())
                {
                    xml = cliente.DownloadString(ConfigurationManager.AppSettings[clave] + Folder + "/update.xml");
                }
            }
            catch (Exception ex)
            {
                // Cleared so parseXml cannot parse a manifest from an earlier successful download.
                xml = null;
                MyLog.getLog().Error("loadXml, no se pudo descargar la actualizacion. " + ex.Message);
            }
        }

        /// <summary>
        /// Lee la version y la url del xml descargado; null si falta o no se puede leer.
        /// </summary>
        public FileXmlUpdate parseXml()
        {
            try
            {
                XmlDocument documento = new XmlDocument();
                documento.LoadXml(xml);
                // Paths start at the document root, so the root element must be update.
                XmlNode version = documento.SelectSingleNode("update/newversion");
                XmlNode url = documento.SelectSingleNode("update/url");
                if (version == null || url == null)
                {
                    return null;
                }
                return new FileXmlUpdate { Newversion = version.InnerText, Url = url.InnerText };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public static class Helper
    {
        public static void executeIExplore(string url)
        {
            Process.Start("iexplore.exe", url);
        }
    }
}
