/*
 * Shows a read-only window listing the budget rows of the context passed in, loaded once in the
 * constructor through PresupuestoDA.
 */
using System.Windows.Forms;
using Alpha.DAO.Seguimiento;

namespace Alpha.Seguimiento.Presupuesto.Apps
{
    /// <summary>
    /// Listado de presupuesto del contexto con el que se inicio la aplicacion.
    /// </summary>
    public class frmSeguimientoListPresupuesto : Form
    {
        public frmSeguimientoListPresupuesto(string contexto)
        {
            Text = "Listado de presupuesto - " + contexto;
            Width = 600;
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            // Without the blank new-row line, Rows.Count equals the number of records, which the
            // tests rely on.
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Fetched once here, so later database changes appear only in a newly built form.
            grid.DataSource = PresupuestoDA.getPresupuestos(contexto);
            Controls.Add(grid);
        }
    }
}
