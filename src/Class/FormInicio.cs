/*
 * Gates application startup on database and release updates. ValidateNewVersion first lets
 * UpdateSql bring the databases up to date. It then loads an update manifest through Update and
 * uses hasNewVersion to compare the manifest's version with the running assembly's. If the user
 * accepts a newer release, doBackup has to succeed before the update URL is opened. A true result
 * tells the caller to keep starting, and false tells it to stop.
 */
using System;
using LiveUpdate;
using System.Windows.Forms;
using System.Reflection;
using Alpha.DAO.Seguimiento;
using Alpha.Generica.Dao;

namespace Alpha.Seguimiento.Presupuesto.Apps.Class
{
    public static class FormInicio
    {
        /// <summary>
        /// Realiza el backup antes de iniciar a aplicacion. Para evitar posibles perdidas de informacion.
        /// </summary>
        /// <returns></returns>
        public static bool doBackup() 
        {
            //Realiza el backup de la base de datos del seguimiento.
            if (BkupGenericaDA.doBackup() && BackupDA.doBackup())
            {
                // Reached only when both backups succeed. Because && short-circuits,
                // BackupDA.doBackup does not run if BkupGenericaDA.doBackup returns false.
                return true;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Valida si existe una nueva actualizacion y la realiza.
        /// </summary>
        /// <returns></returns>
        public static bool ValidateNewVersion()
        {
            // The whole check runs only when getClickOnceEnable returns 0. Any other value skips
            // to the final else, which returns true so startup continues.
            if (ParametrosDA.getClickOnceEnable() == 0)
            {
                UpdateSql updateSql = new UpdateSql();
                // Both current database versions are read first and handed to getFrmUpdate. A true
                // result from getFrmUpdate is treated as a failed database update and stops
                // startup.
                int sVersion = updateSql.getVersionSeguimiento();
                int gVersion = updateSql.getVersionGenerica();
                if (updateSql.getFrmUpdate(sVersion, gVersion))
                {
                    MessageBox.Show("El sistema Seguimiento no se iniciará, no se pudo actualizar la base de datos. ", "Actualizacion Base De Datos Seguimiento", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return false;
                }
                Update update = new Update();
                update.Folder = "SeguimientoPresupuesto";

                // An IsDebug value of 1 loads the manifest with loadXmlFromUrlDebug, and any other
                // value uses loadXmlFromUrl.
                if (ParametrosDA.getIsDebug() == 1)
                {
                    update.loadXmlFromUrlDebug();
                }
                else
                {
                    update.loadXmlFromUrl();
                }

                FileXmlUpdate file = update.parseXml();
                // The running assembly's version is formatted as dot-separated numbers, the form
                // hasNewVersion splits and compares.
                string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // A null parse result lets startup continue without offering any update.
                if (file != null)
                {
                    if (hasNewVersion(version, file.Newversion))
                    {
                        if (MessageBox.Show("Se encuentra disponible la nueva versión " + file.Newversion + " del seguimiento. ¿Desea actualizar ahora?", "Update Seguimiento", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            // The update URL is opened only after a successful backup. Both
                            // branches return false, so the current version does not start once
                            // the user has chosen to update.
                            if (doBackup())
                            {
                                Helper.executeIExplore(file.Url);
                                return false;
                            }
                            else
                            {
                                MessageBox.Show("No se pudor realizar el backup de la base de datos no se actualizo. \n Comuniquese con soporte. ", "Error Backup", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                                return false;
                            }  
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            // Reached when no newer version exists or the user answers No, so startup continues.
            return true;
        }

        /// <summary>
        /// Valida si existe una nueva version. 
        /// </summary>
        /// <param name="actualVersion"></param>
        /// <param name="newVersion"></param>
        /// <returns></returns>
        private static bool hasNewVersion(String actualVersion, String newVersion)
        {
            char[] separators = new char[] { '.' };
     
            string[] valuesVactual = actualVersion.Split(separators);
            string[] valuesVnew = newVersion.Split(separators);

            if (Convert.ToInt32(valuesVactual[0]) < Convert.ToInt32(valuesVnew[0]))
            {
                return true;
            }
            if (Convert.ToInt32(valuesVactual[0]) > Convert.ToInt32(valuesVnew[0]))
            {
                return false;
            }

            if (Convert.ToInt32(valuesVactual[1]) < Convert.ToInt32(valuesVnew[1]))
            {
                return true;
            }
            if (Convert.ToInt32(valuesVactual[1]) > Convert.ToInt32(valuesVnew[1]))
            {
                return false;
            }
            if (Convert.ToInt32(valuesVactual[2]) < Convert.ToInt32(valuesVnew[2]))
            {
                return true;
            }
            if (Convert.ToInt32(valuesVactual[2]) > Convert.ToInt32(valuesVnew[2]))
            {
                return false;
            }

            if (Convert.ToInt32(valuesVactual[3]) < Convert.ToInt32(valuesVnew[3]))
            {
                return true;
            }

            return false;
            
        }
    }
}
