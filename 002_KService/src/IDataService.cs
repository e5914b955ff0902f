using K.Model.Requests;
using K.Model.Responses;
using System;
using System.Collections.Generic;

namespace K.Service
{
    /// <summary>
    /// Client-side contract for every server call the point-of-sale makes. Nearly every member
    /// returns Response&lt;T&gt;, so callers check the wrapped result rather than catching
    /// exceptions for business failures. Most calls take the session token, either directly or
    /// inside a model.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// Declared before all other members. Callers are expected to run it before using the
        /// service, but the interface itself does not enforce that order.
        /// </summary>
        void Init();
        #region 运行程序
        /// <summary>
        /// 用户运行
        /// </summary>
        /// <param name="path">更新程序路径</param>
        /// <param name="runModel">更新数据包</param>
        /// <returns></returns>
        Response<object> UserRun(String path, RunModel runModel);
        #endregion

        #region TCP服务
        /// <summary>
        /// 开启TCP服务
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="callBack">接收数据事件</param>
        void StartService(int port, Action<String> callBack);
        /// <summary>
        /// 关闭TCP服务
        /// </summary>
        void StopService();
        #endregion

        #region 用户登录
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="loginModel"></param>
        /// <returns></returns>
        Response<LoginDataModel> UserLogin(LoginModel loginModel);
        /// <summary>
        /// 用户登出
        /// </summary>
        /// <returns></returns>
        Response<object> UserStop();
        /// <summary>
        /// 用户收银登录后验证
        /// </summary>
        /// <returns></returns>
        Response<RestartDataModel> AfterLoginValid();

        /// <summary>
        /// 用户同步
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> UserSync(String token);
        /// <summary>
        /// 心跳
        /// </summary>
        /// <returns></returns>
        Response<HeartbeatDataModel> UserHeartbeat();
        /// <summary>
        /// 获取升级程序
        /// </summary>
        /// <returns></returns>
        Response<UpgradeData> Upgrade(String is_main);
        /// <summary>
        /// 用户升级
        /// </summary>
        /// <returns></returns>
        Response<object> UserUpgrade(String token);
        #endregion
        #region 程序更新
        /// <summary>
        /// 机器注册
        /// </summary>
        /// <param name="registerModel"></param>
        /// <returns></returns>
        Response<RegisterDataModel> Register(RegisterModel registerModel);
        /// <summary>
        /// Ping
        /// </summary>
        /// <param name="pingModel"></param>
        /// <returns></returns>
        Response<object> Ping(PingModel pingModel, int timeout = 0);

        /// <summary>
        /// 校验服务器
        /// </summary>
        /// <returns></returns>
        Response<RegisterData> GetRegisterModel(string server_type, int timeout);
        #endregion

        /// <summary>
        /// Changes the cashier's own password. It reuses the same VipPasswordModel as
        /// ChangeVipPassword, so the model's fields must cover both uses.
        /// </summary>
        Response<object> ChangeCashierPassword(VipPasswordModel model);

        /// <summary>
        /// 获取用户权限
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate_type"></param>
        /// <returns></returns>
        Response<UserPowerModel> GetUserPower(string token, string operate_type);

        #region 结账
        /// <summary>
        /// Runs shift handover. It takes no token, so the session is resolved on the implementation
        /// side.
        /// </summary>
        Response<object> Shift();
        /// <summary>
        /// 订单优惠界面信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<OrderDiscountDetailModel> OrderDiscount(String token);
        /// <summary>
        /// 获取购物车数据
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<CartDataModel> OrderCart(String token);
        /// <summary>
        /// 商品录入
        /// </summary>
        /// <param name="inputModel"></param>
        /// <returns></returns>
        Response<InputDataModel> OrderInput(InputModel inputModel);
        /// <summary>
        /// 商品录入_练习模式提示
        /// </summary>
        /// <param name="inputModel"></param>
        /// <returns></returns>
        Response<InputDataModel> OrderInputPracticePrompt(InputPracticePromptModel inputPracticePromptModel);

        /// <summary>
        /// 银联二次扫码进入
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        Response<UnionPayDataModel> UnionpayInput(String code);
        /// <summary>
        /// 支付前置检测
        /// </summary>
        /// <returns></returns>
        Response<object> OrderPayBefore(OrderPayBeforeModel model);
        /// <summary>
        /// 商品录入(团购)
        /// </summary>
        /// <param name="inputModel"></param>
        /// <returns></returns>
        Response<InputDataModel> OrderBuyInput(InputModel inputModel);
        /// <summary>
        /// 操作
        /// </summary>
        /// <param name="operateModel"></param>
        /// <returns></returns>
        Response<object> OrderOperate(OperateModel operateModel);

        /// <summary>
        /// 操作(membership-card)
        /// </summary>
        /// <param name="operateModel"></param>
        /// <returns></returns>
        Response<object> OrderOperateItemAdd(OperateItemAddModel operateModel);

        /// <summary>
        /// 支付模块
        /// </summary>
        /// <param name="payModel"></param>
        /// <returns></returns>
        Response<PayDataModel> OrderPay(PayModel payModel);

        /// <summary>
        /// 查询支付方式(LoadPayway)
        /// </summary>
        /// <returns></returns>
        Response<PayDataModel> OrderFullPay();
        /// <summary>
        /// 银联失败
        /// </summary>
        /// <param name="payRemoteOrder"></param>
        /// <param name="scene"></param>
        /// <returns></returns>
        Response<object> UnionPayFail(String payRemoteOrder, string scene = "");
        /// <summary>
        ///  整单折让
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<WholeAllowanceDataModel> WholeAllowance(WholeAllowanceModel model);
        /// <summary>
        /// 兑换券门石详情
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ExchangeInfoModel> GetExchangeInfo(String token);

