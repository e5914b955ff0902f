using System;
using System.Collections.Generic;

namespace K.Model.Requests
{
    /// <summary>
    /// 按商品分类获取商品入参
    /// </summary>
    public class QueryKindPreModel : QueryItemModel
    {
        /// <summary>
        /// Category filter layered on the paging, keyword and token fields inherited from
        /// QueryItemModel.
        /// </summary>
        public string kind { get; set; }
    }

    /// <summary>
    /// 商品预览
    /// </summary>
    public class QueryPreItemModel
    {
        /// <summary>
        /// The tab, tab_end, page and token fields are sent as they are; this model adds no paging
        /// rules of its own.
        /// </summary>
        public string tab { get; set; }
        public string tab_end { get; set; }
        public int page { get; set; }
        /// <summary>
        /// 应该是关键字，传空即可
        /// </summary>
        public string key { get; set; }
        public string token { get; set; }
        /// <summary>
        /// 称重助手称重返回的预览标识
        /// </summary>
        public string mode { get; set; }
        /// <summary>
        /// 是否AI模式，默认0非AI模式；1开机AI模式；2识别一次后关闭AI，3关键词触发AI
        /// </summary>
        public string is_ai { get; set; } = "0";

        /// <summary>
        /// 预览模式，默认0，cache：缓存
        /// </summary>
        public string show_mode { get; set; } = "0";
    }

    /// <summary>
    /// 商品预览折扣
    /// </summary>
    public class PreItemTabsModel
    {
        /// <summary>
        /// A preview-discount request carries only the page, the tab and the session token.
        /// </summary>
        public int page { get; set; }
        public string tab { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// 获取订单详情
    /// </summary>
    public class QueryOrderDetailModel
    {
        public string token { get; set; }
        public string order_id { get; set; }
    }

    /// <summary>
    /// 获取订单信息
    /// </summary>
    public class QueryOrderModel
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public string startTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string endTiem { get; set; }
        /// <summary>
        /// smallNum
        /// </summary>
        public string smallNum { get; set; }
        /// <summary>
        /// memberNum
        /// </summary>
        public string memberNum { get; set; }
        /// <summary>
        /// Every time and number filter here is a string, so the client does no date or number
        /// parsing before sending.
        /// </summary>
        public string token { get; set; }
    }

