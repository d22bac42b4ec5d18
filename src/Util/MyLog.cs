using log4net;
using log4net.Config;

namespace Alpha.Util.Log
{
    public static class MyLog
    {
        private static ILog log;

        /// <summary>
        /// Devuelve el log de la aplicacion, configurado una vez desde App.config.
        /// </summary>
        public static ILog getLog()
        {
            if (log == null)
            {
                XmlConfigurator.Configure();
                log = LogManager.GetLogger("Presupuesto");
            }
            return log;
        }
    }
}