        /// <summary>
        ///  礼品券 预支付(ShowGiftAndRush)
        /// </summary>
        /// <param name="payModel"></param>
        /// <returns></returns>
        Response<GiftCheckModel> OrderGiftPrePay(PayModel payModel, int timeout = 0);
        /// <summary>
        /// 支付预支付(PayDrive)
        /// </summary>
        /// <param name="prePayModel"></param>
        /// <returns></returns>
        Response<GiftCheckModel> OrderPrePay(PrePayModel prePayModel);
        /// <summary>
        /// 支付入口(最后一步支付)(EntryPay)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<GiftCheckModel> OrderFullPay(FullPayModel model);
        /// <summary>
        /// 微信礼品券查询(WXGiftRush_Query)
        /// </summary>
        /// <param name="operateModel"></param>
        /// <returns></returns>
        Response<GiftCouponModel> WechatGiftCouponQuery(string token, String code, string scene);

        #region 会员
        /// <summary>
        /// Lists the member categories available when registering a member.
        /// </summary>
        Response<List<CategoriesInfo>> GetVipCategoryInfo(string token);
        /// <summary>
        /// Loads the data for the member registration form. Scene lets the same call serve more
        /// than one entry point.
        /// </summary>
        Response<VIPRegisterInfoModel> GetVipRegisterInfo(string token, string scene);
        /// <summary>
        /// Submits a new member registration.
        /// </summary>
        Response<RegisterVIPResultModel> RegisterVIP(RegisterVIPDataModel model);
        /// <summary>
        /// Submits changes to an existing member. It takes the same RegisterVIPDataModel as
        /// RegisterVIP, so edit and create share one payload.
        /// </summary>
        Response<ModifyResultModel> GetVipModify(RegisterVIPDataModel model);
        #endregion

        #endregion
        #region 挂单
        /// <summary>
        /// 删除订单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PrintDataModel> OrderDetete(String token);
        #region 折让
        /// <summary>
        /// 单品折让
        /// </summary>
        /// <param name="discountModel"></param>
        /// <returns></returns>
        Response<DiscountDataModel> OrderDiscount(DiscountModel discountModel);

        #endregion
        #region 会员操作
        /// <summary>
        /// 会员操作
        /// </summary>
        /// <param name="vipModel"></param>
        /// <returns></returns>
        Response<object> OrderVip(VipModel vipModel);
        #endregion

        /// <summary>
        /// 挂单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<HangDataModel> OrderHang(String token);
        /// <summary>
        /// 挂单查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ListDataModel> OrderList(String token);
        /// <summary>
        /// 单笔取单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> RestoreOrderOne(String token);
        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="orderDetailModel"></param>
        /// <returns></returns>
        Response<OrderDetailDataModel> OrderDetail(OrderDetailModel orderDetailModel);
        /// <summary>
        /// 订单取单
        /// </summary>
        /// <param name="orderRestoreModel"></param>
        /// <returns></returns>
        Response<object> OrderRestore(OrderRestoreModel orderRestoreModel);
        /// <summary>
        /// 订单小票
        /// </summary>
        /// <param name="orderPrintModel"></param>
        /// <returns></returns>
        Response<OrderPrintDataModel> OrderPrint(OrderPrintModel orderPrintModel);
        /// <summary>
        /// 翻页操作
        /// </summary>
        /// <param name="orderPageModel"></param>
        /// <returns></returns>
        Response<object> OrderPage(OrderPageModel orderPageModel);
        /// <summary>
        /// 行操作
        /// </summary>
        /// <param name="orderRowModel"></param>
        /// <returns></returns>
        Response<object> OrderRow(OrderRowModel orderRowModel);
        #endregion

        #region 退货
        /// <summary>
        /// 订单退货
        /// </summary>
        /// <param name="orderRefundModel"></param>
        /// <returns></returns>
        Response<K.Model.Responses.OrderRefundDataModel> OrderRefund(OrderRefundModel orderRefundModel);
        #endregion
        #region 查询
        /// <summary>
        /// 标签分类
        /// </summary>
        /// <returns></returns>
        Response<LableClassDataModel> LableClass(String token);
        /// <summary>
        /// 商品查询
        /// </summary>
        /// <returns></returns>
        Response<QueryItemDataModel> QueryItem(QueryItemModel queryItemModel);
        /// <summary>
        /// Looks up preset items by kind.
        /// </summary>
        Response<QueryKindPreItemDataModel> QueryKindPresetItem(QueryKindPreModel queryItemModel);
        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="queryOrderModel"></param>
        /// <returns></returns>
        Response<QueryOrderDataModel> QueryOrder(QueryOrderModel queryOrderModel);
        /// <summary>
        /// 详单日志查询
        /// </summary>
        /// <param name="queryDetailModel"></param>
        /// <returns></returns>
        Response<QueryDetailDataModel> QueryDetail(QueryDetailModel queryDetailModel);
        /// <summary>
        /// 促销活动查询
        /// </summary>
        /// <param name="token"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        Response<List<QueryItemListModel>> QueryItemPromote(String token, String json);
        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="queryVipModel"></param>
        /// <returns></returns>
        Response<QueryVipDataModel> QueryVip(QueryVipModel queryVipModel);
        /// <summary>
        /// 销售明细
        /// </summary>
        /// <param name="querySalesModel"></param>
        /// <returns></returns>
        Response<QuerySalesDataModel> QuerySales(QuerySalesModel querySalesModel);
        /// <summary>
        /// 汇总查询
        /// </summary>
        /// <param name="querySummaryModel"></param>
        /// <returns></returns>
        Response<object> QuerySummary(QuerySummaryModel querySummaryModel);
        /// <summary>
        /// 库存查询
        /// </summary>
        /// <param name="stockModel"></param>
        /// <returns></returns>
        Response<StockDataModel> Stock(StockModel stockModel);
        /// <summary>
        /// 其他商品分类查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ItemOtherDataModel> QueryItemOther(ItemOtherModel model);
        /// <summary>
        /// 业务员查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SalemanDataModel> QuerySaleman(SalemanModel model);

