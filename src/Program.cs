/*
 * Starts the budget listing as a single instance. A named mutex blocks a second copy, and a
 * licence check through the COM object registered as alphadll2.cls_main must pass.
 * FormInicio.ValidateNewVersion must also allow startup before frmSeguimientoListPresupuesto opens
 * with the one command-line argument it needs.
 */
using System;
using System.Windows.Forms;
using Alpha.Seguimiento.Presupuesto.Apps.Class;

namespace Alpha.Seguimiento.Presupuesto.Apps
{
    static class Program
    {
        /// <summary>
        /// Determina si te puede correr o no la aplicacion si ya se esta corriend.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool creaNuevo;
            // The mutex is requested already owned. creaNuevo is true only when no other process
            // holds a mutex of this name, so a second launch shows the closing message instead of
            // running.
            System.Threading.Mutex Apli = new System.Threading.Mutex(true, "SeguiSintia", out creaNuevo);
            if (creaNuevo == true)
            {
                try
                {
             
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    //Una vez iniciada la aplicacion hace la comprobacion de si el código de acceso esta correcto o no.
                    Type objClassType;
                    object objCommand_Exec;
                    bool result;
                    // The licence component is found by ProgID, and its csys_validate method is
                    // called late-bound with the argument "2". Its boolean result decides whether
                    // startup goes on.
                    objClassType = Type.GetTypeFromProgID("alphadll2.cls_main");
                    objCommand_Exec = Activator.CreateInstance(objClassType);
                    result = (bool)objClassType.InvokeMember("csys_validate", System.Reflection.BindingFlags.InvokeMethod, null,
                       objCommand_Exec, new Object[] { "2" });

                    if (result)
                    {
                        if (FormInicio.ValidateNewVersion())
                        {
                             // Exactly one argument is required, and it is passed to the form's
                             // constructor. Any other count shows this message and the program
                             // ends without opening the form.
                             if (args.Length != 1)
                             {
                                 MessageBox.Show("El listado de presupuesto no se puede iniciar o se ejecuto fuera del contexto. ");
                             }
                          
                             if (args.Length == 1)
                             {
                                 Application.Run(new frmSeguimientoListPresupuesto(args[0]));
                             }
                        }
                        else
                        {
                            Application.Exit();
                        }
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the try block lands here, including the failure from a
                    // ProgID that is not registered. It is reported with the licence message and
                    // logged before the program exits.
                    MessageBox.Show("Error en licencia, por favor ejecute el aplicativo de licencia.", "Alpha Seguimiento.");
                    Alpha.Util.Log.MyLog.getLog().Debug("frmLogin_Load, Error en licencia. " + ex.Message);
                    Application.Exit();
                }
                // Released after Application.Run returns or startup is refused, so a later launch
                // can create the mutex.
                Apli.ReleaseMutex();
            }
            else
            {
                MessageBox.Show("El presupuesto se encuentra abierto. Por favor cierre la aplicación. ", "Presupuesto", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
