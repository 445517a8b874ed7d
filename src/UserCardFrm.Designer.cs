namespace PriveZa
{
    partial class UserCardFrm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_userName;
        private System.Windows.Forms.TextBox textBox_userName;
        private System.Windows.Forms.Label label_phoneNumber;
        private System.Windows.Forms.TextBox textBox_phoneNumber;
        private System.Windows.Forms.Label label_sex;
        private System.Windows.Forms.TextBox textBox_sex;
        private System.Windows.Forms.Label label_cardNumber;
        private System.Windows.Forms.TextBox textBox_cardNumber;
        private System.Windows.Forms.Label label_money;
        private System.Windows.Forms.TextBox textBox_money;
        private System.Windows.Forms.Label label_address;
        private System.Windows.Forms.TextBox textBox_address;
        private System.Windows.Forms.Label label_birthday;
        private System.Windows.Forms.TextBox textBox_birthday;
        private System.Windows.Forms.Label label_userID;
        private System.Windows.Forms.TextBox textBox_userID;
        private System.Windows.Forms.Button buttonWrite;
        private System.Windows.Forms.Label labelResult;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_userName = new System.Windows.Forms.Label();
            this.textBox_userName = new System.Windows.Forms.TextBox();
            this.label_phoneNumber = new System.Windows.Forms.Label();
            this.textBox_phoneNumber = new System.Windows.Forms.TextBox();
            this.label_sex = new System.Windows.Forms.Label();
            this.textBox_sex = new System.Windows.Forms.TextBox();
            this.label_cardNumber = new System.Windows.Forms.Label();
            this.textBox_cardNumber = new System.Windows.Forms.TextBox();
            this.label_money = new System.Windows.Forms.Label();
            this.textBox_money = new System.Windows.Forms.TextBox();
            this.label_address = new System.Windows.Forms.Label();
            this.textBox_address = new System.Windows.Forms.TextBox();
            this.label_birthday = new System.Windows.Forms.Label();
            this.textBox_birthday = new System.Windows.Forms.TextBox();
            this.label_userID = new System.Windows.Forms.Label();
            this.textBox_userID = new System.Windows.Forms.TextBox();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.labelResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_userName
            // 
            this.label_userName.AutoSize = true;
            this.label_userName.Location = new System.Drawing.Point(12, 15);
            this.label_userName.Name = "label_userName";
            this.label_userName.Text = "姓名";
            // 
            // textBox_userName
            // 
            this.textBox_userName.Location = new System.Drawing.Point(80, 12);
            this.textBox_userName.Name = "textBox_userName";
            this.textBox_userName.Size = new System.Drawing.Size(180, 21);
            this.textBox_userName.TabIndex = 0;
            // 
            // label_phoneNumber
            // 
            this.label_phoneNumber.AutoSize = true;
            this.label_phoneNumber.Location = new System.Drawing.Point(12, 42);
            this.label_phoneNumber.Name = "label_phoneNumber";
            this.label_phoneNumber.Text = "手机号";
            // 
            // textBox_phoneNumber
            // 
            this.textBox_phoneNumber.Location = new System.Drawing.Point(80, 39);
            this.textBox_phoneNumber.Name = "textBox_phoneNumber";
            this.textBox_phoneNumber.Size = new System.Drawing.Size(180, 21);
            this.textBox_phoneNumber.TabIndex = 1;
            // 
            // label_sex
            // 
            this.label_sex.AutoSize = true;
            this.label_sex.Location = new System.Drawing.Point(12, 69);
            this.label_sex.Name = "label_sex";
            this.label_sex.Text = "性别";
            // 
            // textBox_sex
            // 
            this.textBox_sex.Location = new System.Drawing.Point(80, 66);
            this.textBox_sex.Name = "textBox_sex";
            this.textBox_sex.Size = new System.Drawing.Size(180, 21);
            this.textBox_sex.TabIndex = 2;
            // 
            // label_cardNumber
            // 
            this.label_cardNumber.AutoSize = true;
            this.label_cardNumber.Location = new System.Drawing.Point(12, 96);
            this.label_cardNumber.Name = "label_cardNumber";
            this.label_cardNumber.Text = "卡号";
            // 
            // textBox_cardNumber
            // 
            this.textBox_cardNumber.Location = new System.Drawing.Point(80, 93);
            this.textBox_cardNumber.Name = "textBox_cardNumber";
            this.textBox_cardNumber.Size = new System.Drawing.Size(180, 21);
            this.textBox_cardNumber.TabIndex = 3;
            // 
            // label_money
            // 
            this.label_money.AutoSize = true;
            this.label_money.Location = new System.Drawing.Point(12, 123);
            this.label_money.Name = "label_money";
            this.label_money.Text = "余额";
            // 
            // textBox_money
            // 
            this.textBox_money.Location = new System.Drawing.Point(80, 120);
            this.textBox_money.Name = "textBox_money";
            this.textBox_money.Size = new System.Drawing.Size(180, 21);
            this.textBox_money.TabIndex = 4;
            // 
            // label_address
            // 
            this.label_address.AutoSize = true;
            this.label_address.Location = new System.Drawing.Point(12, 150);
            this.label_address.Name = "label_address";
            this.label_address.Text = "地址";
            // 
            // textBox_address
            // 
            this.textBox_address.Location = new System.Drawing.Point(80, 147);
            this.textBox_address.Name = "textBox_address";
            this.textBox_address.Size = new System.Drawing.Size(180, 21);
            this.textBox_address.TabIndex = 5;
            // 
            // label_birthday
            // 
            this.label_birthday.AutoSize = true;
            this.label_birthday.Location = new System.Drawing.Point(12, 177);
            this.label_birthday.Name = "label_birthday";
            this.label_birthday.Text = "生日";
            // 
            // textBox_birthday
            // 
            this.textBox_birthday.Location = new System.Drawing.Point(80, 174);
            this.textBox_birthday.Name = "textBox_birthday";
            this.textBox_birthday.Size = new System.Drawing.Size(180, 21);
            this.textBox_birthday.TabIndex = 6;
            // 
            // label_userID
            // 
            this.label_userID.AutoSize = true;
            this.label_userID.Location = new System.Drawing.Point(12, 204);
            this.label_userID.Name = "label_userID";
            this.label_userID.Text = "客户ID";
            // 
            // textBox_userID
            // 
            this.textBox_userID.Location = new System.Drawing.Point(80, 201);
            this.textBox_userID.Name = "textBox_userID";
            this.textBox_userID.Size = new System.Drawing.Size(180, 21);
            this.textBox_userID.TabIndex = 7;
            // 
            // buttonWrite
            // 
            this.buttonWrite.Location = new System.Drawing.Point(80, 232);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(75, 23);
            this.buttonWrite.TabIndex = 8;
            this.buttonWrite.Text = "写卡";
            this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // labelResult
            // 
            this.labelResult.AutoSize = true;
            this.labelResult.Location = new System.Drawing.Point(165, 237);
            this.labelResult.Name = "labelResult";
            // 
            // UserCardFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 268);
            this.Controls.Add(this.label_userName);
            this.Controls.Add(this.textBox_userName);
            this.Controls.Add(this.label_phoneNumber);
            this.Controls.Add(this.textBox_phoneNumber);
            this.Controls.Add(this.label_sex);
            this.Controls.Add(this.textBox_sex);
            this.Controls.Add(this.label_cardNumber);
            this.Controls.Add(this.textBox_cardNumber);
            this.Controls.Add(this.label_money);
            this.Controls.Add(this.textBox_money);
            this.Controls.Add(this.label_address);
            this.Controls.Add(this.textBox_address);
            this.Controls.Add(this.label_birthday);
            this.Controls.Add(this.textBox_birthday);
            this.Controls.Add(this.label_userID);
            this.Controls.Add(this.textBox_userID);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.labelResult);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserCardFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "写会员卡";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