        /// <summary>
        /// 礼品卡制券
        /// </summary>
        /// <param name="cashNewModel"></param>
        /// <returns></returns>
        Response<object> CashNew(CashNewModel cashNewModel);
        #endregion
        /// <summary>
        /// Returns a plain bool, not a Response wrapper, so callers get no error message. The port
        /// is passed as a string and defaults to "80" when omitted.
        /// </summary>
        bool TestPing(string address, string port = "80");

        #region 小票收银台

        #region 小票退货
        /// <summary>
        /// 小票退货
        /// </summary>
        /// <param name="refundModel"></param>
        /// <returns></returns>
        Response<RefundDataModel> Return(RefundModel refundModel);
        /// <summary>
        /// 小票退货-订单操作
        /// </summary>
        /// <param name="refundModel"></param>
        /// <returns></returns>
        Response<object> ReturnItem(RefundModel refundModel);
        /// <summary>
        /// 小票退货-退款明细
        /// </summary>
        /// <returns></returns>
        Response<RefundDetailDataModel> ReturnDetail(RefundDetailModel refundDetailModel);
        /// <summary>
        /// 小票退货-退款明细
        /// </summary>
        /// <returns></returns>
        Response<RefundPayDataModel> RefundPay(RefundPayModel refundPayModel);


        #endregion

        #region 小票补打
        /// <summary>
        /// 小票补打-正常单
        /// </summary>
        /// <param name="reprintModel"></param>
        /// <returns></returns>
        Response<ReprintDataModel> Reprint(ReprintModel reprintModel);
        /// <summary>
        /// 小票补打-存取宝
        /// </summary>
        /// <param name="reprintModel"></param>
        /// <returns></returns>
        Response<reprintStoreOrderDataModel> ReprintStoreOrder(reprintStoreOrderModel reprintModel);
        /// <summary>
        /// 小票补打-兑换券
        /// </summary>
        /// <param name="reprintModel"></param>
        /// <returns></returns>
        Response<ReprintExChangeOrderDataModel> ReprintExChangeOrder(ReprintExChangeOrderModel reprintModel);
        /// <summary>
        /// 小票补打-退卡挂失
        /// </summary>
        /// <param name="reprintModel"></param>
        /// <returns></returns>
        Response<ReprintRefundCardDataModel> ReprintRefundCardOrder(ReprintRefundCardOrderModel reprintModel);
        #endregion
        #endregion



        /// <summary>
        /// 保存POS号
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PosCodeDataModel> SavePosCode(PosCodeModel model);
        /// <summary>
        /// 保存POS号(隔离逻辑)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PosCodeDataModel> SavePosCodeEx(PosCodeModel model);
        /// <summary>
        /// 获取库房信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<List<HouseDataModel>> StoreHouses(HouseModel model);
        /// <summary>
        /// 交易结算(表头不计算整单优惠)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SettlementDataModel> Settlement(SettlementModel model);


        #region VIP账单支付的放在这边

        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="queryVipModel"></param>
        /// <returns></returns>
        Response<QueryVipMDataModel> QueryVipM(QueryVipMModel queryVipModel);
        /// <summary>
        /// 会员明细查询
        /// </summary>
        /// <param name="vipModel"></param>
        /// <returns></returns>
        Response<QueryVipMDetailModel> QueryVipMDetail(QueryVipMModel vipModel);
        /// <summary>
        /// 确认会员账单
        /// </summary>
        /// <param name="vipModel"></param>
        /// <returns></returns>
        Response<QueryVipMDetailModel> QueryVipMConfirm(QueryVipMModel vipModel);
        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        Response<object> VipClear(String token);
        /// <summary>
        /// 开启瓷器模式下的小票状态
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> StartVipCredit(String token);

        /// <summary>
        /// Reads the credit record for one member number within the current session.
        /// </summary>
        Response<QueryVipCreditModel> QueryVipCredit(String token, String vip_no);

        /// <summary>
        /// The amount is passed as a String, not a number. Any formatting or parsing of the value
        /// is the caller's and implementation's concern, not this contract's.
        /// </summary>
        Response<object> UpdateVipCredit(String token, String vip_no,String amount);
        /// <summary>
        /// 补打支付单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ReprintRefundCardDataModel> ReprintCreditOrder(ReprintRefundCardOrderModel model);

        /// <summary>
        /// 补打积分充值小票
        /// </summary>
        /// <returns></returns>
        Response<ReprintRefundCardDataModel> ReprintIntegralRecharge();
        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayVipResultModel> PayVip(PayVipModel model);

        /// <summary>
        /// pay按钮
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayDataModel> PayVipEnter(PayVipModel model);
        #endregion
        #region 权限
        /// <summary>
        /// 验证权限模块
        /// </summary>
        /// <param name="authModel"></param>
        /// <returns></returns>
        Response<object> Auth(AuthModel authModel);
        /// <summary>
        /// Shares AuthModel with Auth but is a separate endpoint, so the two can answer the same
        /// model differently.
        /// </summary>
        Response<object> AuthCode(AuthModel authModel);
        #endregion

        #region 设置相关
        /// <summary>
        /// 闹铃列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> Alram(string token, string code);
        /// <summary>
        /// 关于
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<AboutDataModel> About(String token);
        /// <summary>
        /// 小当当绑定状态
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<XddDataModel> XddInfo(String token);
        /// <summary>
        /// 小当当绑定
        /// </summary>
        /// <param name="token"></param>
        /// <param name="id"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        Response<String> XddSet(String token, String id, String deviceId);
        /// <summary>
        /// 会员支付密码
        /// </summary>
        /// <param name="model"></param>
        Response<object> VipPayPassword(VipPayPwdModel model);
        /// <summary>
        /// 会员快捷支付
        /// </summary>
        /// <returns></returns>
        Response<PayDataModel> VipFastPay(string is_verified_password);
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="token"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        Response<String> Upload(String token, String filePath);

