/*
 * Defines the string keys that name each shortcut-key action, grouped by screen through the prefix
 * before the underscore, such as MoreDialog_, CashierView_ or PaymentView_. Every field's value is
 * its own identifier text, produced by nameof or by a literal spelled the same way. Because
 * identifiers are unique in a class, no two keys can be equal, and a key's text changes whenever
 * its field is renamed. All members are public static string fields and there are no methods. The
 * fields are set by their initializers when the class is first accessed, then read as shared state
 * by any code that matches an action against a key. They are not readonly, so an assignment from
 * elsewhere would change the text that every later reader sees.
 */
namespace K.Core.Definition
{
    /// <summary>
    /// 快捷键定义集合
    /// </summary>
    public static class QuickKeyDefined
    {
        /// <summary>
        /// 更多-关闭
        /// </summary>

        public static string MoreDialog_Close = nameof(MoreDialog_Close);
        /// <summary>/// 更多-功能设置/// </summary>
        public static string MoreDialog_Function = nameof(MoreDialog_Function);
        /// <summary>/// 更多-特殊控制/// </summary>
        public static string MoreDialog_Special = nameof(MoreDialog_Special);
        /// <summary>/// 更多-系统选项/// </summary>
        public static string MoreDialog_System = nameof(MoreDialog_System);
        /// <summary>/// 更多-单据打印/// </summary>
        public static string MoreDialog_Documents = nameof(MoreDialog_Documents);
        /// <summary>/// 更多-会员管理/// </summary>
        public static string MoreDialog_VipManger = nameof(MoreDialog_VipManger);
        /// <summary>/// 更多-换卡/// </summary>
        public static string MoreDialog_CardChange = nameof(MoreDialog_CardChange);
        /// <summary>/// 更多-整单取消/// </summary>
        public static string MoreDialog_WholeCancel = nameof(MoreDialog_WholeCancel);
        /// <summary>/// 更多-整单折扣/// </summary>
        public static string MoreDialog_WholeDiscount = nameof(MoreDialog_WholeDiscount);
        /// <summary>/// 更多-整单折让/// </summary>
        public static string MoreDialog_OrderDiscount = nameof(MoreDialog_OrderDiscount);
        /// <summary>/// 更多-明细查看/// </summary>
        public static string MoreDialog_CheckDiscounts = nameof(MoreDialog_CheckDiscounts);
        /// <summary>/// 更多-退货/// </summary>
        public static string MoreDialog_ReturnGoods = nameof(MoreDialog_ReturnGoods);
        /// <summary>/// 更多-开钱箱/// </summary>
        public static string MoreDialog_OpenBox = nameof(MoreDialog_OpenBox);
        /// <summary>/// 更多-交班/// </summary>
        public static string MoreDialog_Class = nameof(MoreDialog_Class);
        /// <summary>/// 更多-日结/// </summary>
        public static string MoreDialog_Daily = nameof(MoreDialog_Daily);
        /// <summary>/// 更多-盘点/// </summary>
        public static string MoreDialog_Inventory = nameof(MoreDialog_Inventory);
        /// <summary>/// 更多-补打印/// </summary>
        public static string MoreDialog_Reprint = nameof(MoreDialog_Reprint);
        /// <summary>/// 更多-打印机状态查看
        /// </summary>
        public static string MoreDialog_PrinterStatus = nameof(MoreDialog_PrinterStatus);
        /// <summary>/// 更多-充值/// </summary>
        public static string MoreDialog_Recharge = nameof(MoreDialog_Recharge);
        /// <summary>/// 更多-导购/// </summary>
        public static string MoreDialog_funcSaleMan = nameof(MoreDialog_funcSaleMan);
        /// <summary>/// 更多-赠券/// </summary>
        public static string MoreDialog_ItemCoupon = nameof(MoreDialog_ItemCoupon);
        /// <summary>/// 更多-去零/// </summary>
        public static string MoreDialog_Shelling = nameof(MoreDialog_Shelling);
        /// <summary>/// 更多-抹零/// </summary>
        public static string MoreDialog_ClearZero = nameof(MoreDialog_ClearZero);
        /// <summary>/// 更多-售卡预存/// </summary>
        public static string MoreDialog_Deposit = nameof(MoreDialog_Deposit);
        /// <summary>
        /// 更多-订单查询
        /// </summary>
        public static string MoreDialog_OrderQuery = nameof(MoreDialog_OrderQuery);
        /// <summary>
        /// 更多-订单历史
        /// </summary>
        public static string MoreDialog_OrderHistory = nameof(MoreDialog_OrderHistory);
        /// <summary>
        /// 更多-外卖
        /// </summary>
        public static string MoreDialog_TakeOut = nameof(MoreDialog_TakeOut);
        /// <summary>
        /// 更多-会员管理
        /// </summary>
        public static string MoreDialog_VipManage = nameof(MoreDialog_VipManage);
        /// <summary>
        /// 更多-结账单
        /// </summary>
        public static string MoreDialog_CashBill = nameof(MoreDialog_CashBill);
        /// <summary>
        /// 更多-会员查询
        /// </summary>
        public static string MoreDialog_VipQuery = nameof(MoreDialog_VipQuery);
        /// <summary>
        /// 更多-实体卡充值
        /// </summary>
        public static string MoreDialog_VipCharge = nameof(MoreDialog_VipCharge);
        /// <summary>
        /// 更多-最小化
        /// </summary>
        public static string MoreDialog_Minimize = nameof(MoreDialog_Minimize);
        /// <summary>
        /// 更多-交接班
        /// </summary>
        public static string MoreDialog_Shift = nameof(MoreDialog_Shift);
        /// <summary>
        /// 更多-银联
        /// </summary>
        public static string MoreDialog_UnionPay = nameof(MoreDialog_UnionPay);
        /// <summary>
        /// 更多-练习
        /// </summary>
        public static string MoreDialog_Practice = nameof(MoreDialog_Practice);
        /// <summary>
        /// 更多-存取
        /// </summary>
        public static string MoreDialog_PayIn = nameof(MoreDialog_PayIn);

        /// <summary>
        /// 快捷键-会员卡内余额结算
        /// </summary>
        public static string MoreDialog_VipCreditSettle = "MoreDialog_VipCreditSettle";

        /// <summary>
        /// 快捷键-会员积分余额
        /// </summary>
        public static string MoreDialog_VipIntegralBalance = "MoreDialog_VipIntegralBalance";

        /// <summary>
        /// 快捷键-赠券
        /// </summary>
        public static string MoreDialog_GiftCoupon = "MoreDialog_GiftCoupon";

        /// <summary>
        /// 快捷键-会员录入
        /// </summary>
        public static string MoreDialog_VipRegister = "MoreDialog_VipRegister";
        /// <summary>
        /// 退出到门店选择
        /// </summary>
        public static string MoreDialog_Store = "MoreDialog_Store";

        /// <summary>
        /// 快捷键-换卡
        /// </summary>
        public static string MoreDialog_Cashs = "MoreDialog_Cashs";

        /// <summary>
        /// 快捷键-开卡
        /// </summary>
        public static string MoreDialog_VipOpenCard = "MoreDialog_VipOpenCard";

        /// <summary>
        /// 快捷键-会员积分调整
        /// </summary>
        public static string MoreDialog_VipAdjustIntegral = "MoreDialog_VipAdjustIntegral";

        /// <summary>
        /// 快捷键-IC卡切换
        /// </summary>
        public static string MoreDialog_ICCardToggle = "MoreDialog_ICCardToggle";

        /// <summary>
        /// 快捷键-会员卡信息修改
        /// </summary>
        public static string MoreDialog_VipModify = "MoreDialog_VipModify";

        /// <summary>
        /// 快捷键-补卡
        /// </summary>
        public static string MoreDialog_VipReplaceCard = "MoreDialog_VipReplaceCard";

        /// <summary>
        /// 快捷键-退卡
        /// </summary>
        public static string MoreDialog_VipRefundCard = "MoreDialog_VipRefundCard";

        /// <summary>/// 补打印-关闭/// </summary>

        public static string ReprintView_Close = nameof(ReprintView_Close);
        /// <summary>/// 补打印-查询/// </summary>
        public static string ReprintView_Query = nameof(ReprintView_Query);
        /// <summary>/// 补打印-向上翻页/// </summary>
        public static string ReprintView_UpPage = nameof(ReprintView_UpPage);
        /// <summary>/// 补打印-向下翻页/// </summary>
        public static string ReprintView_DownPage = nameof(ReprintView_DownPage);
        /// <summary>/// 补打印-打印： ///
        /// 这是列标题的
        /// 打印/// </summary>
        public static string ReprintView_PrintF1 = nameof(ReprintView_PrintF1);
        /// <summary>/// 补打印-二次券/// </summary>
        public static string ReprintView_PrintF2 = nameof(ReprintView_PrintF2);
        /// <summary>/// 补打印-结账单/// </summary>
        public static string ReprintView_PrintF3 = nameof(ReprintView_PrintF3);
        /// <summary>/// 补打印-会员充值券/// </summary>
        public static string ReprintView_PrintF4 = nameof(ReprintView_PrintF4);
        /// <summary>/// 补打印-会员开卡券/// </summary>
        public static string ReprintView_PrintF5 = nameof(ReprintView_PrintF5);
        /// <summary>/// 补打印-赠券/// </summary>
        public static string ReprintView_PrintF6 = nameof(ReprintView_PrintF6);
        /// <summary>/// 补打印-网购提货/// </summary>
        public static string ReprintView_PrintF7 = nameof(ReprintView_PrintF7);

        /// <summary>/// 补打印-读卡/// </summary>
        public static string ReprintView_ReadCard = nameof(ReprintView_ReadCard);
        /// <summary>
        /// 补打印-订单查询
        /// </summary>
        public static string ReprintView_OrderQuery = nameof(ReprintView_OrderQuery);
        /// <summary>/// 日结-关闭/// </summary>
        
        public static string SettlementDialog_Close = nameof(SettlementDialog_Close);
        /// <summary>/// 日结-日结/// </summary>
        public static string SettlementDialog_Print = nameof(SettlementDialog_Print);
        /// <summary>/// 日结-上一页/// </summary>
        public static string SettlementDialog_UpPage = nameof(SettlementDialog_UpPage);
        /// <summary>/// 日结-下一页/// </summary>
        public static string SettlementDialog_DownPage = nameof(SettlementDialog_DownPage);
        /// <summary>/// 日结-日期修改/// </summary>
        public static string SettlementDialog_UpdateDate = nameof(SettlementDialog_UpdateDate);
        /// <summary>/// 日结-返回/// </summary>
        public static string SettlementDialog_Return = nameof(SettlementDialog_Return);
        /// <summary>/// 日结-确定/// </summary>
        public static string SettlementDialog_Enter = nameof(SettlementDialog_Enter);

        /// <summary>/// 日期选择（今天-昨天-前天）/// </summary>
        public static string SettlementDateSelectKeyView_Enter = nameof(SettlementDateSelectKeyView_Enter);
        /// <summary>/// 日期选择（今天-昨天-前天）关闭      /// </summary>
        public static string SettlementDateSelectKeyView_Close = nameof(SettlementDateSelectKeyView_Close);
        /// <summary>/// 日期选择（今天-昨天-前天） 今天      /// </summary>
        public static string SettlementDateSelectKeyView_Today = nameof(SettlementDateSelectKeyView_Today);
        /// <summary>/// 日期选择（今天-昨天-前天） 昨天       /// </summary>
        public static string SettlementDateSelectKeyView_Yesterday = nameof(SettlementDateSelectKeyView_Yesterday);
        /// <summary>/// 日期选择（今天-昨天-前天） 前天       /// </summary>
        public static string SettlementDateSelectKeyView_Beforeday = nameof(SettlementDateSelectKeyView_Beforeday);
        /// <summary>/// 日期选择（今天-昨天-前天） 自定义       /// </summary>
        public static string SettlementDateSelectKeyView_Custom = nameof(SettlementDateSelectKeyView_Custom);

