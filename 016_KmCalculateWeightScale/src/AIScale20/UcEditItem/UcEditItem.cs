/*
 * Provides an on-screen keypad for editing one item's price and/or quantity before it is passed
 * back to the caller. LoadInfo decides which input boxes are shown and starts the timer; the
 * keypad handlers edit whichever box iEdit selects. Each timer tick recomputes the estimated
 * amount from the entered values or the scale reading. Enter validates the input and raises
 * UcEditClick with OperType "1", and Close raises it with OperType "0"; both stop the timer and
 * unhook its tick handler.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Km_CalculateWeightScale.Common;
using static Km_CalculateWeightScale.Km_ScaleCommon;

namespace Km_CalculateWeightScale.AIScale20.UcEditItem
{
    public partial class UcEditItem : UserControl
    {
        /// <summary>
        /// Subscribers receive the filled OperInfo together with the item that LoadInfo loaded.
        /// </summary>
        public delegate void EditClickHandle(OperInfo info,LocalItemInfo item);
        public event EditClickHandle UcEditClick;
        int iEdit = 0;//0编辑价格，1编辑数量
        /// <summary>
        /// 修改后的价格
        /// </summary>
        public double EditPrice
        {
            get
            { 
                string text=txtPrice.Text;
                if (string.IsNullOrEmpty(text))
                    return 0;
                double price=0;
                // Empty or unparsable text such as "." gives 0, so the estimate shows 0 while
                // input is incomplete.
                if (!double.TryParse(text, out price))
                    return 0;
                return price;
            }
        }
        /// <summary>
        /// 修改后的数量
        /// </summary>
        public int EditQnty
        {
            get
            {
                string text = txtQnty.Text;
                if (string.IsNullOrEmpty(text))
                    return 0;
                int qnty = 0;
                // int.TryParse rejects decimals, so "2.5" reads as 0 here even though the keypad
                // allows a point.
                if (!int.TryParse(text, out qnty))
                    return 0;
                return qnty;
            }
        }
        /// <summary>
        /// 商品基本信息
        /// </summary>
        LocalItemInfo ItemInfo;
        public UcEditItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 因为单次只弹出编辑一个输入一个界面，故改为共用，可以避免重复初始化
        /// </summary>
        /// <param name="_ItemInfo"></param>
        /// <param name="priceFlag"></param>
        /// <param name="QntyFlag"></param>
        public void LoadInfo(LocalItemInfo _ItemInfo, bool priceFlag, bool QntyFlag)
        {
            this.ucItem.LoadItemInfo(_ItemInfo, 1);
            this.ItemInfo = _ItemInfo;
            // The control is reused, so each load first hides both boxes and resets their borders
            // to black before deciding again.
            lblPrice.Visible = false; pnPrice.Visible = false; pnPrice.Back = Color.Black;
            lblQnty.Visible = false; pnQnty.Visible = false; pnQnty.Back = Color.Black;
            txtTip.Text = "";
            if (priceFlag)
            {
                string utt = ItemInfo.UnitName;
                if (string.IsNullOrEmpty(utt) || utt == "公斤" || utt.ToLower() == "kg")
                    utt = "Kg";
                // For weighed items (ItemType 0) priced per Kg, this changes ItemInfo itself: the
                // unit becomes 斤 and the price is halved, e.g. 20 per Kg becomes 10 per 斤, and
                // GetConvertNum later returns 2 for it.
                if (Km_WmAceSetting.PriceWithUnitg && utt == "Kg" && ItemInfo.ItemType == 0)
                {
                    ItemInfo.UnitName = "斤";
                    ItemInfo.SalePrice = ItemInfo.SalePrice / 2;
                }
                utt = ItemInfo.UnitName;
                lblPrice.Text = "请输入修改后的价格(XX.XX元/" + utt + ")";
                
                lblPrice.Visible = true; pnPrice.Visible = true;
                pnPrice.Back = Color.FromArgb(53, 160, 254);
                iEdit = 0;
                txtPrice.Text = "";
            }

            // Only ItemType 1 items get a quantity box; weighed items take their quantity from the
            // scale in KeyEnter_Ele_ClickAfter.
            if (QntyFlag && ItemInfo.ItemType == 1)
            {
                lblQnty.Text = "请输入修改后的数量(XX" + ItemInfo.UnitName + ")";
                lblQnty.Visible = true; pnQnty.Visible = true;
                txtQnty.Text = "";
                // When no price box is shown, keypad input goes to the quantity box.
                if (!pnPrice.Visible)
                { pnQnty.Back = Color.FromArgb(53, 160, 254); iEdit = 1; }
            }
            // The timer, with its 200 ms interval, drives Tc_Tick to refresh the estimate while
            // the editor is open.
            tc.Tick += Tc_Tick;
            tc.Start();
        }
        /// <summary>
        /// 输入数字
        /// </summary>
        private void KeyNum_Click(object sender, EventArgs e)
        {
            //输入数字，小数最多两位
            string val = (sender as BaseNum).Key;
            Label label = txtPrice;
            if (iEdit == 1)
                label = txtQnty;
            string old = label.Text;
            // A second point is ignored, and a key that would leave more than two decimals is
            // dropped whole: "12.3"+"4" gives "12.34", but "1.2"+"00" would be "1.200" and is
            // rejected.
            if (old.Contains(".") && val == ".")
                return;
            old += val;
            if (old.Contains("."))
            {
                int iIndex = old.IndexOf(".");
                if (old.Length - iIndex - 1 > 2)
                    return;
            }
            label.Text = old;
        }
        /// <summary>
        /// 回退
        /// </summary>
        private void KeyBack_Ele_ClickAfter(object sender, EventArgs e)
        {
            Label label = txtPrice;
            if (iEdit == 1)
                label = txtQnty;
            string old = label.Text;
            // The placeholder "0.00" is treated as empty, so Back on it leaves an empty box.
            if (old == "0.00")
                old = "";
            if (old.Length >= 1)
            {
                old = old.Substring(0, old.Length - 1);
            }
            label.Text = old;
        }
        /// <summary>
        /// 清除
        /// </summary>
        private void KeyClear_Ele_ClickAfter(object sender, EventArgs e)
        {
            Label label = txtPrice;
            if (iEdit == 1)
                label = txtQnty;
            label.Text = "";
        }
        /// <summary>
        /// 关闭,返回初始。
        /// </summary>
        private void KeyClose_Ele_ClickAfter(object sender, EventArgs e)
        {
            tc.Tick -= Tc_Tick;
            tc.Stop();
            OperInfo operInfo = new OperInfo();
            // No price or quantity is set on a close.
            operInfo.OperType = "0";
            UcEditClick?.Invoke(operInfo, ItemInfo);
        }
        /// <summary>
        /// 确认，返回
        /// </summary>
        private void KeyEnter_Ele_ClickAfter(object sender, EventArgs e)
        {
            OperInfo operInfo = new OperInfo();
            operInfo.OperType = "1";
            // Stays 1 unless a weighed item takes its quantity from the scale.
            operInfo.WeightConvert = 1;
            if (pnPrice.Visible)
            {
                double dPrice = 0;
                // Price is checked before quantity; each failure shows a tip, moves input to the
                // failing box and returns without raising the event, leaving the timer running.
                if (!double.TryParse(txtPrice.Text, out dPrice))
                {
                    txtTip.Text = "请输入正确的价格";
                    SetEditMode(0);
                    return;
                }
                if (dPrice <= 0)
                {
                    txtTip.Text = "输入的价格不能小于或等于0";
                    SetEditMode(0);
                    return;
                }
                if (dPrice > 99999)
                {
                    txtTip.Text = "价格过大，请检查";
                    SetEditMode(0);
                    return;
                }
                operInfo.Price = dPrice;
            }
            else
                operInfo.Price = ItemInfo.SalePrice;
            if (pnQnty.Visible)
            {
                int iQnty = 0;
                if (!int.TryParse(txtQnty.Text, out iQnty))
                {
                    txtTip.Text = "请输入正确的数量（整数）";
                    SetEditMode(1);
                    return;
                }
                if (iQnty <= 0)
                {
                    txtTip.Text = "输入的数量不能小于或等于0";
                    SetEditMode(1);
                    return;
                }
                if (iQnty > 99999)
                {
                    txtTip.Text = "输入的数量过大，请检查";
                    SetEditMode(1);
                    return;
                }
                operInfo.Qnty = iQnty;
            }
            else//计件商品数量为1，计重商品取称重重量
            {
                // With no quantity box, piece items count as 1 and weighed items use the current
                // scale weight.
                if(ItemInfo.ItemType == 1)
                    operInfo.Qnty = 1;
                else
                {
                    string stable = km_scalefun.ScaleParm?.Stable?.Trim();
                    bool bStable = ConvertHelper.ToBool(stable);
                    double weight = ConvertHelper.ToDouble(km_scalefun.ScaleParm?.Weight);
                    // An unstable reading only shows a tip; the user must press Enter again once
                    // the weight settles.
                    if (!bStable)
                    {
                        txtTip.Text = "重量不稳定，请稳定后再确认";
                        return;
                    }
                    operInfo.Qnty = weight;

                    // Qnty keeps the raw weight, and the unit factor travels separately in
                    // WeightConvert.
                    operInfo.WeightConvert = GetConvertNum();
                }
                
            }
            tc.Tick -= Tc_Tick;
            tc.Stop();
            UcEditClick?.Invoke(operInfo, ItemInfo);
        }
        private void SetEditMode(int val)
        {
            iEdit = val;
            if (val == 0)
            {
                pnPrice.Back = Color.FromArgb(53, 160, 254);
                pnQnty.Back = Color.Black;
            }
            else
            {
                pnPrice.Back = Color.Black;
                pnQnty.Back = Color.FromArgb(53, 160, 254);
            }
        }
        //价格和数量变更时预估金额
        private void Tc_Tick(object sender, EventArgs e)
        {
            // Stopping here and restarting at the end makes the next tick come a full interval
            // after this one finishes.
            tc.Stop();
            if (this.ItemInfo.ItemType == 1)//计件
            {
                int iQnty = EditQnty;
                if (!pnQnty.Visible)//若数量输入框不弹出则为1
                    iQnty = 1;
                double dPrice = EditPrice;
                if (!pnPrice.Visible)
                    dPrice = ItemInfo.SalePrice;
                // Example: quantity 3 at price 12.5 gives 37.50.
                double money = ConvertHelper.VarToFloat(iQnty, 3) * ConvertHelper.VarToFloat(dPrice, 2);
                txtMoney.Text = "修改后预估金额:" + ConvertHelper.VarToFloat(money, 2).ToString("0.00") + "元";
            }
            else//计重
            {
                string stable = km_scalefun.ScaleParm?.Stable?.Trim();
                bool bStable = ConvertHelper.ToBool(stable);
                
                double weight = ConvertHelper.VarToFloat(km_scalefun.ScaleParm?.Weight, 3);
                // While the weight is unstable, the previous estimate stays on screen.
                if (bStable)
                {
                    // Example: price 10 per 斤, weight 1.234 and factor 2 give 24.68.
                    double money = ConvertHelper.VarToFloat(pnPrice.Visible ? EditPrice : ItemInfo.SalePrice, 2) * ConvertHelper.VarToFloat(weight, 3) * GetConvertNum();
                    txtMoney.Text = "修改后预估金额:" + ConvertHelper.VarToFloat(money,2).ToString("0.00") + "元";
                }
            }

            tc.Start();
        }

        /// <summary>
        /// 根据getprice返回的价格的单位
        /// </summary>
        /// <returns></returns>
        public int GetConvertNum()
        {
            // An unrecognised unit is logged and returns 0, which makes the weighed estimate 0 and
            // WeightConvert 0.
            int iConvert = 0;
            // Trimmed and lowercased so "KG" or " kg " match; a null unit becomes null here and
            // takes the first branch, returning 1.
            string unit = ItemInfo.UnitName?.Trim().ToLower();
            if(string.IsNullOrEmpty(unit) || unit == "kg" || unit == "公斤" || unit == "千克")
            {
                iConvert = 1;
            }
            else if(unit == "500g" || unit == "斤" || unit == "市斤")
            {
                iConvert = 2;
            }
            else if (unit == "g" || unit == "克")
            {
                iConvert = 1000;
            }
            else
            {
                LoggerAI.LogError("预期外单位:" + unit);
            }
            return iConvert;
        }
        
        private void TxtPrice_Click(object sender, EventArgs e)
        {
            // Tapping a box, by single or double click, makes the keypad write into it and
            // highlights its border.
            SetEditMode(0);
        }

        private void TxtQnty_Click(object sender, EventArgs e)
        {
            SetEditMode(1);
        }
    }
}