        /// <summary>
        /// 获取IC卡验证密码
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ICCardPwdInfoModel> GetIcCardPassword(String token);

        #region 打印机
        /// <summary>
        /// 支付方式对照
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<OrderPayInfoModel> PayInfo(InputModel model);
        /// <summary>
        /// 打印样式切换
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayDataModel> BillTemplate(PrinterModel model);
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterDataModel> Printer(PrinterModel model);


        /// <summary>
        /// 获取打印机
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterNameDataModel> PrinterName(PrinterNameModel model);


        /// <summary>
        /// Applies the chosen printer settings. It takes the same PrinterApplyModel as
        /// ResetPrinter.
        /// </summary>
        Response<object> ApplyPrinter(PrinterApplyModel model);

        /// <summary>
        /// 重载打印机设置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterSettingInfo> ResetPrinter(PrinterApplyModel model);

        /// <summary>
        /// 开启或者关闭四舍五入
        /// </summary>
        /// <returns></returns>
        Response<object> ChangeRoundUp(string operate, String is_open_round_up);
        #endregion

        /// <summary>
        /// 打印机设置弹窗
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetPrinterSettingDataModel> PrinterSetting(SetPrinterSettingModel model);
        #endregion
        /// <summary>
        /// 验证密码
        /// </summary>
        /// <param name="token"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        Response<Object> ValidPassword(String token, String password);


        #region 会员储值
        /// <summary>
        /// 开始储值 参数：vip_no 可选
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> BeginIntegralRecharge(string vip_no);

        /// <summary>
        /// 积分兑换余额
        /// </summary>
        /// <param name="operate">confirm: 运行操作兑换,query：打开窗口</param>
        /// <param name="vip_no">会员卡号 （operate = query，该参数无效）</param>
        /// <param name="integral">兑换积分数 （operate = query，该参数无效）</param>
        /// <returns></returns>
        Response<VipChangeIntegralDataModel> IntegralToBalance(String operate, String vip_no = null, String integral = null);

        /// <summary>
        /// 储值计划列表
        /// </summary>
        /// <param name="vip_no">非必填</param>
        /// <param name="category_no">分类编号 非必填</param>
        /// <returns></returns>
        Response<RechargeResponsModel> GetPlanList(String vip_no = null, string category_no = null);


        /// <summary>
        /// 推进储值详情
        /// </summary>
        /// <param name="vip_no">非必填</param>
        /// <param name="order_id">非必填</param>
        /// <returns></returns>
        Response<RechargeResponsModel> GetDeductList(String vip_no = null, string order_id = null);

        /// <summary>
        /// 获取预构成详情
        /// </summary>
        /// <param name="plan_id"></param>
        /// <param name="scene">recharge：储值  payment: 开单</param>
        /// <returns></returns>
        Response<PlanDataModel> GetPlanDetail(String plan_id, String scene);

        /// <summary>
        /// 自定义储值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargeVIP(RechargeRefreshModel model);

        /// <summary>
        /// 计划储值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargePlan(RechargeRefreshModel model);


        /// <summary>
        /// 切换/返回自定义储值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargeSwitchCustom(RechargeRefreshModel model);

        /// <summary>
        /// 切换/返回计划储值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargeSwitchPlan(RechargeRefreshModel model);

        /// <summary>
        /// 确认自定义储值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargeConfirmCustom(RechargeRefreshModel model);

        /// <summary>
        /// 储值操作成功查询
        /// </summary>
        /// <returns></returns>
        Response<PayDataModel> RechargeQuery(String token);
        /// <summary>
        /// 取消储值
        /// </summary>
        /// <returns></returns>
        Response<RechargeResultModel> RechargeCancel(String token);
        /// <summary>
        /// 储值重打
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayDataModel> RechargeReprint(String token);
        #endregion


        /// <summary>
        /// 修改会员密码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> ChangeVipPassword(VipPasswordModel model);

        #region  预付(PaidQuery)  （体检卡）
        /// <summary>
        /// 预付货券明细列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PaidQueryResultModel> GetPaidList(PaidQueryModel model);

        /// <summary>
        /// 预付明细详情
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PaidDetailResultModel> GetPaidDetail(PaidDetailQueryModel model);

        /// <summary>
        /// 会员查询  auth认证
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PaidQueryResultModel> PaidVIP(RechargeRefreshModel model);

        /// <summary>
        /// 计划查询  auth认证
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PaidQueryResultModel> PaidPlan(RechargeRefreshModel model);



        #endregion

        /// <summary>
        /// 获取erp登入url
        /// </summary>
        /// <returns></returns>
        Response<ErpUrlDataModel> ErpUrl(String token);

        #region 设备项目
        /// <summary>
        /// 摆轮额外设备接口
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetPosDataModel> SetPos(SetPosModel model);


        #endregion

        /// <summary>
        /// AI表格接口
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SettingWeightModel> SettingAIWeigh(SettingWeightModel model);
        /// <summary>
        /// AI采集数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="id"></param>
        /// <param name="picFileName"></param>
        /// <returns></returns>
        Response<object> SettingAIUpload(String fileName, String id, String picFileName);
        /// <summary>
        /// AI品类列表
        /// </summary>
        /// <returns></returns>
        Response<List<AiItem>> SettingAIItem();

        /// <summary>
        /// AI下载列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Response<AiDownLoadModel> SettingAIDownloadList(String id);

        /// <summary>
        /// AI文件下载
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Response<AiDownLoadModel> SettingAIDownload(String filePath, String id);
        /// <summary>
        /// 消息提醒
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        Response<MessageInfoModel> MessageQuerry(int pageSize, int pageIndex);

