/*
 * Wraps Umeng analytics calls for the game. Each public method turns game values such as items,
 * levels, role IDs and enum keys into strings or string dictionaries and forwards them to Umeng.GA
 * or Umeng.Analytics. Event keys come from EVENT_COUNT member names via ToString, so renaming a
 * member changes the key that is reported. The only state kept is a list of exception hash codes,
 * which EventException uses to report each distinct exception text once per instance.
 */
using UnityEngine;
using System.Collections.Generic;
using CALVEFEN;


public class UmengEventStatistics
{
    /// <summary>
    /// 记录异常Exception统计
    /// </summary>
    List<int> m_lstExceptionHashCode = new List<int>();
    
    /// <summary>
    /// Umeng.GA统计事件项key
    /// </summary>
    public enum EVENT_COUNT : int
    {
        /// <summary>
        /// E_NONE is the starting value EventItemUpgrade holds before it picks a category; the
        /// other members take sequential values, but events are reported by member name, not
        /// number.
        /// </summary>
        E_NONE = 0,

        E_BOOT_LOADER,
        E_BOOT_LOADER_END,
        E_GAMEAPP_AWAKE_BEGIN,
        E_GAMEAPP_AWAKE_END,
        E_GAMEAPP_AWAKE_EXCEPTION,
        E_GAMEAPP_EXCEPTION,
        E_GAMEAPP_START,

        E_BTN_99_CLICK,		        //点击99用户中心
        E_BTN_FACEBOOK_CLICK,	    //点击Facebook
        E_BTN_99_REGISTER,	        //进入99注册界面
        E_BTN_99_LOGIN,		        //进入99账号登录界面
        E_CHECK_VERSION_ERROR,		//check版本错误
        E_SDK_LOGIN_SUCCESS,        //sdk返回成功回调次数
        E_BTN_GUEST_LOGIN,	        //点击游客登录按钮
        E_LOGIN,			        //计入登录次数
        E_NEWBIE_MOVIE_BEGIN,	    //精彩内幕动画开始
        E_NEWBIE_MOVIE_END,	        //精彩内幕动画结束
        E_RECONNECT,		        //与服务器断连次数

        //新手引导记录
        E_NEWBIE_RECORD_1,          //远程说教
        E_NEWBIE_RECORD_2,          //爆破支援
        E_NEWBIE_RECORD_3,          //爆破门
        E_NEWBIE_RECORD_4,          //杰森，分开行动？
        E_NEWBIE_RECORD_5,          //救一个士兵冲过去
        E_NEWBIE_RECORD_6,          //清理僵尸建立基地
        E_NEWBIE_RECORD_7,          //取回子弹
        E_NEWBIE_RECORD_8,          //接小蜜蜂杰森
        E_NEWBIE_RECORD_9,          //昆虫刺死僵尸
        E_NEWBIE_RECORD_10,         //摧毁补给阻止电梯开启
        E_NEWBIE_RECORD_11,         //炸药桶炸开绝食室
        E_NEWBIE_RECORD_12,         //乘直升机“开溜”
        E_NEWBIE_RECORD_13,         //玩家点击“跳过”按钮
        E_NEWBIE_RECORD_14,         //偷枪
        E_NEWBIE_RECORD_15,         //逃跑


        E_BTN_PAY,                  //“支付”按钮点击
        E_CLICK_PAY_DETAIL,         //点击查看购买详情次数

        E_OPEN_MALL,                //打开“商城”功能查看
        E_OPEN_WAREHOUSE,           //打开“仓库”功能查看
        E_OPEN_STAGE,               //战役（打开关卡界面）
        E_OPEN_ACHIEVEMENT,			//“成就”打开 等级
        E_OPEN_LOTTERY,				//“抽奖”打开 等级
        E_OPEN_PVP,					//“战斗集会所”
        E_OPEN_XMODE,				//“黑市”
        E_OPEN_AWARD,				//“登录特效”

        E_BTN_LOTTERY,				//抽奖按钮

        E_UPGRADE_WEAPON,           //武器升级
        E_UPGRADE_BUFF,             //Buff升级
        E_UPGRADE_TOWER,            //炮台升级
        E_UPGRADE_ZOMBIE,           //僵尸升级


        E_RENAME,		            //玩家重命名次数

        E_LEVELUP,                  //玩家进入下一级
        E_BIND,                     //是否绑定过账户

        
        E_STARTLEVEL,               //关卡开始 跳过教程/0-未跳过/1-跳过
        E_EXITLEVEL,                //关卡中退出
        E_ENDLEVEL,                 //关卡结束
        E_BTN_STARTLEVEL,//点击开始按钮

        //战场参数统计
        E_REVIVE,					//复活 使用大子弹等级 统计
        E_USE_ITEM,					//使用子弹 道具类别
        E_BUY_ITEM_IN_BATTLE,		//购买物品 物品所属类别


        