        /// <summary>/// 查询会员-关闭/// </summary>
        public static string QueryVipView_Close = nameof(QueryVipView_Close);
        /// <summary>/// 查询会员-查询/// </summary>
        public static string QueryVipView_Query = nameof(QueryVipView_Query);
        /// <summary>/// 查询会员-向上翻页/// </summary>
        public static string QueryVipView_UpPage = nameof(QueryVipView_UpPage);
        /// <summary>/// 查询会员-向下翻页/// </summary>
        public static string QueryVipView_DownPage = nameof(QueryVipView_DownPage);
        /// <summary>/// 查询会员-向左翻页/// </summary>
        public static string QueryVipView_LeftPage = nameof(QueryVipView_LeftPage);
        /// <summary>/// 查询会员-向右翻页/// </summary>
        public static string QueryVipView_RightPage = nameof(QueryVipView_RightPage);
        /// <summary>/// 快捷键-查询会员-切换会员信息和账户信息
        /// </summary>
        public static string QueryVipView_ShowHidePage = nameof(QueryVipView_ShowHidePage);
        /// <summary>/// 查询会员-读卡/// </summary>
        public static string QueryVipView_ReadCard = nameof(QueryVipView_ReadCard);
        /// <summary>/// 查询会员-充值/// </summary>
        public static string QueryVipView_Recharge = nameof(QueryVipView_Recharge);
        /// <summary>/// 查询会员-资料修改/// </summary>
        public static string QueryVipView_Modify = nameof(QueryVipView_Modify);
        /// <summary>/// 查询会员-续费/// </summary>
        public static string QueryVipView_Renewal = nameof(QueryVipView_Renewal);

        /// <summary>/// 快捷键-添加会员/// </summary>
        public static string QueryVipView_AddVIP = nameof(QueryVipView_AddVIP);

        /// <summary>/// 快捷键-修改会员/// </summary>
        public static string QueryVipView_ModifyVIP = nameof(QueryVipView_ModifyVIP);

        /// <summary>/// 结算会员_关闭/// </summary>
        public static string PayVipView_Close = nameof(PayVipView_Close);
        /// <summary>/// 结算会员_查询/// </summary>
        public static string PayVipView_Query = nameof(PayVipView_Query);
        /// <summary>/// 结算会员_切换查询或读卡键盘/// </summary>
        public static string PayVipView_SetFocus = nameof(PayVipView_SetFocus);

        /// <summary>/// 结算会员_向上翻页/// </summary>
        public static string PayVipView_Up = nameof(PayVipView_Up);
        /// <summary>/// 结算会员_向下翻页/// </summary>
        public static string PayVipView_Down = nameof(PayVipView_Down);
        /// <summary>/// 结算会员_向左翻页/// </summary>
        public static string PayVipView_Left = nameof(PayVipView_Left);
        /// <summary>/// 结算会员_向右翻页/// </summary>
        public static string PayVipView_Right = nameof(PayVipView_Right);
        /// <summary>/// 结算会员_修改/// </summary>
        public static string PayVipView_Edit = nameof(PayVipView_Edit);
        /// <summary>/// 结算会员_充值/// </summary>
        public static string PayVipView_Recharge = nameof(PayVipView_Recharge);
        /// <summary>/// 结算会员_会员结算/// </summary>
        public static string PayVipView_Pay = nameof(PayVipView_Pay);
        /// <summary>/// 结算会员_读卡/// </summary>
        public static string PayVipView_ReadCard = nameof(PayVipView_ReadCard);
        /// <summary>/// 结算会员_资料修改/// </summary>
        public static string PayVipView_Modify = nameof(PayVipView_Modify);
        /// <summary>/// 结算会员_续费/// </summary>
        public static string PayVipView_Renewal = nameof(PayVipView_Renewal);

        /// <summary>/// 查询优惠券-查询／ 选券/// </summary>
        public static string CouponsView_Check = nameof(CouponsView_Check);
        /// <summary>/// 查询优惠券-不可用券查询/// </summary>
        public static string CouponsView_NoUseCheck = nameof(CouponsView_NoUseCheck);
        /// <summary>/// 查询优惠券-可用/// </summary>
        public static string CouponsView_Available = nameof(CouponsView_Available);
        /// <summary>/// 查询优惠券-不可用/// </summary>
        public static string CouponsView_Unusable = nameof(CouponsView_Unusable);
        /// <summary>/// 查询优惠券-向上翻页/// </summary>
        public static string CouponsView_Up = nameof(CouponsView_Up);
        /// <summary>/// 查询优惠券-向下翻页/// </summary>
        public static string CouponsView_Down = nameof(CouponsView_Down);
        /// <summary>/// 查询优惠券-向左翻页/// </summary>
        public static string CouponsView_Left = nameof(CouponsView_Left);
        /// <summary>/// 查询优惠券-向右翻页/// </summary>
        public static string CouponsView_Right = nameof(CouponsView_Right);
        /// <summary>/// 查询优惠券-切换销售功能或F1键/// </summary>
        public static string CouponsView_SellFuncOrReset = nameof(CouponsView_SellFuncOrReset);

        /// <summary>/// 查询优惠券-是否选中/// </summary>
        public static string CouponsView_IsChecked = nameof(CouponsView_IsChecked);

        /// <summary>/// 全键盘-开启全键盘/// </summary>
        public static string InitView_OpenQuick = nameof(InitView_OpenQuick);
        /// <summary>/// 全键盘-关闭/// </summary>
        public static string InitView_Close = nameof(InitView_Close);
        /// <summary>/// 全键盘-确定/// </summary>
        public static string InitView_Ok = nameof(InitView_Ok);

        /// <summary>/// 选择商场POS系统类型-关闭/// </summary>
        public static string SetTypeView_Close = nameof(SetTypeView_Close);
        /// <summary>/// 选择商场POS系统类型-ERP/// </summary>
        public static string SetTypeView_Erp = nameof(SetTypeView_Erp);
        /// <summary>/// 选择商场POS系统类型-SAAS/// </summary>
        public static string SetTypeView_Saas = nameof(SetTypeView_Saas);

        /// <summary>/// 设置服务器窗口-关闭/// </summary>
        public static string SetServerView_Close = nameof(SetServerView_Close);
        /// <summary>/// 设置服务器窗口-确定/// </summary>
        public static string SetServerView_Ok = nameof(SetServerView_Ok);
        /// <summary>/// 设置服务器窗口-服务器地址设置/// </summary>
        public static string SetServerView_SetServer = nameof(SetServerView_SetServer);

        /// <summary>/// 设置租户号、门店、机号-关闭/// </summary>
        public static string SetMerchantView_Close = nameof(SetMerchantView_Close);
        /// <summary>/// 设置租户号、门店、机号-确定/// </summary>
        public static string SetMerchantView_Ok = nameof(SetMerchantView_Ok);
        /// <summary>/// 设置租户号、门店、机号-租户号编辑框/// </summary>
        public static string SetMerchantView_SetMerchant = nameof(SetMerchantView_SetMerchant);
        /// <summary>/// 设置租户号、门店、机号-门店编辑框/// </summary>
        public static string SetMerchantView_SetStroe = nameof(SetMerchantView_SetStroe);
        /// <summary>/// 设置租户号、门店、机号-机号编辑框/// </summary>
        public static string SetMerchantView_OpenPosId = nameof(SetMerchantView_OpenPosId);


        /// <summary>/// 设置用户名、密码-关闭/// </summary>
        public static string UserAuthView_Close = nameof(UserAuthView_Close);
        /// <summary>/// 设置用户名、密码-用户名编辑框/// </summary>
        public static string UserAuthView_SetUserName = nameof(UserAuthView_SetUserName);
        /// <summary>/// 设置用户名、密码-密码编辑框/// </summary>
        public static string UserAuthView_SetPwd = nameof(UserAuthView_SetPwd);
        /// <summary>/// 设置用户名、密码-登录/// </summary>
        public static string UserAuthView_Ok = nameof(UserAuthView_Ok);

        /// <summary>/// 收银员登录-关闭/// </summary>
        public static string LoginView_Close = nameof(LoginView_Close);
        /// <summary>/// 收银员登录-登录/// </summary>
        public static string LoginView_Ok = nameof(LoginView_Ok);
        /// <summary>/// 收银员登录-用户名编辑框/// </summary>
        public static string LoginView_SetUserName = nameof(LoginView_SetUserName);
        /// <summary>/// 收银员登录-密码编辑框/// </summary>
        public static string LoginView_SetPwd = nameof(LoginView_SetPwd);

        /// <summary>/// 收银主界面-关闭/// </summary>
        public static string CashierView_Close = nameof(CashierView_Close);
        /// <summary>/// 收银主界面-确定/// </summary>
        public static string CashierView_Ok = nameof(CashierView_Ok);
        /// <summary>/// 收银主界面-修改密码/// </summary>
        public static string CashierView_UpdatePwd = nameof(CashierView_UpdatePwd);
        /// <summary>/// 收银主界面-交班/// </summary>
        public static string CashierView_ShiftLeave = nameof(CashierView_ShiftLeave);
        /// <summary>/// 收银主界面-交接班/// </summary>
        public static string CashierView_ReLogin = nameof(CashierView_ReLogin);
        /// <summary>/// 收银主界面-最小化/// </summary>
        public static string CashierView_TopMinimize = nameof(CashierView_TopMinimize);
        /// <summary>/// 收银主界面-设置/// </summary>
        public static string CashierView_Setting = nameof(CashierView_Setting);
        /// <summary>/// 收银主界面-关于/// </summary>
        public static string CashierView_About = nameof(CashierView_About);
        /// <summary>/// 收银主界面-当前单/// </summary>
        public static string CashierView_Hand = nameof(CashierView_Hand);
        /// <summary>/// 收银主界面-查询明细/// </summary>
        public static string CashierView_QueryItem = nameof(CashierView_QueryItem);
        /// <summary>/// 收银主界面-更多功能/// </summary>
        public static string CashierView_More = nameof(CashierView_More);
        /// <summary>/// 收银主界面-数量修改/// </summary>
        public static string CashierView_UpdateNumber = nameof(CashierView_UpdateNumber);
        /// <summary>/// 收银主界面-删除明细/// </summary>
        public static string CashierView_DeleteItem = nameof(CashierView_DeleteItem);
        /// <summary>/// 收银主界面-赠送明细/// </summary>
        public static string CashierView_GiveItem = nameof(CashierView_GiveItem);
        /// <summary>/// 收银主界面-改价/// </summary>
        public static string CashierView_UpdatePrice = nameof(CashierView_UpdatePrice);
        /// <summary>/// 收银主界面-折扣/// </summary>
        public static string CashierView_Discount = nameof(CashierView_Discount);
        /// <summary>/// 收银主界面-营业员/// </summary>
        public static string CashierView_SalesMan = nameof(CashierView_SalesMan);
        /// <summary>/// 收银主界面-换货/// </summary>
        public static string CashierView_Exchange = nameof(CashierView_Exchange);
        /// <summary>/// 收银主界面-VIP/// </summary>
        public static string CashierView_Vip = nameof(CashierView_Vip);

