/*
 * Serializable pair of a numeric balance and the item it belongs to.
 */
using System;

namespace PriveZa
{
    [Serializable]
    class AccountInfo
    {
        public double money;  //储值类余额，积分类积分
        public string itemID; //对应项目ID
    }
}