        E_PVE_UNLOCK_CHAPTER,		//解锁关卡 使用金币数
        //开关各个功能数据 等级分布

        E_PVP_UPGRADE_BASE,			//升级基地
        E_PVP_UPGRADE_ZOMBIE,		//升级僵尸
        E_PVP_UPGRADE_TOWER,		//升级炮台

        E_PVP_CHALLENGE_TIMES,		//挑战次数消耗
        E_PVP_SEARCH_ENEMY,			//搜索
        E_SELF_PVP,					//复仇最大次数计入

        //黑市的刷新 枪的租借次数

        E_XMODE_REFRESH,
        E_XMODE_RENT_GUN,
    }

    /// <summary>
    /// 升级/加速枚举
    /// </summary>
    public enum UPGRADE_TYPE
    {
        /// <summary>
        /// EventItemUpgrade sends this member's name, for example "E_ACCEL", under the
        /// "UpgradeType" key.
        /// </summary>
        E_UPGRADE = 0,      //升级
        E_ACCEL,            //加速
        E_MAX,
    }
    
    //构造函数
    public UmengEventStatistics()
    {
        m_lstExceptionHashCode.Clear();
    }


    //战斗中购买物品回调
    public void BuyItem(IStoreGoods item, int nAmount = 1)
    {
        if (item == null)
            return;

        // The item key is the TypeID written as text, so purchases are grouped by type, not by
        // instance.
        string strItem = string.Format("{0}", item.TypeID);
        double _fPrice = item.Money;
        // When Money is zero or negative the price falls back to the coin cost converted by
        // CALVEFENConfig.ToMoney; for example Money 0 and Coins 500 reports ToMoney(500) as the
        // price.
        if (_fPrice <= 0)
        {
            _fPrice = CALVEFENConfig.ToMoney(item.Coins);
        }
        Umeng.GA.Buy(strItem, nAmount, _fPrice);
    }

    /**
     * 消费
        * pName  消费品的名称，比如在RPG中消费的是金币
        * pNum   消费数量，比如消费500个金币
        * pMoney 价格 消费500个金币相当于价值5元的账户充值，则设置5
        */
    public void UseItem(string strItem, int nAmount)
    {
        // Consumption is reported with a price of 0, so only the item name and amount carry
        // information.
        Umeng.GA.Use(strItem, nAmount, 0d);
    }

    /**
     * 用玩家的现金来充值  对于Unity本地支付，对于非ios平台第二参数和3到7参数为必填，ios可选
         * pCash 玩家花费的现金
        * pSource   pCash充值来源 根据表格对应的标记枚举值
        * pCoin 领取的虚拟币数量，如果是系统赠送，须自行转换为虚拟币的数量字符串串形式传入，如果玩家直接购买游戏币则传入空字符串
        * pPercentage 若系统转赠游戏币，则此处需要附加百分比
        * pChannel    游戏渠道编号
        * pTradeId    订单ID号 如果为null则传入空字符串
        * prodType    游戏道具编号  若没有则传入空字符串 或””
        * 注意
            * RMB的现金单位
            * 不能为负数，nCoin=nCash*FlowingRate*(1+nPercentage)， 每种游戏道具的流交易比例fFlowingRate可能不一样，这里取所有交易中比例最大的值作为当前交易的比例，nCoin计算结果向上取整
            * 对于Unity本地支付，nPercentage=1表示充值与赠送虚拟币是1:1，nPercentage=0.25 表示充值1元送25%，nPercentage=1.25 表示充值1元送125%
            * 对于游戏汇等现成的平台，请参考更多示例与详细解释
     */
    public void Pay(double fCash, Umeng.GA.PaySource eSource, double nCoin)
    {
        // The arguments are passed through unchanged; any unit or conversion follows the rules in
        // the comment above.
        Umeng.GA.Pay(fCash, eSource, nCoin);//fCash Source:Pay_Source Paycoin
    }

    /*
    * pLevel Value begin at 0
    * 
    */
    public void StartLevel(int nLevel)
    {
        // The level is sent as its decimal string, as EndLevel does, so passing the same nLevel to
        // both produces matching level names.
        Umeng.GA.StartLevel(nLevel.ToString());
    }

    public void EndLevel(int nLevel, bool bWin)
    {

        // A win is reported as a finished level and anything else as a failed level; there is no
        // third outcome.
        if (bWin)
        {
            Umeng.GA.FinishLevel(nLevel.ToString());
        }
        else
        {
            Umeng.GA.FailLevel(nLevel.ToString());
        }
    }