        /// <summary>/// 收银主界面-向上/// </summary>
        public static string CashierView_Up = nameof(CashierView_Up);
        /// <summary>/// 收银主界面-向下/// </summary>
        public static string CashierView_Down = nameof(CashierView_Down);
        /// <summary>/// 收银主界面-整单删除/// </summary>
        public static string CashierView_OrderDelete = nameof(CashierView_OrderDelete);
        /// <summary>/// 收银主界面-抹零/// </summary>
        public static string CashierView_OrderDis = nameof(CashierView_OrderDis);
        /// <summary>/// 收银主界面-整单折让/// </summary>
        public static string CashierView_OrderDiscount = nameof(CashierView_OrderDiscount);
        /// <summary>/// 收银主界面-整单退单/// </summary>
        public static string CashierView_OrderReturn = nameof(CashierView_OrderReturn);
        /// <summary>/// 收银主界面-补打印/// </summary>
        public static string CashierView_OrderReprint = nameof(CashierView_OrderReprint);
        /// <summary>/// 收银主界面-查询会员/// </summary>
        public static string CashierView_VipQuery = nameof(CashierView_VipQuery);

        /// <summary>
        /// 收银主界面-实体卡充值
        /// </summary>
        public static string CashierView_VipCharge = nameof(CashierView_VipCharge);

        /// <summary>/// 收银主界面-交班/// </summary>
        public static string CashierView_SettleDuty = nameof(CashierView_SettleDuty);
        /// <summary>/// 收银主界面-日结/// </summary>
        public static string CashierView_SettleDay = nameof(CashierView_SettleDay);
        /// <summary>/// 收银主界面-盘点/// </summary>
        public static string CashierView_BatchInventory = nameof(CashierView_BatchInventory);
        /// <summary>/// 收银主界面-银联检查/// </summary>
        public static string CashierView_UnionPay = nameof(CashierView_UnionPay);
        /// <summary>/// 收银主界面-钱柜/// </summary>
        public static string CashierView_CashBox = nameof(CashierView_CashBox);
        /// <summary>/// 收银主界面-最小化/// </summary>
        public static string CashierView_Minimize = nameof(CashierView_Minimize);

        /// <summary>
        /// 收银主界面-外卖
        /// </summary>
        public static string CashierView_TakeOut = nameof(CashierView_TakeOut);

        /// <summary>
        /// 关闭打印页面
        /// </summary>
        public static string CashierView_ClosePrint = nameof(CashierView_ClosePrint);

        /// <summary>/// 收银主界面-去零/// </summary>
        public static string CashierView_Shelling = nameof(CashierView_Shelling);

        /// <summary>/// 收银主界面-抹零/// </summary>
        public static string CashierView_ClearZero = nameof(CashierView_ClearZero);

        /// <summary>/// 收银主界面-订单查询/// </summary>
        public static string CashierView_OrderQuery = nameof(CashierView_OrderQuery);

        /// <summary>/// 收银主界面-查看折扣明细/// </summary>
        public static string CashierView_CheckDiscounts = nameof(CashierView_CheckDiscounts);

        /// <summary>/// 收银主界面-赠送/// </summary>
        public static string CashierView_GiftCoupon = nameof(CashierView_GiftCoupon);

        /// <summary>/// 收银主界面-折扣选择明细页面关闭/// </summary>
        public static string CashierDiscountDetail_Esc = nameof(CashierDiscountDetail_Esc);
        /// <summary>/// 将选中的优惠券折扣信息赋值到明细上（计算）/// </summary>
        public static string CashierDiscountDetail_Ok= nameof(CashierDiscountDetail_Ok);

        /// <summary>/// 快捷键-商品数量中加/// </summary>
        public static string CashierView_HotKeyItemAdd = nameof(CashierView_HotKeyItemAdd);
        /// <summary>/// 快捷键-商品数量中减/// </summary>
        public static string CashierView_HotKeyItemSub = nameof(CashierView_HotKeyItemSub);
        /// <summary>/// 快捷键-商品数量中乘/// </summary>
        public static string CashierView_HotKeyItemMultiply = nameof(CashierView_HotKeyItemMultiply);
        /// <summary>/// 快捷键-商品数量中除/// </summary>
        public static string CashierView_HotKeyItemDivide = nameof(CashierView_HotKeyItemDivide);

        /// <summary>/// 快捷键-商品光标上移/// </summary>
        public static string CashierView_HotKeyItemPageUp = nameof(CashierView_HotKeyItemPageUp);
        /// <summary>/// 快捷键-商品光标下移/// </summary>
        public static string CashierView_HotKeyItemPageDown = nameof(CashierView_HotKeyItemPageDown);
        /// <summary>
        /// 快捷键-练习
        /// </summary>
        public static string CashierView_Practice = nameof(CashierView_Practice);
        /// <summary>
        /// 快捷键-存取
        /// </summary>
        public static string CashierView_PayIn = nameof(CashierView_PayIn);
        /// <summary>
        /// 快捷键-会员卡内余额结算
        /// </summary>
        public static string CashierView_VipCreditSettle = nameof(CashierView_VipCreditSettle);
        /// <summary>
        /// 快捷键-会员积分余额
        /// </summary>
        public static string CashierView_VipIntegralBalance = nameof(CashierView_VipIntegralBalance);
        /// <summary>
        /// 快捷键-会员录入
        /// </summary>
        public static string CashierView_VipRegister = nameof(CashierView_VipRegister);
        /// <summary>
        /// 快捷键-F12支付失败重试
        /// </summary>
        public static string CashierView_PayFail = nameof(CashierView_PayFail);
        /// <summary>
        /// 快捷键-支付查询
        /// </summary>
        public static string CashierView_PayQuery = nameof(CashierView_PayQuery);
        /// <summary>
        /// 快捷键-Ctrl+F12回写成功
        /// </summary>
        public static string CashierView_PaySuccess = nameof(CashierView_PaySuccess);

        /// <summary>
        /// 退出到选择门店界面
        /// </summary>
        public static string CashierView_Store = nameof(CashierView_Store);

        /// <summary>
        /// 快捷键-实体卡开卡
        /// </summary>
        public static string CashierView_VipOpenCard = nameof(CashierView_VipOpenCard);

        /// <summary>
        /// 快捷键-会员积分调整
        /// </summary>
        public static string CashierView_VipAdjustIntegral = nameof(CashierView_VipAdjustIntegral);
        /// <summary>
        /// 快捷键-IC卡系负切换
        /// </summary>
        public static string CashierView_Cashs = nameof(CashierView_Cashs);
        /// <summary>
        /// 快捷键-IC卡系负切换
        /// </summary>
        public static string CashierView_ICCardToggle = nameof(CashierView_ICCardToggle);
        /// <summary>
        /// 快捷键-修改会员信息
        /// </summary>
        public static string CashierView_VipModify = nameof(CashierView_VipModify);
        /// <summary>
        /// 快捷键-手动更新
        /// </summary>
        public static string CashierView_Upgrade = nameof(CashierView_Upgrade);
        /// <summary>
        /// 快捷键-交接班
        /// </summary>
        public static string CashierView_Login = nameof(CashierView_Login);
        /// <summary>
        /// 快捷键-换卡
        /// </summary>
        public static string CashierView_ChangeCard = nameof(CashierView_ChangeCard);
        /// <summary>
        /// 快捷键-退卡
        /// </summary>
        public static string CashierView_RefundCard = nameof(CashierView_RefundCard);
        /// <summary>
        /// 快捷键-付快
        /// </summary>
        public static string CashierView_VipFastPay = nameof(CashierView_VipFastPay);

        /// <summary>/// 选类选单-确定/// </summary>
        public static string ItemClsAndItemView_Ok = nameof(ItemClsAndItemView_Ok);
        /// <summary>/// 选类选单-关闭/// </summary>
        public static string ItemClsAndItemView_Esc = nameof(ItemClsAndItemView_Esc);


        /// <summary>/// 商品修改-关闭/// </summary>
        public static string ModifySaleItemView_Close = nameof(ModifySaleItemView_Close);
        /// <summary>/// 商品修改-数量修改/// </summary>
        public static string ModifySaleItemView_UpdateNumber = nameof(ModifySaleItemView_UpdateNumber);
        /// <summary>/// 商品修改-删除明细/// </summary>
        public static string ModifySaleItemView_DelItem = nameof(ModifySaleItemView_DelItem);
        /// <summary>/// 商品修改-赠送明细/// </summary>
        public static string ModifySaleItemView_GiveItem = nameof(ModifySaleItemView_GiveItem);
        /// <summary>/// 商品修改-改价/// </summary>
        public static string ModifySaleItemView_UpdatePrice = nameof(ModifySaleItemView_UpdatePrice);
        /// <summary>/// 商品修改-折扣/// </summary>
        public static string ModifySaleItemView_Dis = nameof(ModifySaleItemView_Dis);
        /// <summary>/// 商品修改-营业员/// </summary>
        public static string ModifySaleItemView_SaleMan = nameof(ModifySaleItemView_SaleMan);
        /// <summary>/// 商品修改-换货/// </summary>
        public static string ModifySaleItemView_Exchange = nameof(ModifySaleItemView_Exchange);
        /// <summary>/// 商品修改-数量增加输入栏-关闭/// </summary>
        public static string ModifySaleItemAddNumberView_Close = nameof(ModifySaleItemAddNumberView_Close);
        /// <summary>/// 商品修改-数量增加输入栏-确定/// </summary>
        public static string ModifySaleItemAddNumberView_Enter = nameof(ModifySaleItemAddNumberView_Enter);

        /// <summary>/// 挂单-关闭/// </summary>
        public static string HoldView_Close = nameof(HoldView_Close);
        /// <summary>/// 挂单-向上翻页/// </summary>
        public static string HoldView_Up = nameof(HoldView_Up);
        /// <summary>/// 挂单-向下翻页/// </summary>
        public static string HoldView_Down = nameof(HoldView_Down);
        /// <summary>/// 挂单-向左翻页/// </summary>
        public static string HoldView_Left = nameof(HoldView_Left);
        /// <summary>/// 挂单-向右 翻页/// </summary>
        public static string HoldView_Right = nameof(HoldView_Right);
        /// <summary>/// 挂单-挂单/// </summary>
        public static string HoldView_Restore = nameof(HoldView_Restore);
        /// <summary>/// 挂单-明细 上/// </summary>
        public static string HoldView_DetailUp = nameof(HoldView_DetailUp);
        /// <summary>/// 挂单-明细 下/// </summary>
        public static string HoldView_DetailDown = nameof(HoldView_DetailDown);

        /// <summary>
        /// 查询明细-关闭
        /// </summary>
        public static string QueryItemView_Close = nameof(QueryItemView_Close);
        /// <summary>
        /// 查询明细-确定
        /// </summary>
        public static string QueryItemView_Ok = nameof(QueryItemView_Ok);
        /// <summary>
        /// 查询明细-显示状态
        /// </summary>
        public static string QueryItemView_SetViewState = nameof(QueryItemView_SetViewState);
        /// <summary>
        /// 查询明细-上
        /// </summary>
        public static string QueryItemView_Up = nameof(QueryItemView_Up);
        /// <summary>
        /// 查询明细-下
        /// </summary>
        public static string QueryItemView_Down = nameof(QueryItemView_Down);
        /// <summary>
        /// 查询明细-左
        /// </summary>
        public static string QueryItemView_Left = nameof(QueryItemView_Left);
        /// <summary>
        /// 查询明细-右
        /// </summary>
        public static string QueryItemView_Right = nameof(QueryItemView_Right);
        /// <summary>
        /// 查询明细-库存
        /// </summary>
        public static string QueryItemView_Stock = nameof(QueryItemView_Stock);

        /// <summary>
        /// 退货方式-关闭
        /// </summary>
        public static string RefundTypeView_Close = nameof(RefundTypeView_Close);
        /// <summary>
        /// 退货方式-确定
        /// </summary>
        public static string RefundTypeView_Ok = nameof(RefundTypeView_Ok);
        /// <summary>
        /// 退货方式-上
        /// </summary>
        public static string RefundTypeView_Up = nameof(RefundTypeView_Up);
        /// <summary>
        /// 退货方式-下
        /// </summary>
        public static string RefundTypeView_Down = nameof(RefundTypeView_Down);

