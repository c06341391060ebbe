/*
 * Requests an activity gift from the server and reacts to its replies by updating the casino menu
 * state and showing localized messages. SendActivity sends the take-gift request. Process parses
 * every reply as MSG_S2C_RETURN, then uses the result code for take-gift replies and the status
 * code for activity-query replies.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class MsgActivityGet : NetMsg
{
    public static CallBack m_callback = null;
	public MsgActivityGet()
    {
    }
	
	public override ushort GetMsgType()
	{
        return MessageManager._MSG_ACTIVITY_GET;
    }
	
	public void SendActivity()
	{
        // Action 2 is the take-gift action; the body is a single int holding 1000.
        m_uAction = (int)MSG_ACTIVITY_GIFT_ACTION.MSG_ACTIVITY_GIFT_ACT_TAKE_GIFT;
        int nValue = 1000;
        this.SendMessage<int>(ref nValue);
    }

    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_S2C_RETURN
    {
        public int  idActivity;
        public int  nStatus;
        public int  nResult;
    }

    private enum MSG_ACTIVITY_GIFT_ACTION
    {
        MSG_ACTIVITY_GIFT_ACT_NONE,
        MSG_ACTIVITY_GIFT_ACT_ACTIVITY, // 查询领取活动礼包
        MSG_ACTIVITY_GIFT_ACT_TAKE_GIFT,// 领取活动礼包
    };

    // 返回状态
    private enum MSG_ACTIVITY_GIFT_RESULT
    {
        /// <summary>
        /// BEGIN shares 0 with SUCCESS and END shares 4 with ERROR_OTHER, so the codes run NO_LEVEL
        /// 1, NO_COND 2, TAKED 3.
        /// </summary>
        MSG_ACTIVITY_GIFT_RES_RESULT_BEGIN = 0,
        MSG_ACTIVITY_GIFT_RES_SUCCESS = 0,//活动礼包领取成功
        MSG_ACTIVITY_GIFT_RES_NO_LEVEL, //等级不满足
        MSG_ACTIVITY_GIFT_RES_NO_COND, //条件不满足
        MSG_ACTIVITY_GIFT_RES_TAKED, //已经领取过
        MSG_ACTIVITY_GIFT_RES_ERROR_OTHER, //其他错误
        MSG_ACTIVITY_GIFT_RES_RESULT_END = 4,
    };

    // 返回活动状态
    private enum ACTIVITY_GIFT_STATUS
    {
        ACTIVITY_GIFT_STATUS_ACTIVITY, // 成功
        ACTIVITY_GIFT_STATUS_COMPLETED, // 完成
        ACTIVITY_GIFT_STATUS_TAKED, // 领取
    };

    public override void Process(MessageData data)
    {
        // The body is parsed before the action is checked, so every reply, whatever its action, is
        // read as this struct.
        MSG_S2C_RETURN rsp = GetMessage<MSG_S2C_RETURN>(data);

        if (data.usMsgAction == (int)MSG_ACTIVITY_GIFT_ACTION.MSG_ACTIVITY_GIFT_ACT_TAKE_GIFT)
        {
            // A result code outside 0 to 4 matches no case and shows nothing.
            switch ((MSG_ACTIVITY_GIFT_RESULT)rsp.nResult)
            {
                case MSG_ACTIVITY_GIFT_RESULT.MSG_ACTIVITY_GIFT_RES_SUCCESS:
                    // Success closes the activity in both the static menu flag and the view model,
                    // and marks it complete.
                    CCasinoMenuContext.m_bActiveOpen = false;
                    ViewModel.Instance.Context.casinoMenu.bActiveOpen = false;
                    ViewModel.Instance.Context.casinoMenu.bActiveComplete = true;

                    MessageMenu.Show(GameApp.Instance.LocalizationEx["Casino.ActivitySucc"], null, "MESSAGE");
                    break;
                case MSG_ACTIVITY_GIFT_RESULT.MSG_ACTIVITY_GIFT_RES_NO_LEVEL:
                    MessageMenu.Show(GameApp.Instance.LocalizationEx["Casino.ActivityLevel"], null, "MESSAGE");
                    break;
                case MSG_ACTIVITY_GIFT_RESULT.MSG_ACTIVITY_GIFT_RES_NO_COND:
                    MessageMenu.Show(GameApp.Instance.LocalizationEx["Casino.ActivityCharge"], null, "MESSAGE");
                    break;
                case MSG_ACTIVITY_GIFT_RESULT.MSG_ACTIVITY_GIFT_RES_TAKED:
                    MessageMenu.Show(GameApp.Instance.LocalizationEx["Casino.ActivityOver"], null, "MESSAGE");
                    break;
                case MSG_ACTIVITY_GIFT_RESULT.MSG_ACTIVITY_GIFT_RES_ERROR_OTHER:
                    MessageMenu.Show(GameApp.Instance.LocalizationEx["Casino.ActivityError"], null, "MESSAGE");
                    break;
            }
        }
        else if (data.usMsgAction == (int)MSG_ACTIVITY_GIFT_ACTION.MSG_ACTIVITY_GIFT_ACT_ACTIVITY)
        {
            // Status 0 or 1 leaves the activity open and 2, already taken, closes it; any other
            // value changes nothing.
            switch ((ACTIVITY_GIFT_STATUS)rsp.nStatus)
            {
                case ACTIVITY_GIFT_STATUS.ACTIVITY_GIFT_STATUS_ACTIVITY:
                case ACTIVITY_GIFT_STATUS.ACTIVITY_GIFT_STATUS_COMPLETED:
                    CCasinoMenuContext.m_bActiveOpen = true;
                    break;
                case ACTIVITY_GIFT_STATUS.ACTIVITY_GIFT_STATUS_TAKED:
                    CCasinoMenuContext.m_bActiveOpen = false;
                    break;
            }
        }
        else
            Debuger.Log("Message ID: " + data.usMsgType + "  Action : " + data.usMsgAction + " Not Use");
    }
}
