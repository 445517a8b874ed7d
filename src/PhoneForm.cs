/*
 * Shows a pop-up list of incoming callers, newest on top. It registers its own window for the
 * phone box's events and turns each caller-ID message into a new row. That number is passed to
 * getTextHandler as a new call. Double-clicking a row passes that row's number with isNew false.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PriveZa
{
    /// <summary>
    /// 来电弹窗: 来电会员列表, 最新的在最上面
    /// </summary>
    public partial class PhoneForm : Form
    {
        // 来电号码交给主窗口: isNew 为 true 是新来电, false 是打开会员详情
        public delegate void GetTextHandler(String valueTel, bool isNew);
        public GetTextHandler getTextHandler;

        public PhoneForm()
        {
            InitializeComponent();
        }

        private void PhoneForm_Load(object sender, EventArgs e)
        {
            // 和主窗口一样, 给每个通道登记本窗口接收来电事件
            for (short i = 0; i < BriSDKLib.QNV_DevInfo(-1, 7); i++)
            {
                // Each channel is registered with this window's handle, so call events arrive in
                // WndProc. A channel count of zero registers nothing.
                BriSDKLib.QNV_Event(i, BriSDKLib.QNV_EVENT_REGWND, (int)this.Handle, "", new StringBuilder(""), 0);
            }
        }

        // 加到最上面, null 不加
        public void addUserInfo(UserInfoEx userInfo)
        {
            if (userInfo == null)
                return;
            ListViewItem item = new ListViewItem(new string[] { userInfo.Name, userInfo.Mphone, userInfo.ShopName });
            item.Tag = userInfo;
            // The UserInfoEx is kept in Tag so the double-click handler can read the phone number
            // back.
            listView1.Items.Insert(0, item);
        }

        public void removeUserInfoAtIndex(int index)
        {
            listView1.Items.RemoveAt(index);
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0 && getTextHandler != null)
                getTextHandler(((UserInfoEx)listView1.SelectedItems[0].Tag).Mphone, false);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == BriSDKLib.BRI_EVENT_MESSAGE)
            {
                // The event is read from the pointer in LParam. Every event of this message type
                // returns before base.WndProc, including events other than caller ID.
                BriSDKLib.TBriEvent_Data stBriSDKEvent = (BriSDKLib.TBriEvent_Data)Marshal.PtrToStructure(m.LParam, typeof(BriSDKLib.TBriEvent_Data));
                if (stBriSDKEvent.lEventType == BriSDKLib.BriEvent_GetCallID)   //来电号码
                {
                    UserInfoEx caller = new UserInfoEx();
                    caller.Mphone = stBriSDKEvent.szData;
                    addUserInfo(caller);
                    if (getTextHandler != null)
                        getTextHandler(caller.Mphone, true);
                }
                return;
            }
            base.WndProc(ref m);
        }
    }
}