        /// <summary>
        /// 退货查询-取消
        /// </summary>
        public static string RefundQueryView_Close = nameof(RefundQueryView_Close);
        /// <summary>
        /// 退货查询-查询
        /// </summary>
        public static string RefundQueryView_QueryOk = nameof(RefundQueryView_QueryOk);
        /// <summary>
        /// 退货查询-返回
        /// </summary>
        public static string RefundQueryView_Return = nameof(RefundQueryView_Return);
        /// <summary>
        /// 退货查询-编辑框切换
        /// </summary>
        public static string RefundQueryView_KeyBorderSwitch = nameof(RefundQueryView_KeyBorderSwitch);
        /// <summary>
        /// 退货查询-上
        /// </summary>
        public static string RefundQueryView_Up = nameof(RefundQueryView_Up);
        /// <summary>
        /// 退货查询-下
        /// </summary>
        public static string RefundQueryView_Down = nameof(RefundQueryView_Down);
        /// <summary>
        /// 退货查询-收款方式头部上
        /// </summary>
        public static string RefundQueryView_PayListUp = nameof(RefundQueryView_PayListUp);
        /// <summary>
        /// 退货查询-收款方式头部下
        /// </summary>
        public static string RefundQueryView_PayListDown = nameof(RefundQueryView_PayListDown);
        /// <summary>
        /// 退货查询-退货确定
        /// </summary>
        public static string RefundQueryView_ReturnOk = nameof(RefundQueryView_ReturnOk);
        /// <summary>
        /// 退货查询-读卡
        /// </summary>
        public static string RefundQueryView_ReadCard = nameof(RefundQueryView_ReadCard);

        /// <summary>
        /// 退货商品界面-查询
        /// </summary>
        public static string RefundItemListView_QueryOk = nameof(RefundItemListView_QueryOk);
        /// <summary>
        /// 退货商品界面-关闭
        /// </summary>
        public static string RefundItemListView_Close = nameof(RefundItemListView_Close);
        /// <summary>
        /// 退货商品界面-显示详情
        /// </summary>
        public static string RefundItemListView_ShowDetail = nameof(RefundItemListView_ShowDetail);
        /// <summary>
        /// 退货商品界面-商品上翻页
        /// </summary>
        public static string RefundItemListView_ListUp = nameof(RefundItemListView_ListUp);
        /// <summary>
        /// 退货商品界面-商品下翻页
        /// </summary>
        public static string RefundItemListView_ListDown = nameof(RefundItemListView_ListDown);
        /// <summary>
        /// 退货商品界面-退货
        /// </summary>
        public static string RefundItemListView_Return = nameof(RefundItemListView_Return);
        /// <summary>
        /// 退货商品界面-増加数量
        /// </summary>
        public static string RefundItemListView_QtyAdd = nameof(RefundItemListView_QtyAdd);
        /// <summary>
        /// 退货商品界面-减少数量
        /// </summary>
        public static string RefundItemListView_QtySub = nameof(RefundItemListView_QtySub);
        /// <summary>
        /// 退货商品界面-文字替换
        /// </summary>
        public static string RefundItemListView_SelectTxt = nameof(RefundItemListView_SelectTxt);

        /// <summary>
        /// 退货商品详情-确定
        /// </summary>
        public static string RefundGoodDetailView_Ok = nameof(RefundGoodDetailView_Ok);
        /// <summary>
        /// 退货商品详情-获取焦点
        /// </summary>
        public static string RefundGoodDetailView_GetFocuse = nameof(RefundGoodDetailView_GetFocuse);
        /// <summary>
        /// 退货商品详情-关闭
        /// </summary>
        public static string RefundGoodDetailView_Close = nameof(RefundGoodDetailView_Close);
        /// <summary>
        /// 退货商品详情-切换价格输入焦点
        /// </summary>
        public static string RefundGoodDetailView_SelectPrice = nameof(RefundGoodDetailView_SelectPrice);
        /// <summary>
        /// 退货商品详情-切换数量输入焦点
        /// </summary>
        public static string RefundGoodDetailView_SelectQty = nameof(RefundGoodDetailView_SelectQty);
        /// <summary>
        /// 退货商品详情-切换原因输入焦点
        /// </summary>
        public static string RefundGoodDetailView_SelectReason = nameof(RefundGoodDetailView_SelectReason);
        /// <summary>
        /// 退货商品详情-切换金额输入焦点
        /// </summary>
        public static string RefundGoodDetailView_SelectAmt = nameof(RefundGoodDetailView_SelectAmt);
        /// <summary>
        /// 退货商品详情-数量加
        /// </summary>
        public static string RefundGoodDetailView_AddQty = nameof(RefundGoodDetailView_AddQty);
        /// <summary>
        /// 退货商品详情-数量减
        /// </summary>
        public static string RefundGoodDetailView_SubQty = nameof(RefundGoodDetailView_SubQty);
        /// <summary>
        /// 退货商品详情-原因清除
        /// </summary>
        public static string RefundGoodDetailView_DelReason = nameof(RefundGoodDetailView_DelReason);
        /// <summary>
        /// 退货商品详情-左摁键
        /// </summary>
        public static string RefundGoodDetailView_Left = nameof(RefundGoodDetailView_Left);
        /// <summary>
        /// 退货商品详情-上摁键
        /// </summary>
        public static string RefundGoodDetailView_Up = nameof(RefundGoodDetailView_Up);
        /// <summary>
        /// 退货商品详情-右摁键
        /// </summary>
        public static string RefundGoodDetailView_Right = nameof(RefundGoodDetailView_Right);
        /// <summary>
        /// 退货商品详情-下摁键
        /// </summary>
        public static string RefundGoodDetailView_Down = nameof(RefundGoodDetailView_Down);


        /// <summary>
        /// 退货支付界面-支付方式选择
        /// </summary>
        public static string RefundPayView_Pay = nameof(RefundPayView_Pay);
        /// <summary>
        /// 退货支付界面-现金支付快捷键F1
        /// </summary>
        public static string RefundPayView_Pay_F1 = nameof(RefundPayView_Pay_F1);
        /// <summary>
        /// 退货支付界面-返回
        /// </summary>
        public static string RefundPayView_Esc = nameof(RefundPayView_Esc);
        /// <summary>
        /// 退货支付界面-左
        /// </summary>
        public static string RefundPayView_Left = nameof(RefundPayView_Left);
        /// <summary>
        /// 退货支付界面-右
        /// </summary>
        public static string RefundPayView_Right = nameof(RefundPayView_Right);
        /// <summary>
        /// 退货支付界面-修改金额
        /// </summary>
        public static string RefundPayView_EditPay = nameof(RefundPayView_EditPay);
        /// <summary>
        /// 退货支付界面-完成修改金额
        /// </summary>
        public static string RefundPayView_EditComplete = nameof(RefundPayView_EditComplete);
        /// <summary>
        /// 退货支付界面-删除支付
        /// </summary>
        public static string RefundPayView_DelPay = nameof(RefundPayView_DelPay);
        /// <summary>
        /// 退货支付界面-支付方式上1
        /// </summary>
        public static string RefundPayView_Up = nameof(RefundPayView_Up);
        /// <summary>
        /// 退货支付界面-支付方式下1
        /// </summary>
        public static string RefundPayView_Down = nameof(RefundPayView_Down);


        /// <summary>
        /// 支付界面-支付方式选择
        /// </summary>
        public static string PaymentView_Pay = nameof(PaymentView_Pay);
        /// <summary>
        /// 支付界面-返回
        /// </summary>
        public static string PaymentView_Close = nameof(PaymentView_Close);
        /// <summary>
        /// 支付界面-左
        /// </summary>
        public static string PaymentView_Left = nameof(PaymentView_Left);
        /// <summary>
        /// 支付界面-右
        /// </summary>
        public static string PaymentView_Right = nameof(PaymentView_Right);
        /// <summary>
        /// 支付界面-修改金额
        /// </summary>
        public static string PaymentView_EditPay = nameof(PaymentView_EditPay);
        /// <summary>
        /// 支付界面-完成修改金额
        /// </summary>
        public static string PaymentView_EditComplete = nameof(PaymentView_EditComplete);
        /// <summary>
        /// 支付界面-删除支付
        /// </summary>
        public static string PaymentView_DelPay = nameof(PaymentView_DelPay);
        /// <summary>
        /// 支付界面-支付方式上
        /// </summary>
        public static string PaymentView_Up = nameof(PaymentView_Up);
        /// <summary>
        /// 支付界面-支付方式下
        /// </summary>
        public static string PaymentView_Down = nameof(PaymentView_Down);

        /// <summary>
        /// 赠券支付-确定
        /// </summary>
        public static string GiftPayView_Ok = nameof(GiftPayView_Ok);
        /// <summary>
        /// 赠券支付-返回
        /// </summary>
        public static string GiftPayView_Close = nameof(GiftPayView_Close);
        /// <summary>
        /// 赠券支付-会员卡号
        /// </summary>
        public static string GiftPayView_Vip = nameof(GiftPayView_Vip);

        /// <summary>
        /// 自定义支付-确定
        /// </summary>
        public static string CustomPayView_Ok = nameof(CustomPayView_Ok);
        /// <summary>
        /// 自定义支付-返回
        /// </summary>
        public static string CustomPayView_Close = nameof(CustomPayView_Close);

        /// <summary>
        /// 银行卡支付-确定
        /// </summary>
        public static string BankPayView_Ok = nameof(BankPayView_Ok);
        /// <summary>
        /// 银行卡支付-返回
        /// </summary>
        public static string BankPayView_Close = nameof(BankPayView_Close);

        /// <summary>
        /// 嘻嘟支付-确定
        /// </summary>
        public static string XddPayView_Ok = nameof(XddPayView_Ok);
        /// <summary>
        /// 嘻嘟支付-返回
        /// </summary>
        public static string XddPayView_Close = nameof(XddPayView_Close);

        /// <summary>
        /// 消费券支付-查询
        /// </summary>
        public static string VoucherView_Query = nameof(VoucherView_Query);
        /// <summary>
        /// 消费券支付-确定
        /// </summary>
        public static string VoucherView_Ok = nameof(VoucherView_Ok);
        /// <summary>
        /// 消费券支付-返回
        /// </summary>
        public static string VoucherView_Close = nameof(VoucherView_Close);
        /// <summary>
        /// 消费券支付-抖音券
        /// </summary>
        public static string VoucherView_DouYin = nameof(VoucherView_DouYin);
        /// <summary>
        /// 消费券支付-新美大券
        /// </summary>
        public static string VoucherView_XinMeiDa = nameof(VoucherView_XinMeiDa);
        /// <summary>
        /// 消费券支付-口碑券
        /// </summary>
        public static string VoucherView_KouBei = nameof(VoucherView_KouBei);
        /// <summary>
        /// 消费券支付-快手券
        /// </summary>
        public static string VoucherView_KuaiShou = nameof(VoucherView_KuaiShou);



        /// <summary>
        /// 支付等待-取消
        /// </summary>
        public static string PayWaitDialog_Cancel = nameof(PayWaitDialog_Cancel);
        /// <summary>
        /// 支付超时-查询订单状态
        /// </summary>
        public static string PayTimeoutDialog_QueryPay = nameof(PayTimeoutDialog_QueryPay);
        /// <summary>
        /// 支付超时-支付成功
        /// </summary>
        public static string PayTimeoutDialog_PaySuccess = nameof(PayTimeoutDialog_PaySuccess);
        /// <summary>
        /// 支付超时-支付失败
        /// </summary>
        public static string PayTimeoutDialog_PayFail = nameof(PayTimeoutDialog_PayFail);

