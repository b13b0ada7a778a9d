using System;
using System.Windows.Forms;

namespace Publishmentation
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form loginForm = new Form();
            loginForm.Text = "ورود";
            TextBox userName = new TextBox();
            TextBox password = new TextBox();
            password.Top = 30;
            password.UseSystemPasswordChar = true;
            Button login = new Button();
            login.Top = 60;
            login.Text = "ورود";
            login.Click += delegate
            {
                if (new LoginClass().loginVerification(userName.Text, password.Text))
                {
                    MessageBox.Show("!خوش آمدید", "ورود", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    loginForm.Close();
                }
                else if (loginForm.Visible)
                {
                    MessageBox.Show("!نام کاربری یا کلمه عبور اشتباه است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            loginForm.Controls.AddRange(new Control[] { userName, password, login });
            Application.Run(loginForm);
        }
    }
}
