using K.Core.Definition;
using K.Model.Responses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace K.Core.Common
{
    /// <summary>
    /// 全局静态类
    /// </summary>
    public class GlobalClass
    {
        /// <summary>
        /// 是否要求打印银行小票
        /// </summary>
        public static bool IsPrintUnionPay { get; set; }

        /// <summary>
        /// 是否要求二代证闪过
        /// </summary>
        public static bool IsNotQuickRefund { get; set; }

        /// <summary>
        /// 库位名，同计价台五屏查询内容
        /// </summary>
        public static string StorehouseShow { get; set; }

        /// <summary>
        /// 高拍仪是否激活
        /// </summary>
        public static bool IsActive { get; set; }

        /// <summary>
        /// 是否断开重连webserice
        /// </summary>
        public static bool ServiceRun { get; set; }

        /// <summary>
        /// CPU号
        /// </summary>
        public static string CPU { get; set; }

        /// <summary>
        /// BIOS号
        /// </summary>
        public static string BIOS { get; set; }

        /// <summary>
        /// 主mac
        /// </summary>
        public static string MAC { get; set; }

        /// <summary>
        /// 所有mac
        /// </summary>
        public static string MACALL { get; set; }

        /// <summary>
        /// 注册号
        /// </summary>
        public static string DeviceId { get; set; }

        /// <summary>
        /// 是否开启快捷菜单
        /// </summary>
        public static bool IsOpenShortKey { get; set; } = false;

        /// <summary>
        /// 是否显示POS代理
        /// </summary>
        public static bool IsShowProxy { get; set; }

        /// <summary>
        ///  是否启用ocr光学文字识别
        /// </summary>
        public static bool IsOcr { get; set; }

        /// <summary>
        /// 租户号
        /// </summary>
        public static string UserId { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public static string Password { get; set; }

        /// <summary>
        /// 是否练习重启
        /// </summary>
        public static bool IsPracticeRestart { get; set; } = false;

        /// <summary>
        /// 是否为ai速查Tab项
        /// </summary>
        public static bool IsAITab { get; set; } = false;

        /// <summary>
        /// 是否为做完交接班执行的登出操作
        /// </summary>
        public static bool IsAwaydDutyLogin { get; set; } = false;

        /// <summary>
        /// 是否重启应用
        /// </summary>
        public static bool IsReStart { get; set; } = false;

        /// <summary>
        /// 实时称重
        /// </summary>
        public static string WeightRealTimeVal { get; set; }

        /// <summary>
        /// 总重量
        /// </summary>
        public static string Total_Weight { get; set; }

        /// <summary>
        /// 称重页面对象
        /// </summary>
        public static object PageObject_Weight { get; set; }

        /// <summary>
        /// 稳定状态输出值
        /// </summary>
        public static string StableBgVal { get; set; }

        /// <summary>
        /// 稳定时获取的重量值
        /// </summary>
        public static string WeightVal { get; set; }

        /// <summary>
        /// 稳定时称重读数
        /// </summary>
        public static string StableWeightVal { get; set; }

        /// <summary>
        /// 稳定时的值
        /// </summary>
        public static double StableWeight { get; set; } = 0;

        /// <summary>
        /// 稳定时的时间
        /// </summary>
        public static DateTime StableWeightTime { get; set; }

        /// <summary>
        /// 稳定时去皮小票打印
        /// </summary>
        public static string TareWeightVal { get; set; }

        /// <summary>
        /// 传输监听地址
        /// </summary>
        public static string ServerAddress { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public static int Port { get; set; }

        /// <summary>
        /// 是否是请求返回
        /// </summary>
        public static bool IsReturnType { get; set; }

        /// <summary>
        /// 输入的会员号
        /// </summary>
        public static string VipInputStr { get; set; }

        /// <summary>
        /// 孔位号
        /// </summary>
        public static string Company_No { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        public static UserModel User { get; set; }

        /// <summary>
        /// 权限信息
        /// </summary>
        public static PowerModel Power { get; set; }

        /// <summary>
        /// 用户配置信息
        /// </summary>
        public static ConfigModel Config { get; set; }

        /// <summary>
        /// POS机使用的功能权限列表
        /// </summary>
        public static FuncsModel Funcs { get; set; }

        /// <summary>
        /// 是否开启调试模式
        /// </summary>
        public static string Debug { get; set; }

        /// <summary>
        /// 设置对象
        /// </summary>
        public static SettingModel Setting { get; set; }

        /// <summary>
        /// 共享设置对象
        /// </summary>
        public static ShareSettingDataModel ShareSetting { get; set; }

        /// <summary>
        ///  计价台初始化返回列表
        /// </summary>
        public static Response<CartDataModel> CasherInitData { get; set; }


        /// <summary>
        ///  快捷项大类列表
        /// </summary>
        public static Response<PresetItemTabsResultModel> PreItemTabsInitData { get; set; }


        /// <summary>
        ///  快捷项列表
        /// </summary>
        public static Response<QueryPresetItemResultModel> PreItemListInitData { get; set; }


        /// <summary>
        ///  快捷键列表 
        /// </summary>
        public static List<HotKeyClsInfo> WorkhotkeyListData { get; set; }


        /// <summary>
        /// 解绑类型
        /// </summary>
        public static string UnionPayType { get; set; } = "0";

        /// <summary>
        ///  自助选择项是否显示在结算方式选择页
        /// </summary>
        public static bool EnableSalePrint { get; set; } = true;

        /// <summary>
        /// 取出体彩球是否显示
        /// </summary>
        public static bool TakeoutBallShow { get; set; } = false;

        /// <summary>
        /// 取出体彩球是否即将显示
        /// </summary>
        public static bool TakeoutBallWillShow { get; set; } = false;

        /// <summary>
        /// 现金机皮带是否有动画
        /// </summary>
        public static bool IsCashAnimation { get; set; } = true;

        /// <summary>
        /// 是否自动打印
        /// </summary>
        public static bool IsAutoPrint { get; set; } = false;

        /// <summary>
        /// 计价台取出纹银(已处理)数量
        /// </summary>
        public static string TakeProcessedCount { get; set; } = "0";

        /// <summary>
        /// 计价台取出纹银(未处理)数量
        /// </summary>
        public static string TakePickupCount { get; set; } = "0";

        /// <summary>
        /// 显示练习模式标识
        /// </summary>
        public static string Is_Show_Practice_Title { get; set; } = "0";

        /// <summary>
        /// 显示会员先付
        /// </summary>
        public static string IsVipPayFirst { get; set; } = "0";

        /// <summary>
        /// 解绑会员是否必须重充值
        /// </summary>
        public static bool Is_Recharge_Must_Vip { get; set; } = false;

        /// <summary>
        /// 解绑会员类型
        /// </summary>
        public static string PosVipType { get; set; }

        /// <summary>
        /// 是否显示会员扫码先付标帜
        /// </summary>
        public static bool IsVipFastPay { get; set; }

        /// <summary>
        /// 所读取的会员扫码先付的快捷键
        /// </summary>
        public static string VipFastPayKey { get; set; }

        /// <summary>
        /// 当前页面的业务状态
        /// </summary>
        public static BusinessType CurPageBusiness { get; set; }

        /// <summary>
        ///  logId上传
        /// </summary>
        public static string RegistryDeviceName { get; } = "DeviceMac";

        /// <summary>
        ///  设备Id
        /// </summary>
        public static string RegistryDeviceIdKey { get; } = "ClousPosDevice";

        /// <summary>
        /// 显示银联卡界面
        /// </summary>
        public static bool ShowReadCardUI
        {
            // This getter ignores every other setting and always returns true, so the read-card
            // screen is shown whatever the configuration.
            get
            {
                // Constant result: callers that test this flag always take the "show" path.
                return true;
            }
        }

        /// <summary>
        ///  是否处于练习系统
        /// </summary>
        public static bool IsPractice { get; set; }

        /// <summary>
        ///  打印模型
        /// </summary>
        public static PrinterDataModel PrinterDataModel { get; set; }

        /// <summary>
        ///  优惠券描述
        /// </summary>
        public static string CouponDesc { get; set; }

        /// <summary>
        /// 称重读数
        /// </summary>
        public static string Weight = "";

        /// <summary>
        /// 计价台使用的称重数据
        /// </summary>
        public static string PageMethod_Weight = "";

        /// <summary>
        /// 包装物重量
        /// </summary>
        public static string BoxWeight = "";

        /// <summary>
        ///  标志码重量变量
        /// </summary>
        public static bool WeightStableFlag { get; set; } = false;

        /// <summary>
        ///  Ai速查是否有搜索结果，是否为空
        /// </summary>
        public static bool IsQueryStock = false;

        /// <summary>
        ///  Ai速查是否有页面显示
        /// </summary>
        public static bool IsCashierShowWeight { get; set; } = false;

        /// <summary>
        ///  ai参数置信度
        /// </summary>
        public static double LowerConfidence { get; set; } = 10;

        /// <summary>
        ///  下限重量值
        /// </summary>
        public static double LowerRecognitionWeight { get; set; } = 10;

        /// <summary>
        ///  语音类别:0:普通话，1普通话+粤语
        /// </summary>
        public static string VoiceType { get; set; } = "0";

        /// <summary>
        /// 是否弹框显示Ai图片识别图片:0 不弹；1弹
        /// </summary>
        public static string IsShowPic { get; set; } = "0";

        /// <summary>
        ///  主机及客户端版本
        /// </summary>
        public static K.Model.Responses.HeartbeatDataModel HeartbeatData { get; set; } = new Model.Responses.HeartbeatDataModel();

        /// <summary>
        ///  下限会员充值金额
        /// </summary>
        public static string VipPayPwd { get; set; } = "0";

        /// <summary>
        ///  是否读第2张会员卡
        /// </summary>
        public static bool IsContinueReadCard { get; set; } = false;

        /// <summary>
        /// 是否持有会员卡信息
        /// </summary>
        public static bool HasCard { get; set; } = false;

        /// <summary>
        /// 是否是在计价台提交业务
        /// </summary>
        public static bool HasPreItem { get; set; } = false;


        /// <summary>
        /// ai图片匹配集合
        /// </summary>
        public static ConcurrentBag<AIMatchImage> AiMatchImages { get; set; } = new ConcurrentBag<AIMatchImage>();

        /// <summary>
        /// pos Ai图片路径
        /// </summary>
        public static string AiPicPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "aipic");

        /// <summary>
        /// sessionId
        /// </summary>
        public static string SessionId { get; set; }

        /// <summary>
        /// 可用端口号
        /// </summary>
        public static int AvaliableProtEx = 9090;
    }
}