    /**
     * 登录账户
        * 对于Android，SDK去获取每台Android设备的DeviceID
        * 对于iOS，如果已经登录账户，则该方法自动获取
        * 对于Web播放器，由于没有DeviceID和账户登录，所以每次登录成功则调用此方法
        */
    // 在登录成功后调用， 其中可在bce上看到UserID，统计出用户在游戏中玩了多少时间
    public void Login(int nRoleID)
    {
        // The role ID becomes the Umeng profile ID as its decimal string.
        Umeng.GA.ProfileSignIn(nRoleID.ToString());
    }


    /**
        * 退出账户
        */
    public void Logout()
    {
        Umeng.GA.ProfileSignOff();
    }

    /**
     * 设置玩家的等级
        */
    public void SetUserLevel(int nLevel)
    {
        Umeng.GA.SetUserLevel(nLevel);
    }

    /*
     * 各种事件统计
     */
    //武器 道具 塔 的升级次数
    public void EventItemUpgrade(ItemBase item,UPGRADE_TYPE eUpgradeType, int nCoins = -1)
    {
        if (item == null)
            return;

        EVENT_COUNT eCount = EVENT_COUNT.E_NONE;
        Dictionary<string, string> dictEventValue = new Dictionary<string, string>();
        // Type checks run in this order, so an item matching more than one check gets the first
        // category; any other ItemBase, such as the weapon parts noted below, returns without
        // sending anything.
        if (item is WeaponItem)//武器
        {
            eCount = EVENT_COUNT.E_UPGRADE_WEAPON;
        }
        else if (item is PropItem)//Buff
        {
            eCount = EVENT_COUNT.E_UPGRADE_BUFF;
        }
        else if (item is TurretItem)//炮台
        {
            eCount = EVENT_COUNT.E_UPGRADE_TOWER;
        }
        else//武器配件
        {
            return;
        }

        dictEventValue["UpgradeType"] = eUpgradeType.ToString();		//强化类型 强化 加速强化
        // When the caller omits nCoins, the default -1 is sent as the string "-1".
        dictEventValue["Coins"] = nCoins.ToString();

        // For example, a turret sped up with 20 coins sends event "E_UPGRADE_TOWER" with
        // UpgradeType "E_ACCEL" and Coins "20".
        Umeng.Analytics.Event(eCount.ToString(), dictEventValue);
    }


    public void EventCountNewbie(EVENT_COUNT eType, float fTime)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // float.ToString uses the current culture, so the decimal separator in UseTime can differ
        // between devices.
        dict["UseTime"] = fTime.ToString();

