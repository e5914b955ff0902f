namespace K.Model.Responses
{
    /// <summary>
    /// 退货当前明细（服务端回复行，无成员被读取）
    /// </summary>
    public class RefundDetailCurrModel
    {
    }

    /// <summary>
    /// 退货当前明细行
    /// </summary>
    public class RefundCurrDetailsModel
    {
    }

    /// <summary>
    /// 退货单据明细行
    /// </summary>
    public class RefundOrderBillDetallsModel
    {
    }

    /// <summary>
    /// 退货明细的当前明细
    /// </summary>
    public class ReturnDetailCurrDetails
    {
    }

    /// <summary>
    /// 退货支付单明细行
    /// </summary>
    public class RefundPayBillDetailModel
    {
    }
}
