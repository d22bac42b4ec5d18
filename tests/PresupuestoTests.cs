/*
 * xUnit tests against the real SQLite databases, update script folders and a local HTTP listener.
 * xUnit builds a new instance per test, so the constructor applies pending update scripts before
 * every test and fails it if any script errors. The tests cover the version check, manifest
 * parsing with no server, backups, failed-script reporting and context filtering in the list form.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Alpha.Generica.Dao;
using Alpha.Seguimiento.Presupuesto.Apps;
using Alpha.Seguimiento.Presupuesto.Apps.Class;
using LiveUpdate;
using Mono.Data.Sqlite;
using Xunit;

public class PresupuestoTests
{
    public PresupuestoTests()
    {
        // Makes the relative Update paths and the . searches resolve where the application's base
        // directory is.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        UpdateSql updateSql = new UpdateSql();
        Assert.False(updateSql.getFrmUpdate(updateSql.getVersionSeguimiento(), updateSql.getVersionGenerica()));
    }

    [Fact]
    public async Task ValidateNewVersionArrancaSinVersionNueva()
    {
        using (HttpListener servidor = new HttpListener())
        {
            servidor.Prefixes.Add("http://localhost:8090/");
            servidor.Start();
            // Serves one request with a manifest and returns the path that was asked for.
            Task<string> atendido = Task.Run(() =>
            {
                HttpListenerContext contexto = servidor.GetContext();
                byte[] xml = Encoding.UTF8.GetBytes("<update><newversion>1.0.0.0</newversion><url>http://localhost/</url></update>");
                contexto.Response.OutputStream.Write(xml, 0, xml.Length);
                contexto.Response.Close();
                return contexto.Request.Url.AbsolutePath;
            });
            Assert.True(FormInicio.ValidateNewVersion());
            // Fails if no request reaches the listener within five seconds, instead of waiting
            // indefinitely.
            Assert.Same(atendido, await Task.WhenAny(atendido, Task.Delay(5000)));
            Assert.Equal("/SeguimientoPresupuesto/update.xml", await atendido);
        }
    }

    [Fact]
    public void ParseXmlSinManifiestoDaNull()
    {
        Update update = new Update();
        update.Folder = "SeguimientoPresupuesto";
        // No listener is started here, so the download is expected to fail and leave nothing to
        // parse.
        update.loadXmlFromUrlDebug();
        Assert.Null(update.parseXml());
    }

    [Fact]
    public void DoBackupEscribeAmbasCopias()
    {
        // Old copies are removed so the assertions below see only files written by this call.
        Array.ForEach(Directory.GetFiles(".", "*.bak"), File.Delete);
        Assert.True(FormInicio.doBackup());
        // The patterns expect data sources named Generica.db and Seguimiento.db in the current
        // directory.
        Assert.NotEmpty(Directory.GetFiles(".", "Generica.db.*.bak"));
        Assert.NotEmpty(Directory.GetFiles(".", "Seguimiento.db.*.bak"));
    }

    [Fact]
    public void GetFrmUpdateReportaScriptFallido()
    {
        string script = Path.Combine("Update", "Seguimiento", "99.sql");
        File.WriteAllText(script, "SELECT * FROM NoExiste;");
        try
        {
            // Version 1 makes script 99 pending, and its query on a missing table makes SQLite
            // throw.
            Assert.True(new UpdateSql().getFrmUpdate(1, 1));
        }
        finally
        {
            // Deleted even on failure, otherwise every later constructor would hit the bad script.
            File.Delete(script);
        }
    }

    [Fact]
    public void ListadoMuestraSoloSuContexto()
    {
        using (SqliteConnection conexion = Conexion.getConexion("Seguimiento"))
        using (SqliteCommand comando = new SqliteCommand("DELETE FROM Presupuesto; INSERT INTO Presupuesto (Contexto, Nombre, Valor) VALUES (@a, 'Obra', 10), (@b, 'Otra', 20), (@a, 'Luz', 30)", conexion))
        {
            comando.Parameters.AddWithValue("@a", "A");
            comando.Parameters.AddWithValue("@b", "B");
            comando.ExecuteNonQuery();
        }
        using (frmSeguimientoListPresupuesto form = new frmSeguimientoListPresupuesto("A"))
        {
            // Showing the form makes the grid bind its data source so Rows is filled.
            form.Show();
            DataGridView grid = (DataGridView)form.Controls[0];
            Assert.Equal(2, grid.Rows.Count);
            // Luz is second only if the Codigo values the table assigns sort it after Obra.
            Assert.Equal("Luz", grid.Rows[1].Cells["Nombre"].Value);
        }
    }
}
