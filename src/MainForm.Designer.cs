namespace Fennotra.Printing.Utility
{
    partial class MainForm
    {
        private System.Windows.Forms.FlowLayoutPanel _buttonPanel;

        private System.Windows.Forms.Button _chooseFileButton;

        private System.Windows.Forms.Button _pageSetupButton;

        private System.Windows.Forms.Button _printPreviewButton;

        private System.Windows.Forms.Button _printButton;

        private System.Windows.Forms.PictureBox _pagePictureBox;

        private void InitializeComponent()
        {
            _buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            _chooseFileButton = new System.Windows.Forms.Button();
            _pageSetupButton = new System.Windows.Forms.Button();
            _printPreviewButton = new System.Windows.Forms.Button();
            _printButton = new System.Windows.Forms.Button();
            _pagePictureBox = new System.Windows.Forms.PictureBox();
            _buttonPanel.SuspendLayout();
            SuspendLayout();

            _buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[]
                { _chooseFileButton, _pageSetupButton, _printPreviewButton, _printButton });
            _buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            _buttonPanel.Height = 35;

            _chooseFileButton.AutoSize = true;
            _chooseFileButton.Text = "Choose File...";
            _chooseFileButton.Click += ChooseFileButton_Click;

            _pageSetupButton.AutoSize = true;
            _pageSetupButton.Text = "Page Setup...";
            _pageSetupButton.Click += PageSetupButton_Click;

            _printPreviewButton.AutoSize = true;
            _printPreviewButton.Text = "Print Preview";
            _printPreviewButton.Click += PrintPreviewButton_Click;

            _printButton.AutoSize = true;
            _printButton.Text = "Print...";
            _printButton.Click += PrintButton_Click;

            _pagePictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _pagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            _pagePictureBox.BackColor = System.Drawing.SystemColors.AppWorkspace;

            ClientSize = new System.Drawing.Size(640, 720);
            Controls.Add(_pagePictureBox);
            Controls.Add(_buttonPanel);
            Text = "Fennotra Printing Utility";
            _buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