        /// <summary>
        /// 会员充值-取消
        /// </summary>
        public static string RechargeView_Close = nameof(RechargeView_Close);
        /// <summary>
        /// 会员充值-确定
        /// </summary>
        public static string RechargeView_OkOperate = nameof(RechargeView_OkOperate);
        /// <summary>
        /// 会员充值-查询输入 
        /// </summary>
        public static string RechargeView_Check = nameof(RechargeView_Check);
        /// <summary>
        /// 会员充值-选择框 
        /// </summary>
        public static string RechargeView_SelectTxt = nameof(RechargeView_SelectTxt);
        /// <summary>
        /// 会员充值-放大显示列表的详情
        /// </summary>
        public static string RechargeView_ShowDetail = nameof(RechargeView_ShowDetail);
        /// <summary>
        /// 会员充值-下
        /// </summary>
        public static string RechargeView_Down = nameof(RechargeView_Down);
        /// <summary>
        /// 会员充值-上
        /// </summary>
        public static string RechargeView_Up = nameof(RechargeView_Up);
        /// <summary>
        /// 会员充值-获取焦点随机金额输入框（根据充值额度类型）
        /// </summary>
        public static string RechargeView_SetFocusGiving = nameof(RechargeView_SetFocusGiving);
        /// <summary>
        /// 会员充值-读卡
        /// </summary>
        public static string RechargeView_ReadCard = nameof(RechargeView_ReadCard);
        /// <summary>
        /// 会员充值-选择右侧列表
        /// </summary>
        public static string RechargeView_Negative = nameof(RechargeView_Negative);

        /// <summary>
        /// 套餐充值详情-关闭
        /// </summary>
        public static string PlanDetailsView_Close = nameof(PlanDetailsView_Close);
        /// <summary>
        /// 套餐充值详情-确认
        /// </summary>
        public static string PlanDetailsView_Ok = nameof(PlanDetailsView_Ok);

        /// <summary>
        /// 会员查询-取消
        /// </summary>
        public static string QueryVipNewView_Close = nameof(QueryVipNewView_Close);
        /// <summary>
        /// 会员查询-确定
        /// </summary>
        public static string QueryVipNewView_Ok = nameof(QueryVipNewView_Ok);
        /// <summary>
        /// 会员查询-上
        /// </summary>
        public static string QueryVipNewView_Up = nameof(QueryVipNewView_Up);
        /// <summary>
        /// 会员查询-下
        /// </summary>
        public static string QueryVipNewView_Down = nameof(QueryVipNewView_Down);
        /// <summary>
        /// 会员查询-切换查询键盘方式 
        /// </summary>
        public static string QueryVipNewView_KeyborderSwitch = nameof(QueryVipNewView_KeyborderSwitch);
        /// <summary>
        /// 会员查询-读卡
        /// </summary>
        public static string QueryVipNewView_ReadCard = nameof(QueryVipNewView_ReadCard);


        /// <summary>
        /// 会员充值成功-关闭
        /// </summary>
        public static string RechargeSuccessView_Close = nameof(RechargeSuccessView_Close);
        /// <summary>
        /// 会员充值成功-打印充值单
        /// </summary>
        public static string RechargeSuccessView_PrintBill = nameof(RechargeSuccessView_PrintBill);
        /// <summary>
        /// 会员充值成功-重复打印/
        /// </summary>
        public static string RechargeSuccessView_RepeatPrint = nameof(RechargeSuccessView_RepeatPrint);


        /// <summary>
        /// 充值-支付界面-支付方式选择
        /// </summary>
        public static string RechargePaymentView_Pay = nameof(RechargePaymentView_Pay);
        /// <summary>
        /// 充值-支付界面-返回
        /// </summary>
        public static string RechargePaymentView_Close = nameof(RechargePaymentView_Close);
        /// <summary>
        /// 充值-支付界面-左
        /// </summary>
        public static string RechargePaymentView_Left = nameof(RechargePaymentView_Left);
        /// <summary>
        /// 充值-支付界面-右
        /// </summary>
        public static string RechargePaymentView_Right = nameof(RechargePaymentView_Right);
        /// <summary>
        /// 充值-支付界面-修改金额
        /// </summary>
        public static string RechargePaymentView_EditPay = nameof(RechargePaymentView_EditPay);
        /// <summary>
        /// 充值-支付界面-完成修改金额
        /// </summary>
        public static string RechargePaymentView_EditComplete = nameof(RechargePaymentView_EditComplete);
        /// <summary>
        /// 充值-支付界面-删除支付
        /// </summary>
        public static string RechargePaymentView_DelPay = nameof(RechargePaymentView_DelPay);
        /// <summary>
        /// 充值-支付界面-支付方式上
        /// </summary>
        public static string RechargePaymentView_Up = nameof(RechargePaymentView_Up);
        /// <summary>
        /// 充值-支付界面-支付方式下
        /// </summary>
        public static string RechargePaymentView_Down = nameof(RechargePaymentView_Down);
        /// <summary>
        /// 充值-支付-金额输入-上
        /// </summary>
        public static string VipPayListEditDialog_Up = nameof(VipPayListEditDialog_Up);
        /// <summary>
        /// 充值-支付-金额输入-下
        /// </summary>
        public static string VipPayListEditDialog_Down = nameof(VipPayListEditDialog_Down);
        /// <summary>
        /// 充值-支付-金额输入-保存
        /// </summary>
        public static string VipPayListEditDialog_Save = nameof(VipPayListEditDialog_Save);
        /// <summary>
        /// 充值-支付-金额输入-关闭
        /// </summary>
        public static string VipPayListEditDialog_Close = nameof(VipPayListEditDialog_Close);
        /// <summary>
        /// 充值-支付-金额输入-支付
        /// </summary>
        public static string VipPayListEditDialog_Pay = nameof(VipPayListEditDialog_Pay);
        /// <summary>
        /// 充值-支付-金额输入-删除
        /// </summary>
        public static string VipPayListEditDialog_Del = nameof(VipPayListEditDialog_Del);

        /// <summary>
        /// 续费-取消
        /// </summary>
        public static string PaidVipView_Close = nameof(PaidVipView_Close);
        /// <summary>
        /// 续费-支付
        /// </summary>
        public static string PaidVipView_Pay = nameof(PaidVipView_Pay);
        /// <summary>
        /// 续费-向上
        /// </summary>
        public static string PaidVipView_Up = nameof(PaidVipView_Up);
        /// <summary>
        /// 续费-向下
        /// </summary>
        public static string PaidVipView_Down = nameof(PaidVipView_Down);
        /// <summary>
        /// 续费-详情
        /// </summary>
        public static string PaidVipView_Detail = nameof(PaidVipView_Detail);
        /// <summary>
        /// 续费确认-取消
        /// </summary>
        public static string PaidVipDetailView_Close = nameof(PaidVipDetailView_Close);
        /// <summary>
        /// 续费确认-确认
        /// </summary>
        public static string PaidVipDetailView_Ok = nameof(PaidVipDetailView_Ok);
        /// <summary>
        /// 续费成功-打印
        /// </summary>
        public static string PaidVipSuccessView_Print = nameof(PaidVipSuccessView_Print);
        /// <summary>
        /// 续费成功-确定
        /// </summary>
        public static string PaidVipSuccessView_Return = nameof(PaidVipSuccessView_Return);

        /// <summary>/// 消费券支付失败-退出/// </summary>
        public static string VoucherPayFailView_Close = nameof(VoucherPayFailView_Close);
        /// <summary>/// 消费券支付失败-确认/// </summary>
        public static string VoucherPayFailView_Sure = nameof(VoucherPayFailView_Sure);

        /// <summary>
        /// Opens the BatchInventoryBrowseView group, whose fields carry no summary text. The value
        /// is exactly "BatchInventoryBrowseView_Close", 30 characters, because nameof returns the
        /// simple identifier without the class name QuickKeyDefined in front.
        /// </summary>
        public static string BatchInventoryBrowseView_Close = nameof(BatchInventoryBrowseView_Close);
        /// <summary>
        /// Key text "BatchInventoryBrowseView_Switch". Default string equality in .NET is ordinal
        /// and case-sensitive, so code comparing that way would not treat
        /// "batchinventorybrowseview_switch" as this key.
        /// </summary>
        public static string BatchInventoryBrowseView_Switch = nameof(BatchInventoryBrowseView_Switch);
        /// <summary>
        /// Nothing in this field holds a day count; the value is only the text
        /// "BatchInventoryBrowseView_Today". Today, Yesterday, Sevendays and Thirtydays are four
        /// separate fields with four distinct strings.
        /// </summary>
        public static string BatchInventoryBrowseView_Today = nameof(BatchInventoryBrowseView_Today);
        /// <summary>
        /// Shares its suffix with SettlementDateSelectKeyView_Yesterday higher up. The two keys
        /// never collide because the screen prefix is part of each value.
        /// </summary>
        public static string BatchInventoryBrowseView_Yesterday = nameof(BatchInventoryBrowseView_Yesterday);
        /// <summary>
        /// The suffix is written Sevendays as one word with a lower-case d, and that exact casing
        /// is what the value holds.
        /// </summary>
        public static string BatchInventoryBrowseView_Sevendays = nameof(BatchInventoryBrowseView_Sevendays);
        /// <summary>
        /// Value "BatchInventoryBrowseView_Thirtydays". Like the other keys it comes from a
        /// compile-time nameof constant, so the order in which these fields are declared has no
        /// effect on any value.
        /// </summary>
        public static string BatchInventoryBrowseView_Thirtydays = nameof(BatchInventoryBrowseView_Thirtydays);
        /// <summary>
        /// Draft and Complete form a pair of distinct keys for this screen. Neither value is built
        /// from the other.
        /// </summary>
        public static string BatchInventoryBrowseView_Draft = nameof(BatchInventoryBrowseView_Draft);
        /// <summary>
        /// Distinct from BatchInventoryDetailView_Complete further down. The suffix is the same but
        /// the prefix differs, so a test for this key does not match the detail screen's key.
        /// </summary>
        public static string BatchInventoryBrowseView_Complete = nameof(BatchInventoryBrowseView_Complete);
        /// <summary>
        /// Value "BatchInventoryBrowseView_Add". Renaming this field with a refactoring tool also
        /// changes the text, so any key text stored outside the code under the old name would no
        /// longer equal it.
        /// </summary>
        public static string BatchInventoryBrowseView_Add = nameof(BatchInventoryBrowseView_Add);
        /// <summary>
        /// The direction words Up, Down, Left and Right recur in many groups of this class, such as
        /// PayInView, CashGoodsView and StoreRevenueView. Each is a separate field, so matching one
        /// screen's Up never depends on another screen's.
        /// </summary>
        public static string BatchInventoryBrowseView_Up = nameof(BatchInventoryBrowseView_Up);
        /// <summary>
        /// Value "BatchInventoryBrowseView_Down" is 29 characters: 24 for the prefix, one for the
        /// underscore and four for Down.
        /// </summary>
        public static string BatchInventoryBrowseView_Down = nameof(BatchInventoryBrowseView_Down);
        /// <summary>
        /// Left and Right sit beside Up and Down, giving this browse screen all four directions.
        /// BatchInventoryDetailView below defines only Up and Down.
        /// </summary>
        public static string BatchInventoryBrowseView_Left = nameof(BatchInventoryBrowseView_Left);
        public static string BatchInventoryBrowseView_Right = nameof(BatchInventoryBrowseView_Right);
        /// <summary>
        /// Last key of the browse group. Its value is "BatchInventoryBrowseView_CheckStatus", with
        /// capital C and S exactly as declared.
        /// </summary>
        public static string BatchInventoryBrowseView_CheckStatus = nameof(BatchInventoryBrowseView_CheckStatus);

