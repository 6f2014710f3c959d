using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galritec.Client.Properties;
using Galritec.Model;

namespace Galritec.Client
{
    /// <summary>
    /// Janela do client na bandeja: estado da comunicação, log, ambiente e as credenciais do serviço.
    /// </summary>
    public class MainWindow : Form
    {
        public NotifyIcon NotifyIcon;

        public Label Status;

        public TextBox Log;

        public Label Url;

        public TextBox Username;

        public TextBox Password;

        public Label ClientId;

        public ComboBox cmbEnvironment;

        public Button Save;

        public MainWindow()
        {
            Text = "Beltaro Reshop - Client";
            ClientSize = new Size(520, 400);
            Icon = Resources.iconcolor;

            Status = new Label { Location = new Point(10, 10), Size = new Size(500, 20),  };
            Url = new Label { Location = new Point(10, 35), Size = new Size(500, 20) };
            ClientId = new Label { Location = new Point(10, 60), Size = new Size(500, 20) };

            cmbEnvironment = new ComboBox { Location = new Point(10, 85), Size = new Size(150, 20), DropDownStyle = ComboBoxStyle.DropDownList };
            cmbEnvironment.DisplayMember = "Description";
            cmbEnvironment.ValueMember = "Key";
            cmbEnvironment.DataSource = new List<ComboBoxItem> { new ComboBoxItem("moda", "Moda"), new ComboBoxItem("food", "Food"), new ComboBoxItem("stage", "Stage") };
            cmbEnvironment.SelectionChangeCommitted += (sender, e) => Program.ChangedEnvironmentConfig((string)cmbEnvironment.SelectedValue);

            Username = new TextBox { Location = new Point(10, 115), Size = new Size(180, 20) };
            Password = new TextBox { Location = new Point(200, 115), Size = new Size(180, 20), UseSystemPasswordChar = true };
            Save = new Button { Location = new Point(390, 113), Size = new Size(120, 24), Text = "Salvar" };
            Save.Click += (sender, e) => SaveCredentials();

            Log = new TextBox { Location = new Point(10, 145), Size = new Size(500, 245), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

            Controls.AddRange(new Control[] { Status, Url, ClientId, cmbEnvironment, Username, Password, Save, Log });

            NotifyIcon = new NotifyIcon { Icon = Resources.iconcolor, Text = Text, Visible = true };
            NotifyIcon.ContextMenu = new ContextMenu(new[] { new MenuItem("Abrir", (sender, e) => ShowWindow()), new MenuItem("Sair", (sender, e) => Application.Exit()) });
            NotifyIcon.DoubleClick += (sender, e) => ShowWindow();

            // O handle é criado aqui, pois as threads de fundo usam Invoke antes da janela ser exibida.
            CreateHandle();
        }

        /// <summary>
        /// A janela mostra o estado e os dados do client que a inicialização carregou antes de ela existir.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Program.UpdateMainWindow();

            Program.UpdateWindowStatus();
        }

        /// <summary>
        /// Fechar a janela apenas a esconde; o client termina pelo menu da bandeja.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }

            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            NotifyIcon.Visible = false;

            base.OnFormClosed(e);
        }

        private void ShowWindow()
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Salva usuário e senha no ClientInfo, recria os clients do serviço e obtém o token, como na inicialização.
        /// </summary>
        private void SaveCredentials()
        {
            Program.ClientInfo.Username = Username.Text.Trim();
            Program.ClientInfo.Password = Password.Text;

            Program.SaveChanges(Program.GalritecDbContext);

            Program.LoadClientInfo(true);

            var token = Program.ServiceClient.GetTokenAndRefreshHeaders();

            if (token != null && token.Error != "invalid_grant")
            {
                Program.SyncClient.SetToken(token);

                Program.EcommerceClient.SetToken(token);
            }

            Program.LogInfo("Credenciais salvas para o usuário " + Program.ClientInfo.Username + ".", true, false);
        }
    }
}