    /// <summary>
    /// Sales lookup keyed by id, with the session token.
    /// </summary>
    public class QuerySalesModel
    {
        /// <summary>
        /// 暂不查询
        /// </summary>
        public string id { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// 储值订单详情
    /// </summary>
    public class QueryStoreInfoModel
    {
        public string token { get; set; }
        public string order_id { get; set; }
    }

    /// <summary>
    /// 获取实时销售尾箱明细
    /// </summary>
    public class QuerySummaryModel
    {
        /// <summary>
        /// The shift-open date and the current time are both sent as strings, exactly as the caller
        /// formats them.
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 开班日期
        /// </summary>
        public string openate { get; set; }
        /// <summary>
        /// 当前日期
        /// </summary>
        public string currentTime { get; set; }
    }

    /// <summary>
    /// Member lookup by scanned or typed code; is_exact picks fuzzy or exact matching, and
    /// ic_amount is sent only for online scans.
    /// </summary>
    public class QueryVipMModel
    {
        public string token { get; set; }
        /// <summary>
        /// 码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 交易金额，在线扫码需要传入
        /// </summary>
        public string ic_amount { get; set; }
        /// <summary>
        /// 是否精确匹配（0模糊匹配1精确匹配）
        /// </summary>
        public string is_exact { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        public string code_type { get; set; }
    }


    /// <summary>
    /// Member lookup by number only, with no scene or match options.
    /// </summary>
    public class QueryVipModel
    {
        public string number { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// 付款包场储值参数
    /// </summary>
    public class RechargeRefreshModel : BaseRequestModel
    {
        /// <summary>
        /// 充值方案ID
        /// </summary>
        public string plan_id { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 0:正常储值;1退款;2:备用金补款;3:业务备用金;4:补款;5:会员激活充值;6:VIP开卡充值
        /// </summary>
        public string recharge_type { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public string recharge_amount { get; set; }

        /// <summary>
        /// 充值送的金额
        /// </summary>
        public string gift_amount { get; set; }

        /// <summary>
        /// 是否抵扣(0否1开启抵扣金额)
        /// </summary>
        public string is_deduction { get; set; }
    }

    /// <summary>
    /// One refund line, with quantity, price and amount all as strings; the client does no
    /// arithmetic on them.
    /// </summary>
    public class RefundDetailModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string code { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
        public string amount { get; set; }
        public string reason { get; set; }
        public string update_type { get; set; }
    }

    /// <summary>
    /// Starts a refund operation for the given code and card mode.
    /// </summary>
    public class RefundModel
    {
        public string token { get; set; }
        /// <summary>
        /// 退款操作
        /// </summary>
        public string operate { get; set; }
        public string code { get; set; }
        public string card_mode { get; set; }
    }

    public class RefundPayModel
    {
        public string token { get; set; }
        /// <summary>
        /// 退款操作，退款=refund，挂账扣款还款=repay
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 业务场景，消费_01，退款_02，储值转账充值_03，扣款_04，储值转账扣款_05，挂账扣款_06，
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// The card, flow and integral fields below carry values returned by the payment channel
        /// back to the server unchanged.
        /// </summary>
        public string code { get; set; }
        public string amount { get; set; }
        public string order_id { get; set; }
        /// <summary>
        /// 收料退款明细行编号
        /// </summary>
        public string line_id { get; set; }
        public string refund_order_id { get; set; }
        public string card_no { get; set; }
        public string balance { get; set; }
        public string issuer_merchant { get; set; }
        public string flow_no { get; set; }
        /// <summary>
        /// 原唯一标识[银联支付]
        /// </summary>
        public string org_flow_no { get; set; }
        /// <summary>
        /// 支付行返回的当前积分
        /// </summary>
        public string current_integral { get; set; }
        /// <summary>
        /// 支付行返回的累积积分
        /// </summary>
        public string total_integral { get; set; }
        /// <summary>
        /// 是否扫码退款
        /// </summary>
        public string is_scan { get; set; }
    }

    /// <summary>
    /// Device registration and cashier authorisation; the casing of these names is what gets
    /// serialised, so renaming any of them changes the request.
    /// </summary>
    public class RegisterModel
    {
        /// <summary>
        /// 付款设备类型
        /// </summary>
        public string Server_Type { get; set; }

        /// <summary>
        /// 付款设备名称
        /// </summary>
        public string Server_Name { get; set; }

        /// <summary>
        /// 公司编号
        /// </summary>
        public string Company_Code { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string Branch_Code { get; set; }

        /// <summary>
        /// 付款机编号
        /// </summary>
        public string Pos_Code { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        public string auth_user_code { get; set; }

        /// <summary>
        /// 授权密码
        /// </summary>
        public string auth_user_password { get; set; }

        /// <summary>
        /// 强制退出其它客户端
        /// </summary>
        public string is_force { get; set; }

        /// <summary>
        /// 授权收银员主键
        /// </summary>
        public string shop_admin_id { get; set; }
    }

    /// <summary>
    /// Member registration; inherits its common request fields from BaseRequestModel.
    /// </summary>
    public class RegisterVIPDataModel : BaseRequestModel
    {
        /// <summary>
        /// 间接还是爽约
        /// </summary>
        public string scene { get; set; }

        /// <summary>
        /// 会员类型主键
        /// </summary>
        public string category_no { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string phone { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public string birth_day { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }

        /// <summary>
        /// 身份证
        /// </summary>
        public string id_card { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vip_no { get; set; }
    }
    /// <summary>
    /// Card replacement moves a member from old_vip_no to new_vip_no.
    /// </summary>
    public class ReplaceCardModel
    {
        public string token { get; set; }
        public string old_vip_no { get; set; }
        public string new_vip_no { get; set; }
    }

    /// <summary>
    /// Per the field notes, e_change 1 marks a card change and is_refund_vip 0 marks a member
    /// refund.
    /// </summary>
    public class RefundCardVIPModel
    {
        public string token { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 换卡(1)
        /// </summary>
        public string e_change { get; set; }
        /// <summary>
        /// 退款会员(0)
        /// </summary>
        public string is_refund_vip { get; set; }
    }

    /// <summary>
    /// Reprint of an exchange order, identified by order_id.
    /// </summary>
    public class ReprintExChangeOrderModel
    {
        public string token { get; set; }
        public string order_id { get; set; }
    }

    public class ReprintRefundCardOrderModel
    {
        public string token { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// Picks which copy of the refund-card order is reprinted.
        /// </summary>
        public string reprint_type { get; set; }
    }

    /// <summary>
    /// Per the status note, the status field reports progress back: 0 refunding, 1 success, 2
    /// failure.
    /// </summary>
    public class ReprintModel
    {
        public string token { get; set; }
        public string code { get; set; }
        /// <summary>
        /// 退款冲印重印
        /// </summary>
        public string operate { get; set; }
        public string card_mode { get; set; }
        /// <summary>
        /// 收银系统退款需要上传成功状态 0-退款中 1-成功 2-失败
        /// </summary>
        public string status { get; set; }
    }

    /// <summary>
    /// The lower-case class name stands as it is; with Newtonsoft.Json only the property names
    /// affect the request.
    /// </summary>
    public class reprintStoreOrderModel
    {
        public string token { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string order_id { get; set; }
    }
    /// <summary>
    /// Host and device details sent at start-up; every value is a string, including the screen size
    /// and port.
    /// </summary>
    public class RunModel
    {
        public string Product_Id { get; set; }
        public string Product_Name { get; set; }
        public string Product_Version { get; set; }
        public string Host_Name { get; set; }
        public string Device_Id { get; set; }
        public string Host_Mac { get; set; }
        public string host_all_mac { get; set; }
        public string Host_Ip { get; set; }
        public string Screen_Width { get; set; }
        public string Screen_Height { get; set; }
        public string Device_Type { get; set; }
        public string Device_Model { get; set; }
        public string Data_Path { get; set; }
        public string Port { get; set; }
        public string Runmode { get; set; }
        public string PayEnv { get; set; }

        /// <summary>
        /// 网络测试（1外网正式 0内网正式 2外网测试 3内网测试）
        /// </summary>
        public string Test { get; set; }
    }

    /// <summary>
    /// Salesperson lookup by code.
    /// </summary>
    public class SalemanModel
    {
        public string token { get; set; }
        public string code { get; set; }
    }

    /// <summary>
    /// Generic settings call: operate names the action and req_data holds the payload as a string.
    /// </summary>
    public class SetPosModel
    {
        public string operate { get; set; }
        public string token { get; set; }
        public string req_data { get; set; }
    }

    /// <summary>
    /// Same operate and req_data shape as SetPosModel, used for printer settings.
    /// </summary>
    public class SetPrinterSettingModel
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public string operate { get; set; }
        public string token { get; set; }
        public string req_data { get; set; }
    }

    /// <summary>
    /// 客显相关设置
    /// </summary>
    public class SettingDataModel
    {
        /// <summary>
        /// 打印设备类型（1收银小票机 2厨显小票机）
        /// </summary>
        public string PrintType { get; set; }

        /// <summary>
        /// 打印机型号
        /// </summary>
        public string PrintName { get; set; }

        /// <summary>
        /// 打印设备端口号
        /// </summary>
        [Check("Print", true, CheckType.Com)]
        [Description("打印")]
        public string PrintCom { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        [Check("Print", false, CheckType.Com)]
        public string PrintComBaudRate { get; set; }

        /// <summary>
        /// 打印间隔
        /// </summary>
        public string PrintInterval { get; set; }

        /// <summary>
        /// 钱箱端口
        /// </summary>
        [Check("Box", true, CheckType.Com)]
        [Description("钱箱")]
        public string BoxPort { get; set; }

        /// <summary>
        /// 钱箱间隔
        /// </summary>
        public string CashBoxInterval { get; set; }

        /// <summary>
        /// 钱箱命令
        /// </summary>
        public string BoxCommand { get; set; }

        /// <summary>
        /// 钱箱命令
        /// </summary>
        public string BoxCommand1 { get; set; }

        /// <summary>
        /// 称类型（0：未启用 1：商超称 2：商超3：工业 4：传制动器  20：通用设备）
        /// [0：未启用 1：峰华 2：梅特勒]
        /// </summary>
        [Check("Sacle", true, CheckType.CommonValue)]
        [Description("称相关")]
        public string SacleType { get; set; }

        /// <summary>
        /// 称端口号
        /// </summary>
        [Check("Sacle", true, CheckType.Com)]
        [Description("称相关")]
        public string SacleCom { get; set; }

        /// <summary>
        /// 电子称波特我
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleBaundRate { get; set; }

        /// <summary>
        /// 电子称数据位
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleDataBits { get; set; }

        /// <summary>
        /// 电子称偶校验
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleParity { get; set; }

        /// <summary>
        /// 电子称停止位
        /// </summary>
        [Check("Sacle", false, CheckType.Com)]
        public string SacleStopBits { get; set; }

        /// <summary>
        /// 扫码枪端口号
        /// </summary>
        [Check("Scan", true, CheckType.Com)]
        [Description("扫码枪")]
        public string ScanPort { get; set; }

        /// <summary>
        /// 波特率（和称一致）
        /// </summary>
        public string ScanbaudRate { get; set; }

        /// <summary>
        /// 偶校验（和称一致）
        /// </summary>
        public string Scanparity { get; set; }

        /// <summary>
        /// 数据位（和称一致）
        /// </summary>
        public string ScandataBits { get; set; }

        /// <summary>
        /// 停止位（和称一致）
        /// </summary>
        public string ScanstopBits { get; set; }

        /// <summary>
        /// 开启读卡器0：不开，1：开
        /// </summary>
        public string IcCardSetting { get; set; }

        /// <summary>
        /// 是否关机 1:开启 0关闭
        /// </summary>
        public string IsShutdown { get; set; }

        /// <summary>
        /// 大华读卡
        /// </summary>
        [Description("读卡器")]
        public string ICCard { get; set; }
    }

    #region 开发更改

    /// <summary>
    /// 称配置
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CheckAttribute : Attribute
    {
        /// <summary>
        /// When left out, check defaults to false and checkType to CheckType.Com.
        /// </summary>
        public CheckAttribute(string type, bool check = false, CheckType checkType = CheckType.Com)
        {
            Type = type;
            Check = check;
            CheckType = checkType;
        }

        public string Type { get; set; }

        public bool Check { get; set; }

        public CheckType CheckType { get; set; }
    }

    /// <summary>
    /// 描述属性
    /// </summary>
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }
    }
    #endregion

    /// <summary>
    /// Entry for AI mode selection; ToString returns Name so list controls show the name, which is
    /// null if Name was never set.
    /// </summary>
    public class AIModel
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public string Type { get; set; }

        public bool IsUse { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// 称相关设置
    /// </summary>
    public class SettingWeightModel : BaseRequestModel
    {
        public string req_data { get; set; }

        /// <summary>
        /// 是否开启称重无需确认
        /// </summary>
        public string is_open { get; set; }

        /// <summary>
        /// 当前选中ID
        /// </summary>
        public string current { get; set; }

        /// <summary>
        /// 主应用门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 是否自动添加到购物车0:关闭 1:开启
        /// </summary>
        public string auto_add_cart { get; set; }

        /// <summary>
        /// 教学模式0:关闭 1:开启
        /// </summary>
        public string is_trial { get; set; }

        /// <summary>
        /// Ai教学模式0:关闭 1:开启
        /// </summary>
        public string is_ai_trial { get; set; }

        /// <summary>
        /// 最低置信度
        /// </summary>
        public string min_confidence { get; set; }

        /// <summary>
        /// 最低称重克重
        /// </summary>
        public string min_ident_weight { get; set; }

        /// <summary>
        /// 语音播报0:标签名称，1:销售名称
        /// </summary>
        public string voice_mode { get; set; }

        /// <summary>
        /// Ai模型数组，用于查询
        /// </summary>
        public List<AiModel> ai_list { get; set; }

        /// <summary>
        /// 显示ai图片，0关闭1开启
        /// </summary>
        public string is_show_pic { get; set; }

        /// <summary>
        /// ai_list starts as an empty list rather than null, so callers can add to it without a
        /// null check.
        /// </summary>
        public SettingWeightModel()
        {
            ai_list = new List<AiModel>();
        }
    }

    /// <summary>
    /// ai设备
    /// </summary>
    public class AiModel
    {
        /// <summary>
        /// id主键
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Ai名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// Weighing behaviour flags, all sent as strings.
    /// </summary>
    public class SettingWeightInfoModel
    {
        /// <summary>
        /// 是否连续称重0,1,2
        /// </summary>
        public string is_continuous_weighing { get; set; }

        public string is_round_up { get; set; }

        /// <summary>
        /// 联系称重间隔时间R
        /// </summary>
        public string continuous_weighing_disable { get; set; }

        /// <summary>
        /// 计量单位切换功能是否关闭
        /// </summary>
        public string is_kg_switch { get; set; }

        /// <summary>
        /// 称重频率
        /// </summary>
        public string weigh_frequency { get; set; }

        /// <summary>
        /// 称重超量提示
        /// </summary>
        public string is_weigh_load_warn { get; set; }
    }

    /// <summary>
    /// 主应用有效ai设备
    /// </summary>
    public class SettingAIValid
    {
        public List<AiModel> list { get; set; }

        /// <summary>
        /// list starts empty rather than null.
        /// </summary>
        public SettingAIValid()
        {
            list = new List<AiModel>();
        }
    }

    /// <summary>
    /// Settlement for the given date string and operation.
    /// </summary>
    public class SettlementModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string date { get; set; }
    }

    /// <summary>
    /// Shared-settings request; per the notes, any value in req_data asks for everything to be
    /// returned.
    /// </summary>
    public class ShareSettingRequestModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        /// <summary>
        /// 有字段就是全部返回
        /// </summary>
        public string req_data { get; set; }
        /// <summary>
        /// 是否忽略错误提示
        /// </summary>
        public string req_common_data { get; set; }
        /// <summary>
        /// 设置保存失败,仍然返回true并带出提示
        /// </summary>
        public string req_err_msg { get; set; }
    }

    public class StockModel
    {
        public string code { get; set; }
        public string token { get; set; }
    }

    public class SwipValidateModel
    {
        public string token { get; set; }
        public string scene { get; set; }
        public string code { get; set; }
        public string vip_no { get; set; }
    }

    /// <summary>
    /// Takeaway order list filter; every value is a string, with codes as listed on each field.
    /// </summary>
    public class TakeOrderListModel
    {
        public string token { get; set; }
        /// <summary>
        /// 所属平台 0 全部 1 三个铃铛 2美团 3饿了么 4后厨
        /// </summary>
        public string platform_id { get; set; }
        /// <summary>
        /// 搜索状态1 全部 2未完结 3已完结 4已退单
        /// </summary>
        public string search_status { get; set; }
        /// <summary>
        /// 订单状态 20.未接单 30.接单 100.已完结 1011.全额退款订单 1006.取消接单 80.骑手已到店 （后厨订单：20.等待制作 1019.可打包 1020.删除 1021.制作完成）
        /// </summary>
        public string order_status_id { get; set; }
        /// <summary>
        /// 取餐状态 0：全部 1：未取出 2：已取出
        /// </summary>
        public string pick_up_state { get; set; }
        /// <summary>
        /// 配送方式 0：全部 1：商家配送 2：顾客到店自取 3：平台配送 4：三方运力 5外卖服务处理
        /// </summary>
        public string print_type_id { get; set; }
        /// <summary>
        /// 第几页
        /// </summary>
        public string page { get; set; }
        /// <summary>
        /// 每页数量10 50 100 默认50
        /// </summary>
        public string page_size { get; set; }
        /// <summary>
        /// 关键词
        /// </summary>
        public string keyword { get; set; }
        /// <summary>
        /// scenc, start_time and end_time are sent as they are, with the spelling shown.
        /// </summary>
        public string scenc { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }
    }

    public class TakeOrdernewPrintModel
    {
        public string token { get; set; }
        /// <summary>
        /// cashit（收银）,kitchit（后厨），empty（空白） ,UnionPay（银联）
        /// </summary>
        public string operate { get; set; }
    }

    public class UnionPaySettingModel
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public string operate { get; set; }
        public string token { get; set; }
        public string req_data { get; set; }
    }

    /// <summary>
    /// Item line whose quantity and price are strings.
    /// </summary>
    public class UnionRequestModel
    {
        public string ItemNo { get; set; }
        public string ItemName { get; set; }
        public string SaleQty { get; set; }
        public string SalePrice { get; set; }
    }

    /// <summary>
    /// Member points change; type and integral are passed through as strings.
    /// </summary>
    public class VipChangeIntegralModel
    {
        public string token { get; set; }
        public string vip_no { get; set; }
        public string user_id { get; set; }
        public string type { get; set; }
        public string integral { get; set; }
        public string memo { get; set; }
    }

    public class VipModel
    {
        public string token { get; set; }
        public string vip_id { get; set; }
    }

    /// <summary>
    /// Opens a member card; password and confirm_password are both sent, and no comparison between
    /// them is made here.
    /// </summary>
    public class VipOpenCardModel
    {
        public string token { get; set; }
        public string vip_no { get; set; }
        public string password { get; set; }
        public string confirm_password { get; set; }
        public string mobile { get; set; }
        public string vip_name { get; set; }
        public string category_no { get; set; }
        public string card_number { get; set; }
    }

    public class VipPayPwdModel
    {
        public string token { get; set; }
        public string vip_no { get; set; }
        public string code { get; set; }
        public string scene { get; set; }
    }

    /// <summary>
    /// Whole-order allowance applied through operate.
    /// </summary>
    public class WholeAllowanceModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string allowance { get; set; }
    }

    /// <summary>
    /// Whole-order discount applied through operate.
    /// </summary>
    public class WholeOrderDiscountModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string discount { get; set; }
    }
    /// <summary>
    /// Selects how a CheckAttribute property is checked; Com is the default in the attribute
    /// constructor.
    /// </summary>
    public enum CheckType
    {
        Com,

        CommonValue
    }
}