        /// <summary>
        /// Opens the BatchInventorySelectView group of five keys: Close plus the four directions.
        /// This class defines no Ok or Enter key for it.
        /// </summary>
        public static string BatchInventorySelectView_Close = nameof(BatchInventorySelectView_Close);
        /// <summary>
        /// Value "BatchInventorySelectView_Up". The Select prefix differs from Browse only in its
        /// middle word. Because comparison uses the full text, the two screens' Up keys are
        /// unrelated.
        /// </summary>
        public static string BatchInventorySelectView_Up = nameof(BatchInventorySelectView_Up);
        /// <summary>
        /// "BatchInventorySelectView_Down" is 29 characters, the same length as
        /// BatchInventoryBrowseView_Down because Select and Browse both have six letters. Equal
        /// length does not make the strings equal.
        /// </summary>
        public static string BatchInventorySelectView_Down = nameof(BatchInventorySelectView_Down);
        public static string BatchInventorySelectView_Left = nameof(BatchInventorySelectView_Left);
        public static string BatchInventorySelectView_Right = nameof(BatchInventorySelectView_Right);

        /// <summary>
        /// Opens the BatchInventoryDetailView group. Several suffixes, including QueryItem,
        /// UpdateNumber, DeleteItem, OrderDelete, Up and Down, repeat those of the CashierView
        /// group. Every value carries its own prefix, so a key from one group never equals a key
        /// from the other.
        /// </summary>
        public static string BatchInventoryDetailView_Close = nameof(BatchInventoryDetailView_Close);
        /// <summary>
        /// Sure is the confirm suffix in this group and in VoucherPayFailView, where other groups
        /// use Ok, OK or Enter. The text differs per field, so callers must name this exact field.
        /// </summary>
        public static string BatchInventoryDetailView_Sure = nameof(BatchInventoryDetailView_Sure);
        /// <summary>
        /// Value "BatchInventoryDetailView_QueryItem" is a different string from
        /// "CashierView_QueryItem" and from BatchInventoryBrowseView's keys.
        /// </summary>
        public static string BatchInventoryDetailView_QueryItem = nameof(BatchInventoryDetailView_QueryItem);
        /// <summary>
        /// Uses the same spelling as CashierView_UpdateNumber and ModifySaleItemView_UpdateNumber.
        /// The three keys share only the part after the underscore.
        /// </summary>
        public static string BatchInventoryDetailView_UpdateNumber = nameof(BatchInventoryDetailView_UpdateNumber);
        /// <summary>
        /// DeleteItem matches the CashierView spelling, while ModifySaleItemView uses DelItem.
        /// Nothing in this class requires related keys to share a suffix.
        /// </summary>
        public static string BatchInventoryDetailView_DeleteItem = nameof(BatchInventoryDetailView_DeleteItem);
        /// <summary>
        /// Up and Down in the detail group are independent of BatchInventoryBrowseView_Up and
        /// BatchInventorySelectView_Up. Each of the three BatchInventory prefixes has its own
        /// direction keys.
        /// </summary>
        public static string BatchInventoryDetailView_Up = nameof(BatchInventoryDetailView_Up);
        public static string BatchInventoryDetailView_Down = nameof(BatchInventoryDetailView_Down);
        /// <summary>
        /// OrderDelete and DeleteItem are two different keys in this group, and neither value
        /// matches the other under equality.
        /// </summary>
        public static string BatchInventoryDetailView_OrderDelete = nameof(BatchInventoryDetailView_OrderDelete);
        /// <summary>
        /// Reading a static field first runs the class's field initializers, so this returns its
        /// full text even if it is the first member touched. It is null only if some code has
        /// assigned null to it.
        /// </summary>
        public static string BatchInventoryDetailView_Complete = nameof(BatchInventoryDetailView_Complete);

        /// <summary>/// 手动上传窗口-关闭/// </summary>
        public static string OrderUploadDialog_Close = nameof(OrderUploadDialog_Close);
        /// <summary>/// 手动上传窗口-切换外卖订单/// </summary>
        public static string OrderUploadDialog_Change = nameof(OrderUploadDialog_Change);

        /// <summary>/// 订单查询窗口-关闭/// </summary>
        public static string OrderInquiryDialog_Close = nameof(OrderInquiryDialog_Close);
        /// <summary>/// 订单查询窗口-切换外卖订单/// </summary>
        public static string OrderInquiryDialog_Change = nameof(OrderInquiryDialog_Change);
        /// <summary>/// 订单查询窗口-上一页/// </summary>
        public static string OrderInquiryDialog_Up = nameof(OrderInquiryDialog_Up);
        /// <summary>/// 订单查询窗口-下一页/// </summary>
        public static string OrderInquiryDialog_Down = nameof(OrderInquiryDialog_Down);
        /// <summary>/// 订单查询窗口-零售历史单/// </summary>
        public static string OrderInquiryDialog_Reatil = nameof(OrderInquiryDialog_Reatil);
        /// <summary>/// 订单查询窗口-充值历史单/// </summary>
        public static string OrderInquiryDialog_Cz = nameof(OrderInquiryDialog_Cz);
        /// <summary>
        /// 订单查询窗口-手动同步
        /// </summary>
        public static string OrderInquiryDialog_Sync = nameof(OrderInquiryDialog_Sync);
        /// <summary>
        /// 订单查询窗口-售卡预存订单
        /// </summary>
        public static string OrderInquiryDialog_Store = nameof(OrderInquiryDialog_Store);
        /// <summary>/// 订单查询窗口-查看单据详情/// </summary>
        public static string OrderInquiryDialog_Detail = nameof(OrderInquiryDialog_Detail);
        /// <summary>/// 订单查询窗口-补打印/// </summary>
        public static string OrderInquiryDialog_Reprint = nameof(OrderInquiryDialog_Reprint);
        /// <summary>/// 订单查询窗口-退货/// </summary>
        public static string OrderInquiryDialog_Return = nameof(OrderInquiryDialog_Return);
        /// <summary>
        /// 订单查询窗口-返回
        /// </summary>
        public static string OrderInquiryDialog_BackCharge = nameof(OrderInquiryDialog_BackCharge);
        /// <summary>
        /// 订单查询窗口-开始同步
        /// </summary>
        public static string OrderInquiryDialog_StartSync = nameof(OrderInquiryDialog_StartSync);
        /// <summary>
        /// 订单查询窗口-同步记录
        /// </summary>
        public static string OrderInquiryDialog_SyncRecord = nameof(OrderInquiryDialog_SyncRecord);
        /// <summary>
        /// 订单查询窗口-读卡
        /// </summary>
        public static string OrderInquiryDialog_ReadCard = nameof(OrderInquiryDialog_ReadCard);

        /// <summary>
        /// 零售历史详情界面-退货
        /// </summary>
        public static string OrderRetailDetailsView_ReturnGoods = nameof(OrderRetailDetailsView_ReturnGoods);
        /// <summary>
        /// 售卡预存详情界面-关闭
        /// </summary>
        public static string OrderStoreDetailsView_Return = nameof(OrderStoreDetailsView_Return);
        /// <summary>
        /// 零售历史详情界面-补打印
        /// </summary>
        public static string OrderRetailDetailsView_Reprint = nameof(OrderRetailDetailsView_Reprint);
        /// <summary>
        /// 欠款还款详情界面-补打印
        /// </summary>
        public static string OrderDebtRepaymentDetailsView_Reprint = nameof(OrderDebtRepaymentDetailsView_Reprint);
        /// <summary>
        /// 欠款还款详情界面-关闭
        /// </summary>
        public static string OrderDebtRepaymentDetailsView_Close = nameof(OrderDebtRepaymentDetailsView_Close);
        /// <summary>
        /// 售卡预存详情界面-补打印
        /// </summary>
        public static string OrderStoreDetailsView_Reprint = nameof(OrderStoreDetailsView_Reprint);
        /// <summary>
        /// 充值历史详情界面-补打印
        /// </summary>
        public static string OrderRechargeDetailsView_Reprint = nameof(OrderRechargeDetailsView_Reprint);
        /// <summary>
        /// 充值历史详情界面-根据开卡订单号补卡
        /// </summary>
        public static string OrderRechargeDetailsView_BackChange = nameof(OrderRechargeDetailsView_BackChange);
        /// <summary>
        /// 换卡历史详情界面-补打印
        /// </summary>
        public static string OrderExChangeOrderDetailsView_Reprint = nameof(OrderExChangeOrderDetailsView_Reprint);
        /// <summary>
        /// 退卡详情界面-补打印
        /// </summary>
        public static string OrderRefundCardDetailsView_Reprint = nameof(OrderRefundCardDetailsView_Reprint);

        /// <summary>
        /// 数量取整窗口-确定
        /// </summary>
        public static string RoundUpView_OK = nameof(RoundUpView_OK);
        /// <summary>
        /// 数量取整窗口-取消
        /// </summary>
        public static string RoundUpView_Cancel = nameof(RoundUpView_Cancel);

        /// <summary>/// 预置单-关闭/// </summary>
        public static string PresetItemDialog_Close = nameof(PresetItemDialog_Close);
        /// <summary>/// 预置单-确定/// </summary>
        public static string PresetItemDialog_Ok = nameof(PresetItemDialog_Ok);
        /// <summary>/// 预置单-显示状态/// </summary>
        public static string PresetItemDialog_SetViewState = nameof(PresetItemDialog_SetViewState);
        /// <summary>/// 预置单-上/// </summary>
        public static string PresetItemDialog_Up = nameof(PresetItemDialog_Up);
        /// <summary>/// 预置单-下/// </summary>
        public static string PresetItemDialog_Down = nameof(PresetItemDialog_Down);
        /// <summary>/// 预置单-库存/// </summary>
        public static string PresetItemDialog_Stock = nameof(PresetItemDialog_Stock);

        /// <summary>/// 交接班-确定/// </summary>
        public static string ModifyPayPasswordView_Ok = nameof(ModifyPayPasswordView_Ok);
        /// <summary>/// 交接班-关闭/// </summary>
        public static string ModifyPayPasswordView_Close = nameof(ModifyPayPasswordView_Close);
        /// <summary>/// 交接班-密码输入框/// </summary>
        public static string ModifyPayPasswordView_Old = nameof(ModifyPayPasswordView_Old);
        /// <summary>/// 交接班-新密码输入框/// </summary>
        public static string ModifyPayPasswordView_New = nameof(ModifyPayPasswordView_New);
        /// <summary>/// 交接班-确认密码输入框/// </summary>
        public static string ModifyPayPasswordView_Verify = nameof(ModifyPayPasswordView_Verify);

        /// <summary>/// 修改密码-确定/// </summary>
        public static string ModifyPwdView_Ok = nameof(ModifyPwdView_Ok);
        /// <summary>/// 修改密码-关闭/// </summary>
        public static string ModifyPwdView_Close = nameof(ModifyPwdView_Close);
        /// <summary>/// 修改密码-密码输入框/// </summary>
        public static string ModifyPwdView_Old = nameof(ModifyPwdView_Old);
        /// <summary>/// 修改密码-新密码输入框/// </summary>
        public static string ModifyPwdView_New = nameof(ModifyPwdView_New);
        /// <summary>/// 修改密码-确认密码输入框/// </summary>
        public static string ModifyPwdView_Verify = nameof(ModifyPwdView_Verify);

        /// <summary>/// 零-关闭/// </summary>
        public static string GiveDialog_Close = nameof(GiveDialog_Close);
        /// <summary>/// 零-确定/// </summary>
        public static string GiveDialog_Ok = nameof(GiveDialog_Ok);
        /// <summary>/// 零-保存/// </summary>
        public static string GiveDialog_Save = nameof(GiveDialog_Save);
        /// <summary>/// 零-切换折让方式/// </summary>
        public static string GiveDialog_Change = nameof(GiveDialog_Change);
        /// <summary>/// 零-折让状态/// </summary>
        public static string GiveDialog_State = nameof(GiveDialog_State);
        /// <summary>/// 零-上/// </summary>
        public static string GiveDialog_Up = nameof(GiveDialog_Up);
        /// <summary>/// 零-下/// </summary>
        public static string GiveDialog_Down = nameof(GiveDialog_Down);
        /// <summary>/// 零-増加/// </summary>
        public static string GiveDialog_AddItem = nameof(GiveDialog_AddItem);
        /// <summary>/// 零-减少/// </summary>
        public static string GiveDialog_SubItem = nameof(GiveDialog_SubItem);