        /// <summary>
        /// 保存消息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> MessageSave(MessageSaveModel model);
        /// <summary>
        /// AI称重接口使用授权(交易机是否可用AI称重使用)
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<SettingAIValid> OpenAIValid(string token);
        /// <summary>
        /// 上传菜品图片
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> UploadPreItem(string token);

        #region 双屏宣传
        /// <summary>
        /// 双屏宣传设置
        /// </summary>
        /// <param name="operate"></param>
        /// <returns></returns>
        Response<DoubleScreenSetModel> SetDoubleScreenInfo(String operate, String req_data = null, String scope = null);

        /// <summary>
        /// Sends the image as an in-memory byte array together with its name. When no scene is
        /// given it defaults to the empty string.
        /// </summary>
        Response<String> UploadImgFile(byte[] file, String name, string scene = "");
        #endregion
        #region  菜单刷新
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<RestartDataModel> Restart(String token);

        /// <summary>
        /// 购物车钱箱页面效果
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<CashboxDataModel> Cashbox(String token);
        #endregion

        #region  盘点功能      
        /// <summary> 
        /// 盘点批次列表
        /// </summary>
        /// <returns></returns>
        Response<List<BatchListModel>> Inventory_GetBatchList(String token);

        /// <summary>
        /// 获取盘点单列表页 【正常，暂存】
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryListModel> Inventory_GetList(String token, string type, string date);

        /// <summary>
        /// 获取盘点单基本信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_GetInfo(String token, string order_no);

        /// <summary>
        /// 启动盘点
        /// </summary>
        /// <param name="token"></param>
        /// <param name="batch_no">选中的批次</param>
        /// <param name="order_no">选中的盘点单</param>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Start(String token, String batch_no = null, String order_no = null);
        /// <summary>
        /// 退出盘点流程
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryExitModel> Inventory_Exit(String token);

        /// <summary>
        /// 盘点购物车 新增商品
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<InputGoodsDataModel> Inventory_AddGoods(InputModel model);

        /// <summary>
        /// 获取盘点商品行
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<CartDataModel> Inventory_GetGoodsList(String token);

        /// <summary>
        /// 盘点商品翻页
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate">page_pre,page_next</param>
        /// <returns></returns>
        Response<object> Inventory_PageGoodsJumpPage(String token, String operate);

        /// <summary>
        /// 盘点商品操作 【删除，清空，编辑，取消编辑】
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> Inventory_GoodsOperate(OperateModel model);

        /// <summary>
        /// 提交盘点
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Submit(String token);
        /// <summary>
        /// 全部删除
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> Inventory_AllDelete(String token);

        /// <summary>
        /// 暂存单打印
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Print(String token);


        /// <summary>
        /// 盘点详情翻页
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> Inventory_RowGoodsJumpPage(OrderRowModel model);
        /// <summary>
        /// 是否开启盘点模块
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<InventoryEnabledModel> Inventory_Enabled(string token);
        /// <summary>
        /// 其他商品查询
        /// </summary>
        /// <returns></returns>
        Response<QueryItemDataModel> InventoryItem(QueryItemModel queryItemModel);
        #endregion
        #region  预设菜单 
        /// <summary>
        /// 商品查询
        /// </summary>
        /// <returns></returns>
        Response<QueryItemDataModel> PresetQueryItem(QueryItemModel queryItemModel);
        /// <summary>
        /// 预设菜单-商品查询
        /// </summary>
        /// <returns></returns>
        Response<QueryPresetItemResultModel> GetPresetList(QueryPreItemModel queryItemModel);
        /// <summary>
        /// 预设菜单-商品查询-热销
        /// </summary>
        /// <returns></returns>
        Response<QueryPresetItemResultModel> GetHotList(QueryPreItemModel queryItemModel);
        /// <summary>
        /// 预设菜单-商品查询-新品
        /// </summary>
        /// <returns></returns>
        Response<QueryPresetItemResultModel> GetTabItems(QueryPreItemModel queryItemModel);
        /// <summary>
        /// 预设菜单-商品查询-tab标签
        /// </summary>
        /// <returns></returns>
        Response<PresetItemTabsResultModel> GetTabsInfoList(String token);

        /// <summary>
        /// 预设菜单-商品查询-二级菜单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PresetItemTabsResultModel> GetEndTabsInfoList(String token, string tab_no);
        #endregion
        #region 快捷键
        /// <summary>
        /// 获取界面快捷键
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<HotKeyFuncsModel> GetHotkey(HotKeyRequestModel model);
        /// <summary>
        /// 获取统一标准快捷键
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<HotKeyFuncsModel> GetDefaultHotkey(string token);
        /// <summary>
        /// 获取用户自定义工作台快捷键
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<HotKeyClsInfo>> GetWorkplaceHotkey(String token);
        /// <summary>
        /// 切换界面练习模式
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PracticeResultModel> ChangePractice(String token);
        /// <summary>
        /// 编辑页面保存快捷键
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<HotKeyClsInfo> SaveHotkey(HotKeyRequestModel model);
        #endregion
        /// <summary>
        /// 快捷键编辑查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<HotKeyBase>> GetHotkeyList(String token);

        /// <summary>
        /// 生效和清空
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<Object> ApplyHotkey(HotKeyRequestModel model);

        #region 外卖接口
        /// <summary>
        /// 获取外卖订单状态列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<TakeCatalogueDataModel> GetTakeOrderStatusList(string token);
        /// <summary>
        /// 获取外卖订单条目操作
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_type">default=>新订单,pending=>待配送,places=>待取走,</param>
        /// <returns></returns>
        Response<TakeCatalogueDataModel> TakeCatalogue(string token, string order_type);
        /// <summary>
        /// 获取外卖订单列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<TakeOrderListDataModel> TakeOrderList(TakeOrderListModel model);
        /// <summary>
        /// 外卖订单详情
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <returns></returns>
        Response<DeliveryOrderDetailModel> GetOrderDetail(string token, string order_id);
        /// <summary>
        /// 索取节点日志
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <returns></returns>
        Response<OrderNodeModel> GetOrderNode(string token, string order_id);
        /// <summary>
        /// Reads the takeout configuration for the current session.
        /// </summary>
        Response<TakeoutConfigModel> GetTakeoutConfig(string token);

