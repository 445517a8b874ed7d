using System;
using System.Web.UI;

namespace PriveZa
{
    /// <summary>
    /// This attribute applies only to AccountInfo, the class that follows.
    /// </summary>
    [SerializableAttribute()]

    class AccountInfo
    {
        public double money;
        public String itemID;
    }

    class UserInfo
    {
        public String userName;
        public String userID;
        public String phoneNumber;
        public String sex;
        public String cardNumber;
        public double money;
        public String address;
        public String birthday;
        /// <summary>
        /// This starts as four null entries, so serializing an unfilled instance writes four nulls.
        /// </summary>
        public AccountInfo[] countList = new AccountInfo[4];
    }

    class NtfResult
    {
        public bool success;	//是否成功
        public String errorInfo;
    }
}