        /// <summary>
        /// GiftCouponView has two keys. They are separate from MoreDialog_GiftCoupon and
        /// CashierView_GiftCoupon, which are single keys in other groups.
        /// </summary>
        public static string GiftCouponView_Close = nameof(GiftCouponView_Close);
        /// <summary>
        /// Value "GiftCouponView_OK" with upper-case K. Hand-built text "GiftCouponView_Ok" would
        /// not equal it under the default case-sensitive comparison.
        /// </summary>
        public static string GiftCouponView_OK = nameof(GiftCouponView_OK);

        /// <summary>
        /// Opens the ModifyPosView group. Besides Close and Ok, it has three keys with the suffixes
        /// SetPos, SetUser and SetPwd.
        /// </summary>
        public static string ModifyPosView_Close = nameof(ModifyPosView_Close);
        /// <summary>
        /// Value "ModifyPosView_Ok" with lower-case k, unlike GiftCouponView_OK just above.
        /// </summary>
        public static string ModifyPosView_Ok = nameof(ModifyPosView_Ok);
        /// <summary>
        /// SetPos, SetUser and SetPwd are three different strings, so code can tell each one apart.
        /// </summary>
        public static string ModifyPosView_SetPos = nameof(ModifyPosView_SetPos);
        /// <summary>
        /// SetUser here, whereas UserAuthView and LoginView use SetUserName. The suffixes differ as
        /// well as the prefixes.
        /// </summary>
        public static string ModifyPosView_SetUser = nameof(ModifyPosView_SetUser);
        /// <summary>
        /// UserAuthView_SetPwd and LoginView_SetPwd share this suffix; the prefix keeps the three
        /// values distinct.
        /// </summary>
        public static string ModifyPosView_SetPwd = nameof(ModifyPosView_SetPwd);

        /// <summary>
        /// Opens the StoreRevenueView group, where only Up and Down have summaries. SetNext is a
        /// separate key from StoreRevenueAndExpenditureDetailsView_Next further down.
        /// </summary>
        public static string StoreRevenueView_SetNext = nameof(StoreRevenueView_SetNext);
        /// <summary>/// 门店收付详细方向-上/// </summary>
        public static string StoreRevenueView_Up = nameof(StoreRevenueView_Up);
        /// <summary>/// 门店收付详细方向-下/// </summary>
        public static string StoreRevenueView_Down = nameof(StoreRevenueView_Down);
        /// <summary>
        /// Left and Right complete the four directions for this group. "StoreRevenueView_Left" is
        /// 21 characters: 16 for the prefix, one for the underscore and four for Left.
        /// </summary>
        public static string StoreRevenueView_Left = nameof(StoreRevenueView_Left);
        /// <summary>
        /// Value "StoreRevenueView_Right" is 22 characters, one more than Left.
        /// </summary>
        public static string StoreRevenueView_Right = nameof(StoreRevenueView_Right);

        /// <summary>
        /// Opens the StoreRevenueAndExpenditureDetailsView group, which has the longest prefix in
        /// the class. A 37-character prefix, the underscore and Close give
        /// "StoreRevenueAndExpenditureDetailsView_Close" 43 characters.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Close = nameof(StoreRevenueAndExpenditureDetailsView_Close);
        /// <summary>
        /// This is a static field, not a const, so its text is read at run time rather than copied
        /// into other assemblies when they are compiled.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Ok = nameof(StoreRevenueAndExpenditureDetailsView_Ok);
        /// <summary>
        /// Next is a separate key from StoreRevenueView_SetNext, and neither value is derived from
        /// the other.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Next = nameof(StoreRevenueAndExpenditureDetailsView_Next);
        /// <summary>
        /// Distinct from StoreRevenueView_Left even though both prefixes begin with "StoreRevenue".
        /// A StartsWith("StoreRevenueView") test would not match this key, because this prefix
        /// continues with "And".
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Left = nameof(StoreRevenueAndExpenditureDetailsView_Left);
        public static string StoreRevenueAndExpenditureDetailsView_Right = nameof(StoreRevenueAndExpenditureDetailsView_Right);

        /// <summary>
        /// Price, Qty, Amt and Mark form four keys in a row. RefundGoodDetailView has the related
        /// keys SelectPrice, SelectQty and SelectAmt, which are different strings.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Price = nameof(StoreRevenueAndExpenditureDetailsView_Price);
        /// <summary>
        /// Qty stands alone as a suffix only in this group. RefundItemListView and
        /// RefundGoodDetailView combine it into QtyAdd, QtySub, AddQty, SubQty and SelectQty.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Qty = nameof(StoreRevenueAndExpenditureDetailsView_Qty);
        public static string StoreRevenueAndExpenditureDetailsView_Amt = nameof(StoreRevenueAndExpenditureDetailsView_Amt);
        /// <summary>
        /// Mark is the suffix of this one key only; no other field in the class uses it.
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Mark = nameof(StoreRevenueAndExpenditureDetailsView_Mark);
        /// <summary>
        /// The SystemKey suffix also appears in VipCardOpenView, VipIntegrAldjustView and
        /// VipCardOpenYoushuView. Each prefix makes it a separate value, here
        /// "StoreRevenueAndExpenditureDetailsView_SystemKey".
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_SystemKey = nameof(StoreRevenueAndExpenditureDetailsView_SystemKey);

        /// <summary>
        /// Opens the ExchangeTypeView group: Close, Ok, Up and Down, the same four suffixes as
        /// RefundTypeView earlier in the class.
        /// </summary>
        public static string ExchangeTypeView_Close = nameof(ExchangeTypeView_Close);
        /// <summary>
        /// Lower-case k here, while ExchangeGoodsView below uses OK. The two spellings give
        /// distinct keys.
        /// </summary>
        public static string ExchangeTypeView_Ok = nameof(ExchangeTypeView_Ok);
        /// <summary>
        /// ExchangeGoodsView has no Up or Down key, so these two belong only to the type screen.
        /// </summary>
        public static string ExchangeTypeView_Up = nameof(ExchangeTypeView_Up);
        public static string ExchangeTypeView_Down = nameof(ExchangeTypeView_Down);

        /// <summary>
        /// Opens the ExchangeGoodsView group, whose six keys include both Return and ReutnOK. The
        /// values keep the identifiers' spelling as written, so "ExchangeGoodsView_ReutnOK" is the
        /// exact text to match.
        /// </summary>
        public static string ExchangeGoodsView_Return = nameof(ExchangeGoodsView_Return);
        /// <summary>
        /// Upper-case OK, in the same group as Close and Return.
        /// </summary>
        public static string ExchangeGoodsView_OK = nameof(ExchangeGoodsView_OK);
        public static string ExchangeGoodsView_Close = nameof(ExchangeGoodsView_Close);
        public static string ExchangeGoodsView_Change = nameof(ExchangeGoodsView_Change);
        /// <summary>
        /// KeyBorderSwitch with a capital B, as in RefundQueryView_KeyBorderSwitch. QueryVipNewView
        /// and QueryVIPSmallView use KeyborderSwitch with a lower-case b, so their values differ in
        /// that letter too.
        /// </summary>
        public static string ExchangeGoodsView_KeyBorderSwitch = nameof(ExchangeGoodsView_KeyBorderSwitch);
        /// <summary>
        /// ExchangeGoodsView_OK and ExchangeGoodsView_ReutnOK both exist, so code that tests for
        /// one does not also match the other.
        /// </summary>
        public static string ExchangeGoodsView_ReutnOK = nameof(ExchangeGoodsView_ReutnOK);

        /// <summary>
        /// Opens the QueryGoodsItemView group. Return, ReturnOk and OK are three distinct keys; OK
        /// and ReturnOk differ in the case of the k as well as in their words.
        /// </summary>
        public static string QueryGoodsItemView_Return = nameof(QueryGoodsItemView_Return);

        /// <summary>
        /// "QueryGoodsItemView_Close" and CashGoodsView_Close below share only the word Goods in
        /// their prefixes.
        /// </summary>
        public static string QueryGoodsItemView_Close = nameof(QueryGoodsItemView_Close);

        /// <summary>
        /// Compared with "ExchangeGoodsView_ReutnOK" above, this value
        /// "QueryGoodsItemView_ReturnOk" differs in prefix, in suffix spelling and in case.
        /// </summary>
        public static string QueryGoodsItemView_ReturnOk = nameof(QueryGoodsItemView_ReturnOk);

        /// <summary>
        /// QuerySelect is a key of its own. Up, Down, PageListUp and PageListDown are four distinct
        /// keys even though they use only two direction words.
        /// </summary>
        public static string QueryGoodsItemView_QuerySelect = nameof(QueryGoodsItemView_QuerySelect);
        /// <summary>
        /// "QueryGoodsItemView_Up" is 21 characters, the same length as "QueryGoodsItemView_OK" at
        /// the end of the group, because both suffixes have two letters.
        /// </summary>
        public static string QueryGoodsItemView_Up = nameof(QueryGoodsItemView_Up);
        public static string QueryGoodsItemView_Down = nameof(QueryGoodsItemView_Down);

        /// <summary>
        /// PageListUp and PageListDown also appear in CashGoodsView. Like the other shared
        /// suffixes, they become different values once prefixed.
        /// </summary>
        public static string QueryGoodsItemView_PageListUp = nameof(QueryGoodsItemView_PageListUp);
        public static string QueryGoodsItemView_PageListDown = nameof(QueryGoodsItemView_PageListDown);

        /// <summary>
        /// Spelled KeyBorderSwitch with a capital B, matching ExchangeGoodsView and
        /// RefundQueryView.
        /// </summary>
        public static string QueryGoodsItemView_KeyBorderSwitch = nameof(QueryGoodsItemView_KeyBorderSwitch);
        /// <summary>
        /// Last key of the group, "QueryGoodsItemView_OK": 18 characters of prefix, one underscore
        /// and two for OK, 21 in all.
        /// </summary>
        public static string QueryGoodsItemView_OK = nameof(QueryGoodsItemView_OK);

        /// <summary>
        /// Opens the CashGoodsView group: Close, Return, Up, Down, PageListUp and PageListDown.
        /// This class defines no confirm key for it.
        /// </summary>
        public static string CashGoodsView_Close = nameof(CashGoodsView_Close);

        public static string CashGoodsView_Return = nameof(CashGoodsView_Return);

        /// <summary>
        /// Up and Down are separate from PageListUp and PageListDown just below, following the same
        /// pattern as QueryGoodsItemView.
        /// </summary>
        public static string CashGoodsView_Up = nameof(CashGoodsView_Up);
        public static string CashGoodsView_Down = nameof(CashGoodsView_Down);

        public static string CashGoodsView_PageListUp = nameof(CashGoodsView_PageListUp);
        public static string CashGoodsView_PageListDown = nameof(CashGoodsView_PageListDown);

        /// <summary>
        /// 输入会员号码
        /// </summary>
        public static string VipQueryShortView_Close = nameof(VipQueryShortView_Close);

        /// <summary>
        /// 输入会员号码 确定
        /// </summary>
        public static string VipQueryShortView_Ok = nameof(VipQueryShortView_Ok);

        /// <summary>
        /// 输入会员号码 读卡
        /// </summary>
        public static string VipQueryShortView_Read = nameof(VipQueryShortView_Read);