        /// <summary>
        /// 外卖操作
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <param name="operate">orderaccept, ordercomplete 操作项</param>
        /// <param name="express_code">物流代码</param>
        /// <param name="delivery_type">配送类型</param>
        /// <returns></returns>
        Response<Object> GetTakeoutOrderChange(string token, string order_id, string operate, string express_code = null, string delivery_type = null,string refund_type = null);

        /// <summary>
        /// 清空外卖退货商品
        /// </summary>
        /// <returns></returns>
        Response<object> ClearReturnGoodsDetails(string token);

        /// <summary>
        /// 打印外卖标签，和外部设备联动
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<TakeOrdernewDataPrintModel> TakeOrdernewPrint(TakeOrdernewPrintModel model);
        /// <summary>
        /// First step of exchanging an item on a delivery order: lists the order's exchangeable
        /// goods.
        /// </summary>
        Response<TakeExchangeGoodsDataModel> TakeOrderChangeItemList(string order_id);
        /// <summary>
        /// Takes the line chosen from the list above (item_id within order_id) and returns the
        /// amount range allowed for its replacement.
        /// </summary>
        Response<TakeExchangeAmtScope> TakeOrderChangeItemAmtScope(string order_id, string item_id);
        /// <summary>
        /// Looks up replacement goods by a scanned or typed code. Unlike its neighbours, it takes
        /// no order id.
        /// </summary>
        Response<TakeSearchGoods> TakeOrderSearchItem(string code);
        /// <summary>
        /// Takes the whole change request as one pre-serialised string. The shape of the payload is
        /// not fixed by this signature.
        /// </summary>
        Response<Object> TakeOrderChangeItem(String data);
        /// <summary>
        /// 存取宝补扫-查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<Object> GetStoreOrder(String token);
        /// <summary>
        /// 存取宝补扫-单据详情
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<getStoreItemsDataModel> getStoreItems(getStoreItemsModel model);
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        Response<Object> RefundPart(string token, string order_id, string reason,string refund_type, string platform_id);

        /// <summary>
        /// 外卖退货
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <param name="operate"> add | clear </param>
        /// <returns></returns>
        Response<TakeoutReturnDetailsModel> ReturnGoodsDetails(string token, string order_id, string operate = null, string line_id = null, string item_id = null, string qty = null);
        /// <summary>
        /// Keyword search within one delivery order's returnable goods. It returns the same model
        /// as ReturnGoodsDetails, so both feed the same view.
        /// </summary>
        Response<TakeoutReturnDetailsModel> SearchReturnGoodsDetails(string token, string order_id, string keyword);
        /// <summary>
        /// 获取websocket连接地址
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<WebSocketInfoModel> GetWebSocketInfo(string token);

        /// <summary>
        /// 补扫再次获取外卖打印票据
        /// </summary>
        /// <param name="token"></param>
        /// <param name="orderid"></param>
        /// <returns></returns>
        Response<TakePrintTemplateDataModel> TakePrintTemplate(string token,string orderid,string is_manual="");


        #endregion
        /// <summary>
        /// Whole-order discount. Unlike the single-item discount it carries its own timeout, which
        /// defaults to 0 when the caller gives none.
        /// </summary>
        Response<WholeOrderDiscountResultModel> WholeDiscount(WholeOrderDiscountModel model, int timeout = 0);

        #region 订单查询
        /// <summary>
        /// Opens order-query mode. It returns the same timeline model as GetTimeLine.
        /// </summary>
        Response<OrderQueryTimeLineModel> StartOrderQuery(String token);
        /// <summary>
        /// Filters the order list by time, type, keyword and card mode. All filters are passed as
        /// strings.
        /// </summary>
        Response<OrderQueryListModel> GetOrderQueryList(string token, string order_time, string order_type, string keyword, string card_mode);
        /// <summary>
        /// Moves the row selection in the order-query list. The move is given by the operate
        /// string.
        /// </summary>
        Response<Object> OrderQueryList_Row(String token, string operate);
        /// <summary>
        /// Pages the order-query list. The direction is given by the operate string.
        /// </summary>
        Response<Object> OrderQueryList_Page(String token, string operate);

        /// <summary>
        /// Re-reads the order timeline without restarting the query.
        /// </summary>
        Response<OrderQueryTimeLineModel> GetTimeLine(string token);
        /// <summary>
        /// Returns the detail of one recharge order.
        /// </summary>
        Response<OrderQueryRechargeDetailModel> GetRechargeDetail(string token, string order_id);
        /// <summary>
        /// Uploads orders of the given type.
        /// </summary>
        Response<Object> UploadOrder(string token, string type);
        /// <summary>
        /// Reprints a recharge receipt by its id. It returns the same PayDataModel as
        /// RechargeReprint.
        /// </summary>
        Response<PayDataModel> GetRechargeReprint(String token, string id);
        #endregion
        /// <summary>
        /// Starts an order sync for the session.
        /// </summary>
        Response<object> SyncOrder(string token);
        /// <summary>
        /// Lists orders of the given type that take part in sync.
        /// </summary>
        Response<OrderQuerySyncListModel> GetSyncList(string token, string type);
        /// <summary>
        /// 小票查询详情
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<QueryOrderDetailResultModel> QueryOrderDetail(QueryOrderDetailModel model);

        /// <summary>
        /// 小票存取宝信息查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<QueryStoreInfoResultModel> QueryStoreInfo(QueryStoreInfoModel model);