        Umeng.Analytics.Event(eType.ToString(), dict);
    }

    /// <summary>
    /// 统计在游戏中发生的异常
    /// </summary>
    /// <param name="strTag"></param>
    /// <param name="strError"></param>
    /// <param name="strInfo"></param>
    public void EventException(string strTag, string strError, string strInfo)
    {
        // Concatenating null parts treats them as empty, so only when all three are null or empty
        // does the method return without reporting.
        string str = strTag + strError + strInfo;
        if (string.IsNullOrEmpty(str))
            return;

        // Duplicates are detected by the hash of the combined text, so two different texts with
        // the same hash count as one and the second is dropped; the list is never trimmed and
        // grows with each distinct exception.
        int nCode = str.GetHashCode();
        if (m_lstExceptionHashCode.Exists(value => { return value == nCode; }))
        {//记录列表中已经存在
            return;
        }


        // The hash is recorded before sending, so repeats are suppressed even if the send below
        // throws.
        m_lstExceptionHashCode.Add(nCode);
        string strTmpInfo = strInfo;
        // Only Path is cut to its first 255 characters, so a 300-character strInfo sends 255; Tag
        // and Error go in full, and deduplication uses the untruncated text.
        if (strInfo != null && strInfo.Length > 255)
            strTmpInfo = strInfo.Substring(0, 255);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["Tag"] = strTag;
        dict["Error"] = strError;
        dict["Path"] = strTmpInfo;
        Umeng.Analytics.Event(EVENT_COUNT.E_GAMEAPP_EXCEPTION.ToString(), dict);
    }

    /// <summary>
    /// 统计次数
    /// </summary>
    /// <param name="eType"></param>
    public void EventCount(EVENT_COUNT eType)
    {
        // Sends only the event name as a plain count, with no attributes.
        Umeng.Analytics.Event(eType.ToString());
    }

    public void EventCount(EVENT_COUNT eType, string strInfo)
    {
        // Sends strInfo as the single label attached to the event.
        Umeng.Analytics.Event(eType.ToString(), strInfo);
    }

    /// <summary>
    /// 大厅一些统计项 传入的参数根据eType的项传入不同的项
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="nData1"></param>
    /// <param name="nData2"></param>
    /// <param name="nData3"></param>
    public void EventCountOutBattle(EVENT_COUNT eType, int nData1, int nData2 = -1, int nData3 = -1)
    {
        // Each case maps nData1 to nData3 onto named keys; because the extras default to -1, a PVP
        // upgrade logged without them reports "-1" for Rank or Level and AccelCoin.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        switch (eType)
        {
            case EVENT_COUNT.E_RENAME:
                {
                    dict["RenameTimes"] = nData1.ToString();
                }
                break;

            case EVENT_COUNT.E_PVP_UPGRADE_BASE:
                {
                    dict["BaseLevel"] = nData1.ToString();
                    dict["Rank"] = nData2.ToString();
                    dict["AccelCoin"] = nData3.ToString();
                }
                break;

            case EVENT_COUNT.E_PVP_UPGRADE_ZOMBIE:
                {
                    dict["ZombieType"] = nData1.ToString();
                    dict["Level"] = nData2.ToString();
                    dict["AccelCoin"] = nData3.ToString();
                }
                break;

            case EVENT_COUNT.E_PVP_UPGRADE_TOWER:
                {
                    dict["TowerType"] = nData1.ToString();
                    dict["Level"] = nData2.ToString();
                    dict["AccelCoin"] = nData3.ToString();
                }
                break;

            case EVENT_COUNT.E_PVP_CHALLENGE_TIMES:
                {
                    dict["Ticket"] = nData1.ToString();
                }
                break;

            case EVENT_COUNT.E_PVE_UNLOCK_CHAPTER:
                {
                    dict["Chapter"] = nData1.ToString();
                    dict["Conis"] = nData2.ToString();
                }
                break;
            case EVENT_COUNT.E_LEVELUP:
                {
                    dict["Level"] = nData1.ToString();
                }
                break;
            case EVENT_COUNT.E_OPEN_ACHIEVEMENT:
            case EVENT_COUNT.E_OPEN_LOTTERY:
			case EVENT_COUNT.E_BTN_LOTTERY:
                {
                    dict["Level"] = nData1.ToString();
                }
                break;

            // These events, and any type not listed, send an empty dictionary, so the passed data
            // values are ignored.
            case EVENT_COUNT.E_OPEN_MALL:
            case EVENT_COUNT.E_OPEN_WAREHOUSE:
            case EVENT_COUNT.E_OPEN_STAGE:
            case EVENT_COUNT.E_OPEN_PVP:
            case EVENT_COUNT.E_OPEN_XMODE:
            case EVENT_COUNT.E_OPEN_AWARD:
			case EVENT_COUNT.E_SELF_PVP:
                break;
            default: break;
        }

        Umeng.Analytics.Event(eType.ToString(), dict);
    }

    /// <summary>
    /// 战场统计项，战斗ID必传
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="eMode"></param>
    /// <param name="nBattleID"></param>
    /// <param name="nData"></param>
    public void EventCountInBattle(EVENT_COUNT eType, PlayerProfile.GameMode eMode, int nBattleID = -1, int nData = 0)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // GameMode and BattleData are added for every type, so even E_REVIVE and unlisted types
        // carry them.
        dict["GameMode"] = eMode.ToString();
        dict["BattleData"] = nBattleID.ToString();
        switch (eType)
        {
            case EVENT_COUNT.E_REVIVE:
                break;

            case EVENT_COUNT.E_USE_ITEM:
            case EVENT_COUNT.E_BUY_ITEM_IN_BATTLE:
                {
                    dict["Type"] = nData.ToString();
                }
                break;
            case EVENT_COUNT.E_ENDLEVEL:
                {
                    // Success is filled from nBattleID, not nData, so for E_ENDLEVEL the third
                    // argument appears under both BattleData and Success.
                    dict["Success"] = nBattleID.ToString();
                }
                break;
            default: break;
        }

        string strItem = eType.ToString();

        Umeng.Analytics.Event(strItem, dict);
    }

    /// <summary>
    /// 记录给玩家游戏币或充值的数量
    /// </summary>
    /// <param name="fCoin">玩家获得游戏货币的数量</param>
    /// <param name="eSource">BonusSource</param>
    public void Bonus(double fCoin, Umeng.GA.BonusSource eSource)
    {
        // Currency bonus, reported by amount and source; the overload below reports an item bonus
        // instead.
        Umeng.GA.Bonus(fCoin, eSource);
    }

    //非货币赠送  这种有可能发生在PVP玩法中 物品当做赏金给玩家
    /// <summary>
    /// 记录玩家获得虚拟物品数量、物品价格、和赠送源
    /// </summary>
    /// <param name="strItem"></param>
    /// <param name="nAmount"></param>
    /// <param name="nPrice"></param>
    /// <param name="eSource"></param>
    public void Bonus(string strItem, int nAmount, double nPrice,  Umeng.GA.BonusSource eSource)
    {
        // Item bonus: the item name, count, price and source are forwarded unchanged.
        Umeng.GA.Bonus(strItem, nAmount, nPrice, eSource);
    }

}