        /// <summary>
        /// Opens the VipCardOpenView group. It has both Enter and Ok as two different values, so a
        /// test for one does not match the other.
        /// </summary>
        public static string VipCardOpenView_Close = nameof(VipCardOpenView_Close);
        public static string VipCardOpenView_Enter = nameof(VipCardOpenView_Enter);

        public static string VipCardOpenView_Ok = nameof(VipCardOpenView_Ok);

        /// <summary>
        /// Change here is a separate key from VipCardOpenYoushuView_Change and
        /// VipIntegrAldjustView_Change, which follow.
        /// </summary>
        public static string VipCardOpenView_Change = nameof(VipCardOpenView_Change);
        public static string VipCardOpenView_SystemKey = nameof(VipCardOpenView_SystemKey);

        /// <summary>
        /// Opens the VipIntegrAldjustView group. The prefix is written exactly as the identifiers
        /// spell it, and that spelling is part of the text of all seven keys.
        /// </summary>
        public static string VipIntegrAldjustView_Close = nameof(VipIntegrAldjustView_Close);
        public static string VipIntegrAldjustView_Enter = nameof(VipIntegrAldjustView_Enter);

        public static string VipIntegrAldjustView_Ok = nameof(VipIntegrAldjustView_Ok);

        /// <summary>
        /// Read is also a suffix in VipQueryShortView, ChangeCardView and other groups, with a
        /// distinct value for each prefix.
        /// </summary>
        public static string VipIntegrAldjustView_Read = nameof(VipIntegrAldjustView_Read);
        /// <summary>
        /// Next also occurs in StoreRevenueAndExpenditureDetailsView_Next, which is a separate
        /// value.
        /// </summary>
        public static string VipIntegrAldjustView_Next = nameof(VipIntegrAldjustView_Next);

        public static string VipIntegrAldjustView_Change = nameof(VipIntegrAldjustView_Change);
        public static string VipIntegrAldjustView_SystemKey = nameof(VipIntegrAldjustView_SystemKey);

        /// <summary>
        /// Opens the VipCardOpenYoushuView group. It repeats VipCardOpenView's Close, Enter, Ok,
        /// Change and SystemKey and adds SeleceCategory. The two groups never share a value because
        /// their prefixes differ by the inserted word.
        /// </summary>
        public static string VipCardOpenYoushuView_Close = nameof(VipCardOpenYoushuView_Close);
        public static string VipCardOpenYoushuView_Enter = nameof(VipCardOpenYoushuView_Enter);

        public static string VipCardOpenYoushuView_Ok = nameof(VipCardOpenYoushuView_Ok);

        public static string VipCardOpenYoushuView_Change = nameof(VipCardOpenYoushuView_Change);

        /// <summary>
        /// Value "VipCardOpenYoushuView_SeleceCategory", kept with the identifier's spelling.
        /// </summary>
        public static string VipCardOpenYoushuView_SeleceCategory = nameof(VipCardOpenYoushuView_SeleceCategory);
        public static string VipCardOpenYoushuView_SystemKey= nameof(VipCardOpenYoushuView_SystemKey);

        /// <summary>
        /// Opens ChangeICardTypeView: Close, Ok, Up and Down, the same set of suffixes as
        /// ExchangeTypeView.
        /// </summary>
        public static string ChangeICardTypeView_Close = nameof(ChangeICardTypeView_Close);

        public static string ChangeICardTypeView_Ok = nameof(ChangeICardTypeView_Ok);
                
        public static string ChangeICardTypeView_Up = nameof(ChangeICardTypeView_Up);
        /// <summary>
        /// MoreDialog_ICCardToggle and CashierView_ICCardToggle write ICCard, while this prefix
        /// writes ICard. Each value keeps its own spelling.
        /// </summary>
        public static string ChangeICardTypeView_Down = nameof(ChangeICardTypeView_Down);

        /// <summary>
        /// Opens ReadICardNoChangeView. Change, ChangeReadIC and ChangeICsEnter all begin with
        /// Change but are three separate values. A StartsWith test on
        /// "ReadICardNoChangeView_Change" would also match the other two; an equality test would
        /// not.
        /// </summary>
        public static string ReadICardNoChangeView_Close = nameof(ReadICardNoChangeView_Close);
        /// <summary>
        /// "ReadICardNoChangeView_Change" is 28 characters: 21 for the prefix, one for the
        /// underscore and six for Change.
        /// </summary>
        public static string ReadICardNoChangeView_Change = nameof(ReadICardNoChangeView_Change);

        public static string ReadICardNoChangeView_ChangeReadIC = nameof(ReadICardNoChangeView_ChangeReadIC);

        public static string ReadICardNoChangeView_ChangeICsEnter = nameof(ReadICardNoChangeView_ChangeICsEnter);

        /// <summary>
        /// Opens ReadICardQueryView with Close, Read and Enter, the same three suffixes used by
        /// VipCardNoCheckView and QueryVIPSmallView below.
        /// </summary>
        public static string ReadICardQueryView_Close = nameof(ReadICardQueryView_Close);

        /// <summary>
        /// Declaration order carries no meaning for the values; Read appearing before Enter changes
        /// nothing about either string.
        /// </summary>
        public static string ReadICardQueryView_Read = nameof(ReadICardQueryView_Read);
        public static string ReadICardQueryView_Enter = nameof(ReadICardQueryView_Enter);

        /// <summary>
        /// Opens the PayInView group. "PayInView_PayIn" is the start of "PayInView_PayInNew", so
        /// only whole-string equality tells those two keys apart.
        /// </summary>
        public static string PayInView_Enter = nameof(PayInView_Enter);

        public static string PayInView_PayIn = nameof(PayInView_PayIn);
        public static string PayInView_PayInNew = nameof(PayInView_PayInNew);

        public static string PayInView_Close = nameof(PayInView_Close);

        /// <summary>
        /// These four direction keys belong to PayInView. CashierView_PayIn and MoreDialog_PayIn
        /// elsewhere in the class are different keys.
        /// </summary>
        public static string PayInView_Up = nameof(PayInView_Up);
        public static string PayInView_Down = nameof(PayInView_Down);
        public static string PayInView_Left = nameof(PayInView_Left);
        public static string PayInView_Right = nameof(PayInView_Right);

        /// <summary>
        /// Opens the ChangeCardView group of six keys. ShowOldCard and ShowNewCard are two values
        /// that differ only in Old versus New.
        /// </summary>
        public static string ChangeCardView_Close = nameof(ChangeCardView_Close);
        public static string ChangeCardView_Read = nameof(ChangeCardView_Read);
        /// <summary>
        /// ShowOldCard and ShowNewCard are both 26 characters: 14 for the prefix, one underscore
        /// and eleven for the suffix. Length alone cannot separate them.
        /// </summary>
        public static string ChangeCardView_ShowOldCard = nameof(ChangeCardView_ShowOldCard);
        public static string ChangeCardView_ShowNewCard = nameof(ChangeCardView_ShowNewCard);
        /// <summary>
        /// Enter and OKChangeCard are two distinct keys in this group.
        /// </summary>
        public static string ChangeCardView_Enter = nameof(ChangeCardView_Enter);
        /// <summary>
        /// The suffix begins with OK in capitals; the value is "ChangeCardView_OKChangeCard".
        /// </summary>
        public static string ChangeCardView_OKChangeCard = nameof(ChangeCardView_OKChangeCard);

        /// <summary>
        /// VipCardOpenView_Close above differs in the middle word, so that key and
        /// "VipCardNoCheckView_Close" are unrelated.
        /// </summary>
        public static string VipCardNoCheckView_Close = nameof(VipCardNoCheckView_Close);
        /// <summary>
        /// VipQueryShortView uses the same Read suffix, while QueryVipView uses ReadCard. The
        /// values differ in prefix and, for ReadCard, in suffix as well.
        /// </summary>
        public static string VipCardNoCheckView_Read = nameof(VipCardNoCheckView_Read);
        public static string VipCardNoCheckView_Enter = nameof(VipCardNoCheckView_Enter);

        /// <summary>
        /// Opens the QueryVIPSmallView group, whose prefix writes VIP in capitals, unlike
        /// QueryVipNewView and QueryVipView. Under exact comparison, "QueryVIPSmallView_Up" and a
        /// hand-written "QueryVipSmallView_Up" are not equal.
        /// </summary>
        public static string QueryVIPSmallView_Close = nameof(QueryVIPSmallView_Close);
        public static string QueryVIPSmallView_Read = nameof(QueryVIPSmallView_Read);
        public static string QueryVIPSmallView_Enter = nameof(QueryVIPSmallView_Enter);

        /// <summary>
        /// QueryVipNewView_Up and QueryVipNewView_Down earlier in the class are separate values
        /// from these two.
        /// </summary>
        public static string QueryVIPSmallView_Up = nameof(QueryVIPSmallView_Up);
        public static string QueryVIPSmallView_Down = nameof(QueryVIPSmallView_Down);
        /// <summary>
        /// Lower-case b in KeyborderSwitch, as in QueryVipNewView_KeyborderSwitch.
        /// </summary>
        public static string QueryVIPSmallView_KeyborderSwitch = nameof(QueryVIPSmallView_KeyborderSwitch);

        /// <summary>
        /// Opens the VipInfoChangeView group of six keys. The group has Enter but no Ok key in this
        /// class.
        /// </summary>
        public static string VipInfoChangeView_Close = nameof(VipInfoChangeView_Close);
        public static string VipInfoChangeView_Enter = nameof(VipInfoChangeView_Enter);
        public static string VipInfoChangeView_Change = nameof(VipInfoChangeView_Change);
        public static string VipInfoChangeView_RechargeBalance = nameof(VipInfoChangeView_RechargeBalance);
        /// <summary>
        /// EChange differs from Change by its leading E, so the two are separate values.
        /// </summary>
        public static string VipInfoChangeView_EChange = nameof(VipInfoChangeView_EChange);
        /// <summary>
        /// RePrint has a capital P, while the order detail keys earlier use Reprint. String
        /// equality treats "VipInfoChangeView_RePrint" and "VipInfoChangeView_Reprint" as
        /// different.
        /// </summary>
        public static string VipInfoChangeView_RePrint = nameof(VipInfoChangeView_RePrint);

        /// <summary>
        /// Opens VipGiftVerificationView with two keys, Enter and Verification. This class defines
        /// no Close key for the group.
        /// </summary>
        public static string VipGiftVerificationView_Enter = nameof(VipGiftVerificationView_Enter);
        /// <summary>
        /// Verification is a suffix used by this one key only; the value is
        /// "VipGiftVerificationView_Verification".
        /// </summary>
        public static string VipGiftVerificationView_Verification = nameof(VipGiftVerificationView_Verification);

        /// <summary>
        /// PosSaveView has only a Close key here. "PosSaveView_Close" is 17 characters: eleven for
        /// the prefix, one underscore and five for Close.
        /// </summary>
        public static string PosSaveView_Close = nameof(PosSaveView_Close);


        /// <summary>
        /// Opens the ShowMessageView group of Ok, Cancel and Save. Cancel is the dismiss suffix
        /// here and in PayWaitDialog and RoundUpView, where many groups use Close.
        /// </summary>
        public static string ShowMessageView_Ok = nameof(ShowMessageView_Ok);
        /// <summary>
        /// Distinct from PayWaitDialog_Cancel and RoundUpView_Cancel despite the shared suffix.
        /// </summary>
        public static string ShowMessageView_Cancel = nameof(ShowMessageView_Cancel);
        /// <summary>
        /// Last field in the class. Declaring a new key with nameof rather than a literal keeps its
        /// value equal to its identifier even after a rename.
        /// </summary>
        public static string ShowMessageView_Save = nameof(ShowMessageView_Save);
    }
}