        /// <summary>
        /// 小票兑换券查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<QueryExChangeOrderInfoResultModel> QueryExChangeOrderInfo(QueryExChangeOrderInfoModel model);

        /// <summary>
        /// 退卡详情
        /// </summary>
        /// <returns></returns>
        Response<OrderRefundCardDetailModel> GetRefundCardDetail(string token, string order_id);

        /// <summary>
        /// Returns the number of orders still waiting to sync.
        /// </summary>
        Response<Object> GetWaitSyncCount(String token);

        /// <summary>
        /// Returns the detail of one credit order. It reuses QueryStoreInfoResultModel as its
        /// result.
        /// </summary>
        Response<QueryStoreInfoResultModel> GetCreditDetail(string token, string order_id);


        #region 银联云闪付


        /// <summary>
        /// 云闪付设置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<UnionPaySettingDataModel> UnionPaySetting(UnionPaySettingModel model);


        /// <summary>
        /// 银联云闪付
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate"></param>
        /// <returns></returns>
        Response<PreUnionPayDataModel> PreUnionPay(string token, string operate, string scene = "");
        #endregion
        /// <summary>
        /// 预设菜单直接录入(预设菜单开单)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PreItemAddResultModel> PreItemAdd(PreItemAddModel model);

        /// <summary>
        /// Saves weighing settings. It takes the same SettingWeightModel as SettingAIWeigh but
        /// returns a different result model.
        /// </summary>
        Response<SettingWeightResultModel> SettingWeight(SettingWeightModel model);

        /// <summary>
        /// Looks up an item's PLU. It takes the same QueryItemModel as QueryItem.
        /// </summary>
        Response<QueryItemPluResultModel> ItemPlu(QueryItemModel model);

        /// <summary>
        /// Reads or sets options for external devices.
        /// </summary>
        Response<OtherDeviceDataModel> OtherDevice(OtherDeviceModel model);

        #region 赠送商品
        /// <summary>
        /// 赠送商品分类查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<GiveGroupDataModel> GiveGroup(string token, string scene);
        /// <summary>
        /// 赠送商品列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<GiveListItemDataModel> GiveListItem(GiveListItemModel model);
        /// <summary>
        /// 换货-赠送商品翻页
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate">next_page, last_page</param>
        /// <param name="scene">give: 赠送，exchange: 换货</param>
        /// <returns></returns>
        Response<Object> GiveRow(string token, string operate, string scene);
        /// <summary>
        /// 赠送商品扫码录入/换货-赠送商品扫码录入
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<Object> ExchangeGive(ExchangeGiveModel model);
        /// <summary>
        /// 赠送商品页面操作/换货-赠送商品页面操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<Object> ExchangeGivePage(ExchangeGivePageModel model);
        /// <summary>
        /// 赠送商品针对手动赠送返回确认数据/换货-赠送商品针对手动赠送返回确认数据
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ExchangeGiveConfirmDataModel> ManualGiveConfirm(string token);
        /// <summary>
        /// 赠送商品返回确认数据/换货-赠送商品返回确认数据
        /// </summary>
        /// <param name="token"></param>
        /// <param name="scene"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        Response<ExchangeGiveConfirmDataModel> ExchangeGiveConfirm(string token, string scene, string type);
        /// <summary>
        /// 查询赠送商品/换货-赠送商品查询
        /// </summary>
        /// <param name="token"></param>
        /// <param name="keyword">查询关键词</param>
        /// <param name="scene">give: 赠送，exchange: 换货</param>
        /// <returns></returns>
        Response<Object> GiveSearch(string token, string keyword, string scene);

        /// <summary>
        /// Lists the gift coupons held by a member number.
        /// </summary>
        Response<GiftCouponListModel> GiftCouponQuery(string token, string vipno);
        /// <summary>
        /// Selects or clears one coupon by code. The state is passed in the is_select string.
        /// </summary>
        Response<GiftCouponListModel> GiftCouponSelect(string token, string code, string is_select);
        #endregion

        /// <summary>
        /// Lists the child items under a stored-item code.
        /// </summary>
        Response<StoreItemModel> GetStoreItemChilders(string token, string code);
        /// <summary>
        /// Loads the child items for the chosen id, ready for payment.
        /// </summary>
        Response<PayStoreItemModel> PayStoreItemChilders(string token, string id);
        /// <summary>
        /// The purchase details travel as a raw JSON string next to the token. The caller builds
        /// and serialises that payload.
        /// </summary>
        Response<object> PayStoreItem(string token, string json);

        /// <summary>
        /// Opens a card for a member and returns the resulting card data.
        /// </summary>
        Response<CardVipModel> VipOpenCard(VipOpenCardModel model);
        /// <summary>
        /// Changes a member's points. It returns the same model as IntegralToBalance.
        /// </summary>
        Response<VipChangeIntegralDataModel> VipChangeIntegral(VipChangeIntegralModel model);
        /// <summary>
        /// Reprints the points-change receipt. It takes the same model as VipChangeIntegral.
        /// </summary>
        Response<VipChangeIntegralDataModel> VipIntegralReprint(VipChangeIntegralModel model);
        /// <summary>
        /// 第三方兑换券核销
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> ExChangeOrder(string token);
        /// <summary>
        /// 第三方兑换券查询
        /// </summary>
        /// <param name="exChangeGoodsListModel"></param>
        /// <returns></returns>
        Response<ExChangeGoodsListDataModel> ExChangeGoodsList(ExChangeGoodsListModel exChangeGoodsListModel);
        /// <summary>
        /// Adds the result of a third-party exchange-voucher query to the order.
        /// </summary>
        Response<object> ExChangeOrderInput(ExChangeGoodsQueryModel exChangeGoodsQueryModel);

        /// <summary>
        /// 第三方兑换列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ExChangeOrderDetailDataModel> ExChangeOrderDetail(String token);

