/*
 * Reads and writes user details on a card through one shared instance. Instance() builds it once
 * and picks the reader from the configured device type: 0 gives ACSCardRWOper, and any other value
 * gives MHCardRWOper. Init() sets the reader up, and CheckCard() connects and updates cardExist.
 * ReadUserInfo() and WriteUserInfo() then move the fields of userInfo to and from sectors 2 to 4,
 * using block number sector*4+offset with a length of 16. Instance() must be called first, because
 * several methods reach the reader through the static _cardMan field.
 */
using System;
namespace PriveZa
{
    /// <summary>
    /// 读写用户卡内容
    /// </summary>
    class UserCardMan
    {
        /// <summary>
        /// Shared instance; it stays null until Instance() runs, and CheckCard, ReadUserInfo and
        /// WriteUserInfo use it directly.
        /// </summary>
        private static UserCardMan _cardMan = null;
        /// <summary>
        /// The reader type is chosen only when the instance is first created, so later changes to
        /// icCardDevType have no effect on it.
        /// </summary>
        public static UserCardMan Instance()
        {
            if (_cardMan == null)
            {
                _cardMan = new UserCardMan();
                // c# 多态的特性
                if(ConfigOper.Instance().icCardDevType == 0)
                    _cardMan._cardRwOper = new ACSCardRWOper();
                else
                    _cardMan._cardRwOper = new MHCardRWOper();
            }
            return _cardMan;
        }
        //读卡器
        private CardRWOper _cardRwOper = null;
        /// <summary>
        /// Buffer that ReadUserInfo fills and WriteUserInfo writes from; a read replaces it with a
        /// new object if it was set to null.
        /// </summary>
        public UserInfo userInfo = new UserInfo();
        //是否放卡
        public bool cardExist = false;
        //读写卡器初始化结果
        bool inited = false;
        /// <summary>
        /// 查卡状态
        /// </summary>
        /// <returns></returns>
        public bool CheckCard()
        {
            // If the connection fails, the method returns false and leaves cardExist unchanged.
            if (UserCardMan._cardMan._cardRwOper.Connect())
            {
                // A reader code of 1 marks a card present and 0 marks it absent. A code of -1
                // clears inited so the next Init() runs the reader setup again, and that code or
                // any other leaves cardExist at its previous value. LoadKey(1) follows every
                // successful connect, whatever the code.
                int call = _cardRwOper.CheckCard();
                if (call == 1)
                    cardExist = true;
                else if (call == -1)
                    inited = false;
                else if (call == 0)
                    cardExist = false;
                // 用户卡的默认密钥都要验证成功
                UserCardMan._cardMan._cardRwOper.LoadKey(1); //load key
            }
            else
            {
                return false;
            }
            return cardExist;
        }
        
        public bool Init()
        {
            // Once setup succeeds, later calls skip the reader's Init. A failed attempt leaves
            // inited false, so the next call tries again.
            if(!inited)
            {
                if (_cardRwOper.Init())
                    inited = true;
                else
                    inited = false;
            }
            return inited;
        }
        //读用户信息
        public bool ReadUserInfo()
        {
            //读姓名手机能
            int sector = 0;
            if (userInfo == null)
                userInfo = new UserInfo();
            //由于第一个扇区第一块不能写，所以不能存放卡号等有效信息，但是可以在扇区0的第一个块存储 
            // 程序的版本、制作卡的日期、卡的编号、测试日期及内容，其中测试内容包括：扇区数、区块数、容量、不同扇区中写区块的结果比较 
            sector = 1;//早期制作的卡会在扇区1存储一些自己的信息，所以用户信息从扇区2开始读取
            // The sector becomes 2, so name, phone and sex come from blocks 8, 9 and 10.
            sector++;
            // The key is loaded and key A is authenticated before any block of the sector is read;
            // the method returns true whatever these calls give.
            UserCardMan._cardMan._cardRwOper.LoadKey(sector); //load key
            UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1); //验证密钥a，true是a 和 1是密钥 

            userInfo.userName = _cardRwOper.BinReadData(sector * 4 + 0, 16);
            userInfo.phoneNumber = _cardRwOper.BinReadData(sector * 4 + 1, 16);
            String blockText = _cardRwOper.BinReadData(sector * 4 + 2, 16);
            userInfo.sex = blockText;
            
            // Sector 3 gives the card number from block 12 and the address from block 14.
            sector++;
            UserCardMan._cardMan._cardRwOper.LoadKey(sector);
            UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1);
            userInfo.cardNumber = _cardRwOper.BinReadData(sector*4+0,16);
            blockText = _cardRwOper.BinReadData(sector*4+1,16);
            //是否存在地址字段  idCard[3]
            userInfo.address = _cardRwOper.BinReadData(sector*4+2,16);
            

            // Sector 4 gives the birthday from block 16 and the user ID from block 17.
            sector++;
            UserCardMan._cardMan._cardRwOper.LoadKey(sector);
            UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1);
            userInfo.birthday = _cardRwOper.BinReadData(sector*4+0,16);
            userInfo.userID = _cardRwOper.BinReadData(sector*4+1,16);
            return true;
        }
        public bool WriteUserInfo()
        {

            // A card number is required; without one nothing is written and the method returns
            // false.
            if (userInfo != null && userInfo.cardNumber != null )
            {
                // Same sector and block layout as ReadUserInfo, but here Auth runs without a
                // LoadKey before it.
                int sector = 2;
                UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1);
                // 姓名手机号, 名字, 电话，性别 // 0
                _cardRwOper.BinUpData(sector * 4 + 0, 16, userInfo.userName);
                _cardRwOper.BinUpData(sector * 4 + 1, 16, userInfo.phoneNumber);
                // A null sex is written as an empty string, so block 10 is still overwritten.
                _cardRwOper.BinUpData(sector * 4 + 2, 16, (userInfo.sex != null)? userInfo.sex:"");

                sector++;
                UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1); //默认A,1密码
                _cardRwOper.BinUpData(sector * 4 + 0, 16, userInfo.cardNumber); //卡槽0用于快速选卡，根据帐号和消费金额选择用户
                // The money value is stored as its string form in block 13.
                _cardRwOper.BinUpData(sector * 4 + 1, 16, "" + userInfo.money);
                // A null address, birthday or user ID skips that block and leaves its existing
                // contents on the card.
                if (userInfo.address != null)
                    _cardRwOper.BinUpData(sector * 4 + 2, 16, userInfo.address);

                // 隐私数据
                sector++;
                UserCardMan._cardMan._cardRwOper.Auth(sector, true, 1);
                if (userInfo.birthday != null)
                    _cardRwOper.BinUpData(sector * 4 + 0, 16, userInfo.birthday);
                if (userInfo.userID != null)
                    _cardRwOper.BinUpData(sector * 4 + 1, 16, userInfo.userID);
                // True is returned whatever the Auth and BinUpData calls return.
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
