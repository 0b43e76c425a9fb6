/*
 * Shows the About dialog, filling its label with the application's product name and version.
 */
using System;
using System.Windows.Forms;

namespace CompareFile
{
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();

            lblVersion.Text = Application.ProductName + " " + Application.ProductVersion;
        }
    }
}
