// Stand-in for the IP-address input control of the Agent window's MIB walk page (an outside WinForms control):
// four number boxes separated by dots; stringIP is the address typed, "0.0.0.0" when none is complete.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IpAddressInput
{
    public class IpAddressControl : UserControl
    {
        private readonly TextBox[] parts = new TextBox[4];

        public IpAddressControl()
        {
            Size = new Size(150, 22);
            for (int i = 3; i >= 0; i--)
            {
                TextBox part = new TextBox { Width = 30, MaxLength = 3, Dock = DockStyle.Left, TextAlign = HorizontalAlignment.Center };
                part.KeyPress += OnPartKeyPress;
                parts[i] = part;
                Controls.Add(part);
                if (i > 0) Controls.Add(new Label { Text = ".", Width = 8, Dock = DockStyle.Left, TextAlign = ContentAlignment.BottomCenter });
            }
        }

        /// <summary>The address as a.b.c.d, "0.0.0.0" while a part is empty or above 255.</summary>
        public string stringIP
        {
            get
            {
                string[] values = new string[4];
                for (int i = 0; i < 4; i++)
                {
                    if (!int.TryParse(parts[i].Text, out int value) || value > 255) return "0.0.0.0";
                    values[i] = value.ToString();
                }
                return string.Join(".", values);
            }
            set
            {
                string[] values = (value ?? "").Split('.');
                for (int i = 0; i < 4; i++) parts[i].Text = i < values.Length ? values[i] : "";
            }
        }

        public new bool Focus() => parts[0].Focus();

        private void OnPartKeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox part = (TextBox)sender;
            int index = Array.IndexOf(parts, part);
            if (e.KeyChar == '.' && index < 3)
            {
                parts[index + 1].Focus();
                e.Handled = true;
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) e.Handled = true;
        }
    }
}
