using System.Windows.Forms;

namespace GUI_V_2.form
{
    public class PreLand : Form
    {
        public PreLand()
        {
            InicioResumen inicioResumen = new InicioResumen();
            inicioResumen.TopLevel = false;
            inicioResumen.Dock = DockStyle.Fill;
            this.ClientSize = inicioResumen.ClientSize;
            this.Controls.Add(inicioResumen);
            inicioResumen.Show();
        }
    }
}