        /// <summary>
        /// 三方支付
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<OrderCartListModel>> GetUnionPayCashInfo(String token);


        #region 自定义优惠模板
        /// <summary>
        /// 获取删除模板数据列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<TemlateDataModel>> GetDelList(String token);
        /// <summary>
        /// 删除模板数据
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate"></param>
        /// <param name="nos"></param>
        /// <returns></returns>
        Response<Object> DelTemlate(string token, String operate, String nos);

        /// <summary>
        /// Lists print templates that can be deleted, in the same shape as GetDelList.
        /// </summary>
        Response<List<TemlateDataModel>> GetDelPrintList(string token);

        /// <summary>
        /// Deletes print templates. Nos carries the selected template numbers as one string, as in
        /// DelTemlate.
        /// </summary>
        Response<Object> DelPrintTemlate(string token, String operate, String nos);

        /// <summary>
        /// Lists the saved printer settings.
        /// </summary>
        Response<List<PrinterSettingInfo>> GetPrintList(string token);
        #endregion

        /// <summary>
        /// 外部数据推送接口（软路由），目前外包定制
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Response<ExternalPathData> ExternalPath(ExternalPathRequest request);

        /// <summary>
        /// 获取web端资源的ip地址(绕过nginx的http所以需要从本地获取)
        /// </summary>
        /// <returns></returns>
        string GetWebCommonBaseUrl();


        #region 预设菜单商品预览
        /// <summary>
        /// Lists the tabs of the preset-menu preview.
        /// </summary>
        Response<PresetItemTabsResultModel> GetPresetItemPreviewTabList(String token);

        /// <summary>
        /// 预设菜单-商品预览设置
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PreSettingModel> GetPresetItemPreviewSetting(String token);

        /// <summary>
        /// Lists the preview items under a tab. Tab_end is optional and narrows the list to a
        /// second-level tab.
        /// </summary>
        Response<QueryPresetItemResultModel> GetPresetItemPreviewItemList(String token, String tab, String tab_end = null);

        /// <summary>
        /// Runs a preview operation with the given value. Tab_no is optional.
        /// </summary>
        Response<PreOperateModel> GetPresetItemPreviewOperate(String token, string operate, string value, string tab_no = null);


        /// <summary>
        /// 预设菜单-商品预览 二级菜单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PresetItemEndTabs> GetPresetItemPreviewEndtab(String token, string cls_no);

        /// <summary>
        /// 预设菜单-商品预览 新增操作
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Response<PresetItemPreviewAddDataModel> GetPresetItemPreviewAddOperate(string token, string operate, string value = null);

        /// <summary>
        ///预设菜单-商品预览新增一级菜单查询
        /// </summary>
        /// <param name="token"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        Response<List<LevelInfo>> GetPresetItemPreviewAddFirstTab(string token, string level);

        /// <summary>
        /// 预设菜单-商品预览新增二级菜单查询
        /// </summary>
        /// <param name="token"></param>
        /// <param name="cls_no"></param>
        /// <returns></returns>
        Response<List<LevelInfo>> GetPresetItemPreviewAddEndTab(string token, string cls_no);


        /// <summary>
        /// Lists the items that can be added under a class. Cls_no_end is optional and narrows the
        /// list to a second-level class.
        /// </summary>
        Response<List<PresetPriviewItemInfo>> GetPresetItemPreviewAddItem(string token, string cls_no, string cls_no_end = null);

        /// <summary>
        /// 开单填单
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        Response<GoodsBoxModel> GetBoxList(string code);
        /// <summary>
        /// Adds goods to the box given by box_no. The quantity is passed as a string.
        /// </summary>
        Response<PackBoxModel> AddBoxGoods(string code, string qty, string box_no);
        #endregion

        #region IC卡
        /// <summary>
        /// 切换IC卡会员 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<QueryVipMDetailModel> ChangeICCardVipData(ChangeICCardModel model);
        #endregion

        #region 会员入账

        /// <summary>
        /// 入账
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> PayInStart(String token);

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayInDataModel> GetPayInList(String token);

        /// <summary>
        /// 编辑金额
        /// </summary>
        /// <param name="line_id"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Response<object> EditPayable(string line_id, String type, String value);

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayInRefreshDataModel> RefreshPayInList(String token);

        /// <summary>
        /// 确认，继续入账
        /// </summary>
        /// <param name="token"></param>
        /// <param name="is_append"></param>
        /// <returns></returns>
        Response<PayInConfirmDataModel> PayInListConfirm(String token,String is_append);

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> PayInListExit(String token);

        /// <summary>
        /// 打印,重打
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayDataModel> PayInListPrint(String token,String is_reprint);

        #endregion

        /// <summary>
        /// 替换会员卡
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<CardVipModel> ReplaceCardVipData(ReplaceCardModel model);

        /// <summary>
        /// 扫码验证
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<Object> SwipeValidate(SwipValidateModel model);

        #region 挂失退卡

        /// <summary>
        /// 退出交易
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> RefundCardOrder(string token);

        /// <summary>
        /// 挂失退卡
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RefundCardVipInfo> RefundCardVipData(RefundCardVIPModel model);
        #endregion

        #region 分享获赠
        /// <summary>
        /// 分享获赠-扫码操作
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        Response<ShareSettingDataModel> ShareQrcodeScan(string code);

        /// <summary>
        /// 添加分享获赠
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ShareSettingDataModel> ShareSetting(ShareSettingRequestModel model);

        /// <summary>
        /// 添加分享获赠 列表
        /// </summary>
        /// <param name="code"></param>
        /// <param name="way">query：初始查询，confirm：已确认 ，计划返回的id</param>
        /// <returns></returns>
        Response<List<ShareSettingListModel>> ShareSettingList(string code, string way);

        /// <summary>
        /// 分享获赠-编辑
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        Response<ShareSettingDataModel> ShareSettingDetail(string code);


        #endregion
    }
}
