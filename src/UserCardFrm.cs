/*
 * Copies the typed member fields into a UserInfo and gives it to the shared UserCardMan. It then
 * shows whether writing the card succeeded.
 */
using System;
using System.Windows.Forms;

namespace PriveZa
{
    /// <summary>
    /// 手工写会员卡
    /// </summary>
    public partial class UserCardFrm : Form
    {
        public UserCardFrm()
        {
            InitializeComponent();
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            UserInfo info = new UserInfo();
            // An empty balance is accepted and leaves money unset. Any other text that fails to
            // parse stops before the card is touched.
            if (textBox_money.Text.Length > 0 && !double.TryParse(textBox_money.Text, out info.money))
            {
                labelResult.Text = "余额格式不对";
                return;
            }
            info.userName = textBox_userName.Text;
            info.phoneNumber = textBox_phoneNumber.Text;
            info.sex = textBox_sex.Text;
            info.cardNumber = textBox_cardNumber.Text;
            info.address = textBox_address.Text;
            info.birthday = textBox_birthday.Text;
            info.userID = textBox_userID.Text;
            UserCardMan.Instance().userInfo = info;
            labelResult.Text = UserCardMan.Instance().WriteUserInfo() ? "写卡成功" : "写卡失败";
        }
    }
}
