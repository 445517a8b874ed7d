namespace PriveZa
{
    class UserInfo
    {
        public string userName;             //客户姓名
        public string userID;               //客户ID
        public string phoneNumber;          //客户手机号
        public string sex;                  //客户性别 0:男 1:女
        public string cardNumber;           //客户会员卡号
        public double money;                //客户储值余额
        public string address;              //客户居住地址
        public string birthday;             //客户生日

        /// <summary>
        /// Holds four null slots unless the JSON has countList; then the parsed array replaces it,
        /// with that array's length.
        /// </summary>
        public AccountInfo[] countList = new AccountInfo[4];
    }
}
