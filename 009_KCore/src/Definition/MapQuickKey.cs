/*
 * Builds three lookup tables for keyboard shortcuts, all filled once by the constructor. One maps
 * shortcut identifiers on the cashier, sale-item and inventory views to service names. Another
 * maps identifiers on the more-functions dialog and the order detail views to service names. The
 * third maps WPF key codes to the text shown for each permitted key. Lookups run in reverse, from
 * a service name to every identifier bound to it or from a key's text to its code, by scanning a
 * whole table, and no method of the class changes a table after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace K.Core.Definition
{
    /// <summary>
    /// Each instance builds its own copies of the three tables, and the two public properties hand
    /// out those dictionaries themselves, so any change a caller makes to one is seen by later
    /// lookups on the same instance.
    /// </summary>
    public class MapQuickKey
    {
        /// <summary>
        /// 服务和快捷键映射
        /// </summary>
        private Dictionary<string, string> map;
        /// <summary>
        /// 水吧服务和快捷键映射
        /// </summary>
        private Dictionary<string, string> workplaceMap;
        /// <summary>
        /// KeyCode值和字符对应
        /// </summary>
        private Dictionary<int, string> keyCodeAsStr;

        /// <summary>
        /// 获取所有允许使用的快捷键字符信息
        /// </summary>
        public Dictionary<int, string> AllowKeyCodeDic { get { return keyCodeAsStr; } }
        /// <summary>
        /// 水吧快捷键字符和快捷建码信息
        /// </summary>
        public Dictionary<string, string> WorkplaceMap { get { return workplaceMap; } }

        /// <summary>
        /// The two init steps fill separate fields and neither reads the other, so their order does
        /// not matter; once the constructor returns, no property or lookup sees a null table.
        /// </summary>
        public MapQuickKey()
        {

            InitData();
            InitKeyCodeDic();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so if two QuickKeyDefined
        /// constants held the same string the constructor would throw; values may repeat freely.
        /// </summary>
        private void InitData()
        {
            map = new Dictionary<string, string>();

            // Several identifiers share one service: ItemQty is bound to CashierView_UpdateNumber
            // here, to ModifySaleItemView_UpdateNumber and to
            // BatchInventoryDetailView_UpdateNumber, so GetQuickKeyBy("ItemQty") returns all three
            // identifiers.
            map.Add(QuickKeyDefined.CashierView_UpdateNumber, "ItemQty");
            map.Add(QuickKeyDefined.CashierView_DeleteItem, "ItemDelete");
            map.Add(QuickKeyDefined.CashierView_GiveItem, "ItemGift");
            map.Add(QuickKeyDefined.CashierView_UpdatePrice, "ItemPrice");
            map.Add(QuickKeyDefined.CashierView_Discount, "ItemDiscount");
            map.Add(QuickKeyDefined.CashierView_Exchange, "ItemExchange");
            map.Add(QuickKeyDefined.CashierView_SalesMan, "SaleMan");
            map.Add(QuickKeyDefined.ModifySaleItemView_UpdateNumber, "ItemQty");
            map.Add(QuickKeyDefined.ModifySaleItemView_DelItem, "ItemDelete");
            map.Add(QuickKeyDefined.ModifySaleItemView_GiveItem, "ItemGift");
            map.Add(QuickKeyDefined.ModifySaleItemView_UpdatePrice, "ItemPrice");
            map.Add(QuickKeyDefined.ModifySaleItemView_Dis, "ItemDiscount");
            map.Add(QuickKeyDefined.ModifySaleItemView_Exchange, "ItemExchange");
            map.Add(QuickKeyDefined.ModifySaleItemView_SaleMan, "SaleMan");
            map.Add(QuickKeyDefined.BatchInventoryDetailView_UpdateNumber, "ItemQty");
            map.Add(QuickKeyDefined.BatchInventoryDetailView_DeleteItem, "ItemDelete");

            map.Add(QuickKeyDefined.CashierView_Ok, "OrderPay");
            map.Add(QuickKeyDefined.CashierView_Hand, "OrderHang");
            map.Add(QuickKeyDefined.CashierView_Vip, "VipConsume");
            map.Add(QuickKeyDefined.CashierView_OrderDelete, "OrderDelete");
            map.Add(QuickKeyDefined.CashierView_OrderDiscount, "OrderDiscount");
            map.Add(QuickKeyDefined.CashierView_OrderDis, "OrderAllowance");
            map.Add(QuickKeyDefined.BatchInventoryDetailView_OrderDelete, "OrderDelete");
            map.Add(QuickKeyDefined.CashierView_CheckDiscounts, "CartDiscount");
            map.Add(QuickKeyDefined.CashierView_GiftCoupon, "GiftCoupon");
            map.Add(QuickKeyDefined.CashierView_Practice, "Practice");
            map.Add(QuickKeyDefined.CashierView_PayIn, "AccountsPayable");
            map.Add(QuickKeyDefined.CashierView_VipCreditSettle, "VipCreditSettle");
            map.Add(QuickKeyDefined.CashierView_VipIntegralBalance, "VipIntegralBalance");
            map.Add(QuickKeyDefined.CashierView_VipRegister, "VipRegister");
            map.Add(QuickKeyDefined.CashierView_Store, "StoreOrder");
            map.Add(QuickKeyDefined.CashierView_Cashs, "ExchangeOrder");
            map.Add(QuickKeyDefined.CashierView_VipOpenCard, "VipCard");
            map.Add(QuickKeyDefined.CashierView_VipAdjustIntegral, "VipIntegralChange");
            map.Add(QuickKeyDefined.CashierView_ICCardToggle, "ICCardToggle");
            map.Add(QuickKeyDefined.CashierView_VipModify, "VipModify");
            map.Add(QuickKeyDefined.CashierView_ChangeCard, "VipReplaceCard");
            map.Add(QuickKeyDefined.CashierView_RefundCard, "VipRefundCard");

            // CashierView_More is the only binding of WorkSpace in either table, so a reverse
            // lookup for WorkSpace returns a one-element list.
            map.Add(QuickKeyDefined.CashierView_More, "WorkSpace");
            map.Add(QuickKeyDefined.CashierView_OrderReturn, "OrderReturn");
            map.Add(QuickKeyDefined.CashierView_OrderReprint, "OrderReprint");
            map.Add(QuickKeyDefined.CashierView_QueryItem, "ItemQuery");
            map.Add(QuickKeyDefined.CashierView_VipQuery, "VipQuery");
            map.Add(QuickKeyDefined.CashierView_VipCharge, "VipCharge");
            map.Add(QuickKeyDefined.CashierView_SettleDuty, "SettleDuty");
            map.Add(QuickKeyDefined.CashierView_SettleDay, "SettleDay");
            map.Add(QuickKeyDefined.CashierView_BatchInventory, "BatchInventory");
            map.Add(QuickKeyDefined.CashierView_UnionPay, "UnionPayHelper");
            map.Add(QuickKeyDefined.CashierView_CashBox, "CashBox");
            map.Add(QuickKeyDefined.CashierView_Minimize, "Minimize");
            map.Add(QuickKeyDefined.CashierView_TakeOut, "TakeOut");
            map.Add(QuickKeyDefined.CashierView_ClosePrint, "ClosePrint");
            map.Add(QuickKeyDefined.BatchInventoryDetailView_QueryItem, "ItemQuery");
            map.Add(QuickKeyDefined.CashierView_Shelling, "Shelling");
            map.Add(QuickKeyDefined.CashierView_ClearZero, "ClearZero");
            map.Add(QuickKeyDefined.CashierView_OrderQuery, "OrderQuery");
            // ReprintView_OrderQuery shares OrderQuery with CashierView_OrderQuery, and
            // ReprintView_PrintF1 shares OrderReprint with CashierView_OrderReprint, so reverse
            // lookups for those two services each list both views.
            map.Add(QuickKeyDefined.ReprintView_OrderQuery, "OrderQuery");
            map.Add(QuickKeyDefined.ReprintView_PrintF1, "OrderReprint");
            map.Add(QuickKeyDefined.CashierView_PayFail, "PayFail");
            map.Add(QuickKeyDefined.CashierView_PaySuccess, "PaySuccess");
            map.Add(QuickKeyDefined.CashierView_PayQuery, "PayQuery");

            // Each hot-key arithmetic and paging service has exactly one binding in this table, so
            // its reverse lookup returns a single identifier.
            map.Add(QuickKeyDefined.CashierView_HotKeyItemAdd, "HotKeyItemAddOperate");
            map.Add(QuickKeyDefined.CashierView_HotKeyItemSub, "HotKeyItemSubOperate");
            map.Add(QuickKeyDefined.CashierView_HotKeyItemMultiply, "HotKeyItemMultiplyOperate");
            map.Add(QuickKeyDefined.CashierView_HotKeyItemDivide, "HotKeyItemDivideOperate");
            map.Add(QuickKeyDefined.CashierView_HotKeyItemPageUp, "HotKeyItemPageUpOperate");
            map.Add(QuickKeyDefined.CashierView_HotKeyItemPageDown, "HotKeyItemPageDownOperate");

            //水吧配置数据
            workplaceMap = new Dictionary<string, string>();

            // This table is read only by GetWorkplaceQuickKeyBy and the WorkplaceMap property;
            // GetQuickKeyBy never looks here, even where the same service name appears in both
            // tables.
            workplaceMap.Add(QuickKeyDefined.MoreDialog_GiftCoupon, "GiftCoupon");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_WholeCancel, "OrderDelete");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderDiscount, "OrderDiscount");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_WholeDiscount, "OrderAllowance");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_CheckDiscounts, "CartDiscount");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_funcSaleMan, "SaleMan");
            // ItemCoupon, Deposit, OrderHistory, VipManage, CashBill, Shift, OrderClose and
            // OrderBackCharge are bound only in this table, so GetQuickKeyBy returns an empty list
            // for each of them.
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ItemCoupon, "ItemCoupon");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Shelling, "Shelling");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ClearZero, "ClearZero");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ReturnGoods, "OrderReturn");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Deposit, "Deposit");
            // OrderReprint is bound to seven identifiers in this table: this one, five detail-view
            // reprint keys and OrderInquiryDialog_Reprint. GetWorkplaceQuickKeyBy("OrderReprint")
            // therefore returns seven entries.
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderQuery, "OrderQuery");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderHistory, "OrderHistory");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_TakeOut, "TakeOut");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipManage, "VipManage");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_CashBill, "CashBill");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipQuery, "VipQuery");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Recharge, "VipCharge");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OpenBox, "CashBox");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Minimize, "Minimize");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_PrinterStatus, "ClosePrint");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Shift, "Shift");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Class, "SettleDuty");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Daily, "SettleDay");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Inventory, "BatchInventory");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_UnionPay, "UnionPayHelper");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Practice, "Practice");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_PayIn, "AccountsPayable");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipCreditSettle, "VipCreditSettle");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipIntegralBalance, "VipIntegralBalance");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipRegister, "VipRegister");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Store, "StoreOrder");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Cashs, "ExchangeOrder");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipOpenCard, "VipCard");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipAdjustIntegral, "VipIntegralChange");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ICCardToggle, "ICCardToggle");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipModify, "VipModify");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipReplaceCard, "VipReplaceCard");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipRefundCard, "VipRefundCard");
            workplaceMap.Add(QuickKeyDefined.OrderRetailDetailsView_ReturnGoods, "OrderReturn");
            workplaceMap.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Close, "OrderClose");
            workplaceMap.Add(QuickKeyDefined.OrderRetailDetailsView_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.OrderRechargeDetailsView_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.OrderRechargeDetailsView_BackChange, "OrderBackCharge");
            workplaceMap.Add(QuickKeyDefined.OrderStoreDetailsView_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.OrderRefundCardDetailsView_Reprint, "OrderReprint");
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_BackCharge, "OrderBackCharge");
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_Return, "OrderReturn");
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_Reprint, "OrderReprint");
        }

        /// <summary>
        /// Lists every key a shortcut may use: each code is the integer form of a
        /// System.Windows.Input.Key value, and each text is the string GetQuickKeyCode matches
        /// against.
        /// </summary>
        private void InitKeyCodeDic()
        {
            keyCodeAsStr = new Dictionary<int, string>();
            var strAry = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            for (var i = 0; i < strAry.Length; i++)
            {
                // This depends on Key.A through Key.Z being consecutive enum values: i = 2 gives
                // Key.A + 2, which is Key.C, stored with the text "C".
                keyCodeAsStr.Add(i + (int)System.Windows.Input.Key.A, strAry[i]);
            }
            // Only F1 to F4 and F9 to F12 are allowed; "F5" through "F8" have no entry, so
            // GetQuickKeyCode returns 0 for them.
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F1, "F1");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F2, "F2");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F3, "F3");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F4, "F4");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F9, "F9");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F10, "F10");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F11, "F11");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.F12, "F12");

            // "-" and "/" each appear under two codes (Subtract and OemMinus, Divide and
            // OemQuestion), so GetQuickKeyCode returns only one code of each pair.
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Add, "+");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Subtract, "-");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Multiply, "*");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Divide, "/");
            // Multi-word texts keep their space, so a lookup must pass "Page Up" or "page up";
            // "PageUp" finds nothing.
            keyCodeAsStr.Add((int)System.Windows.Input.Key.PageUp, "Page Up");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.PageDown, "Page Down");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemTilde, "`");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemComma, ",");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemPeriod, ".");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemQuestion, "/");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemSemicolon, ";");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemQuotes, "'");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemMinus, "-");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemPlus, "=");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemOpenBrackets, "[");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemCloseBrackets, "]");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.OemPipe, "\\");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Enter, "Enter");
            // Space is stored under the text 空格, so looking up "Space" finds nothing; likewise
            // Back and Del are the only texts that match the Backspace and Delete keys.
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Space, "空格");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Back, "Back");
            keyCodeAsStr.Add((int)System.Windows.Input.Key.Delete, "Del");
        }

        /// <summary>
        /// Returns the identifiers in the main table whose service equals serviceKey, compared with
        /// case-sensitive ==. Null or empty input, or a service with no binding, yields an empty
        /// list rather than null.
        /// </summary>
        public List<string> GetQuickKeyBy(string serviceKey)
        {
            List<string> res = new List<string>();
            if (!string.IsNullOrEmpty(serviceKey))
            {
                // The table is keyed by identifier, not by service, so every entry is scanned; for
                // example, "OrderQuery" matches both CashierView_OrderQuery and
                // ReprintView_OrderQuery.
                res = map.Where(o => o.Value == serviceKey).Select(o => o.Key).ToList();
            }
            return res;
        }

        /// <summary>
        /// Does the same reverse lookup as GetQuickKeyBy, but over workplaceMap only; for example,
        /// "SettleDuty" gives MoreDialog_Class, and "WorkSpace" gives an empty list.
        /// </summary>
        public List<string> GetWorkplaceQuickKeyBy(string serviceKey)
        {
            List<string> res = new List<string>();
            if (!string.IsNullOrEmpty(serviceKey))
            {
                res = workplaceMap.Where(o => o.Value == serviceKey).Select(o => o.Key).ToList();
            }
            return res;
        }

        /// <summary>
        /// Turns a key's display text into its Key code without regard to case, so "f1" and "page
        /// up" both match. With no match, FirstOrDefault returns a default KeyValuePair whose Key
        /// is 0, the value of Key.None; a null keyStr throws NullReferenceException at
        /// keyStr.ToLower().
        /// </summary>
        public int GetQuickKeyCode(string keyStr)
        {
            // Both sides are lowered with the current culture's rules, and the first matching
            // entry in enumeration order decides the result.
            return keyCodeAsStr.FirstOrDefault(o => o.Value.ToLower() == keyStr.ToLower()).Key;
        }
    }
}
