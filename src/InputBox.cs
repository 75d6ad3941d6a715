/*
 * Builds a fixed-size modal dialog in code, with a prompt, one text box and OK and Cancel buttons.
 * Each static ShowInputBox creates a new box, sets its title and prompt, shows it modally, and
 * returns the typed text on OK or the caller's default otherwise. Numeric mode filters keystrokes
 * so that only digits and backspace reach the text box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DAFlow
{
    internal class InputBox : Form
    {
        private Label labelText = new Label();
        private TextBox textboxValue = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();
        /// <summary>
        /// When true, textboxValue_KeyPress drops typed keys other than digits and backspace, and
        /// the default of false lets any key through.
        /// </summary>
        private bool onlyNumeric;

        public InputBox()
        {
            Init();
        }

        /* Initialize form */
        private void Init()
        {
            this.Width = 600;
            Height = 150;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;

            labelText.AutoSize = true;
            labelText.Location = new Point(10, 20);
            labelText.Font = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));

            // These positions read ClientSize after the 600x150 size is set, so the text box is
            // centred vertically and spans the width less a 10-pixel margin on each side.
            textboxValue.Location = new Point(10, (ClientSize.Height - textboxValue.Height) / 2);
            textboxValue.Width = ClientSize.Width - 20;
            buttonOK.Text = "确定(&O)";
            buttonCancel.Text = "取消(&C)";
            // OK sits left of Cancel, since both are measured from the right edge and OK's offset
            // also includes Cancel's width plus 10 more pixels of gap.
            buttonOK.Location = new Point(ClientSize.Width - buttonOK.Width - buttonCancel.Width - 30,
                                          ClientSize.Height - buttonOK.Height - 10);
            buttonCancel.Location = new Point(ClientSize.Width - buttonCancel.Width - 20,
                                          ClientSize.Height - buttonCancel.Height - 10);

            Controls.Add(labelText);
            Controls.Add(textboxValue);
            Controls.Add(buttonOK);
            // Enter clicks OK, which sets DialogResult to OK and so closes the modal dialog.
            AcceptButton = buttonOK;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Controls.Add(buttonCancel);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            //消息处理函数，对每个textBox
            textboxValue.KeyPress += new KeyPressEventHandler(textboxValue_KeyPress);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void textboxValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (onlyNumeric)
            {
                // Character 8 is backspace and is kept so digits can still be deleted, while
                // Handled drops every other non-digit.
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    if (e.KeyChar != (char)8)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Closing the window with its X returns Cancel and so the default, while OK with an empty
        /// text box returns an empty string, not the default.
        /// </summary>
        public static string ShowInputBox(string Title, string Text, string DefaultValue)
        {
            using (InputBox box = new InputBox())
            {
                box.Text = Title;
                box.labelText.Text = Text;
                DialogResult result = box.ShowDialog();
                if (result == DialogResult.OK)
                    return box.textboxValue.Text;
                else
                    return DefaultValue;
            }
        }

        public static string ShowInputBox(string Title, string Text, string DefaultValue, bool OnlyNumeric)
        {
            using (InputBox box = new InputBox())
            {
                box.Text = Title;
                box.labelText.Text = Text;
                box.onlyNumeric = OnlyNumeric;
                DialogResult result = box.ShowDialog();
                if (result == DialogResult.OK)
                    return box.textboxValue.Text;
                else
                    return DefaultValue;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InputBox
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "InputBox";
            this.Load += new System.EventHandler(this.InputBox_Load);
            this.ResumeLayout(false);

        }

        private void InputBox_Load(object sender, EventArgs e)
        {

        }
    }
}
