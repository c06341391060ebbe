using UnityEngine;
 
// 定义C#全局变量
public class CommonDefine {
	
	public const int USER_GUIDE_TOWER = 20013;	
	
	/// <summary>
	/// Values are explicit; keep them fixed, as other code may match items by these numbers.
	/// </summary>
	public enum ITEM_TYPE {
		NONE = 0,
		MONEY = 1,			// 金币
		COINS = 2,			// 钻石
		EXP = 3,			// 经验
		STAR = 4,			// 星星
		PVP_TICKET = 5,		// PVP票
		XMODE_TICKET = 6,	// XMODE票
		LOTTERY_TICKET = 7,	// 抽奖卷
	};	
	
	public const int ID_NONE					= 0;			// 空
	/// <summary>
	/// Shares the value 0 with ID_NONE, so an id of 0 cannot tell the two apart.
	/// </summary>
	public const int ID_NEWBIE_TOWER 			= 0; 			// 新手关卡001
	public const int ID_NEWBIE_TOWER_NUM 		= 3; 			// 新手关卡总个数
	public const int PVP_ID						= 99999;		// 实时对战Id
	public const int XMODE_BEGIN_ID				= 30000;		// xmode开始id
	public const int REGISTER_USER_LEVEL		= 1;			// 注册玩家等级
	public const int NEWBIE_LEVEL				= 1;			// 开启新手指导
	public const int CASINO_MAX					= 7;			// 赌场中最多可选择个数
	
	public const string GAME_DEFAULT_WEAPON = "USP";		/// 默认武器在地图中显示
	
	public const string UI_MAKE_LAYER = "UIMask";			// 产生UI模式通道
	
	public const string POOL_EFFECT = "Effect";				// 特效
}
