/*
 * Shows one item as a tile with a circled position number, name, sub number, unit price, picture
 * and a hidden estimated-money line. LoadItemInfo or the two-argument constructor fills the labels
 * and picks a picture; SetImage can later swap in a file or byte-array picture and restore the
 * item's own. The control's Tag records the last swapped-in picture, so SetImage and
 * GetImagePathByTag share it. Every click on the name, sub number, price or picture raises
 * UcItemClicked with the stored item, and SetMoney uses that same item to show an estimated
 * amount.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Km_CalculateWeightScale.Common;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// 推荐商品列表项
    /// </summary>
    public partial class Uc_Item20_Ext : UserControl, Inf_BaseUcItemOper
    {
        /// <summary>
        /// The item shown by this tile; it is null until loaded or when LoadItemInfo gets null, and
        /// every other member reads it.
        /// </summary>
        LocalItemInfo item;
        public Uc_Item20_Ext()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores info first, so passing null empties the tile's item and makes IsNeedShow return
        /// false, though the labels keep their old text. Any exception in the filling steps is
        /// logged and leaves the tile partly filled.
        /// </summary>
        public void LoadItemInfo(LocalItemInfo info, int y)
        {
            item = info;
            if (info == null)
            { return; }
            try
            {
                string num = "";
                // Only positions 1 to 8 get a circled-digit prefix; any other y leaves num empty
                // and the name is shown unprefixed.
                switch (y)
                {
                    case 1:
                        num = "①";
                        break;
                    case 2:
                        num = "②";
                        break;
                    case 3:
                        num = "③";
                        break;
                    case 4:
                        num = "④";
                        break;
                    case 5:
                        num = "⑤";
                        break;
                    case 6:
                        num = "⑥";
                        break;
                    case 7:
                        num = "⑦";
                        break;
                    case 8:
                        num = "⑧";
                        break;
                }
                txtName.Text = num + info.ItemName;
                // The length test uses ItemName alone, without the prefix, so a 12-character name
                // switches the label to an 11-point bold font.
                if (info.ItemName.Length > 11)
                {
                    txtName.Font = new Font("微软雅黑", 11, FontStyle.Bold);
                }
                // An empty or missing unit, "公斤" or any casing of "kg" all become "Kg", so the
                // per-jin branch below catches every kilogram spelling.
                string d_name = info.UnitName?.Trim();
                if (string.IsNullOrEmpty(d_name) || d_name == "公斤" || d_name.ToLower() == "kg")
                {
                    d_name = "Kg";
                }
                // With the per-jin setting on, a kilogram price is halved and shown per 斤; a
                // SalePrice of 10.88 shows as "5.44/斤". Other units keep the price as stored.
                if (Km_WmAceSetting.PriceWithUnitg && d_name == "Kg")
                {
                    txtPrice.Text = (info.SalePrice/2f).ToString("0.00") + "/斤";
                }
                else
                {
                    txtPrice.Text = info.SalePrice.ToString("0.00") + "/" + d_name;
                }
                
                txtBar.Text = info.ItemSubno; 
                // The item's own picture is used only when the path ends in .jpg, .png or .webp
                // (any case), pictures are switched on, and the file exists under ScaleAIFile next
                // to the executable; every other case loads DEFAULT.jpg from there.
                if (!string.IsNullOrEmpty(info.ImaPath))
                {
                    // The extension test runs on the untrimmed path while the file lookup trims
                    // it, so a path like "a.jpg " with a trailing space fails here and gets the
                    // default picture.
                    if (info.ImaPath.ToLower().EndsWith(".jpg") || info.ImaPath.ToLower().EndsWith(".png") || info.ImaPath.ToLower().EndsWith(".webp"))
                    {
                        if (Km_WmAceSetting.IsShowImage == 1)
                        {
                            //商品图
                            string img_path = Path.Combine(Application.StartupPath, "ScaleAIFile", info.ImaPath.Trim());
                            if (File.Exists(img_path))
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(img_path);
                            }
                            else
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                            }
                        }
                        else
                        {
                            pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                        }
                    }
                    else
                    {
                        pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                    }
                }
                else
                {
                    pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, so a bad item or missing image file
                // does not stop the rest of the list from being built.
                LoggerAI.LogError("加载控件错误：" + ex.Message);
            }
        }

        /// <summary>
        /// True once a non-null item has been stored, by either constructor or by LoadItemInfo.
        /// </summary>
        public bool IsNeedShow()
        {
            return item != null;
        }

        /// <summary>
        /// Fills the tile in one step but, unlike LoadItemInfo, adds no position number, keeps the
        /// designer font and never converts to a per-jin price.
        /// </summary>
        public Uc_Item20_Ext(LocalItemInfo info, int y)
        {
            InitializeComponent();
            try
            {
                // The item is stored before any field is read, so a null info makes the next line
                // throw into the catch below and leaves item null.
                item = info;
                txtName.Text = info.ItemName;
                string d_name = info.UnitName?.Trim();
                if (string.IsNullOrEmpty(d_name) || d_name == "公斤" || d_name.ToLower() == "kg")
                {
                    d_name = "Kg";
                }
                txtPrice.Text = info.SalePrice.ToString("0.00") + "/" + d_name;
                txtBar.Text = info.ItemSubno;
                if (!string.IsNullOrEmpty(info.ImaPath))
                {
                    if (info.ImaPath.ToLower().EndsWith(".jpg") || info.ImaPath.ToLower().EndsWith(".png") || info.ImaPath.ToLower().EndsWith(".webp"))
                    {
                        if (Km_WmAceSetting.IsShowImage == 1)
                        {
                            //商品图
                            string img_path = Path.Combine(Application.StartupPath, "ScaleAIFile", info.ImaPath.Trim());
                            if (File.Exists(img_path))
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(img_path);
                            }
                            else
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                            }
                        }
                        else
                        {
                            pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                        }
                    }
                    else
                    {
                        pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                    }
                }
                else
                {
                    pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("加载控件错误：" + ex.Message);
            }
        }

        /// <summary>
        /// Draws a 1-pixel light grey frame before the normal painting; right and bottom edges sit
        /// at Width-1 and Height-1 so they fall inside the visible area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1f);
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(this.Width, 0));
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, this.Height));
            e.Graphics.DrawLine(pen, new Point(this.Width - 1, 0), new Point(this.Width - 1, this.Height - 1));
            e.Graphics.DrawLine(pen, new Point(0, this.Height - 1), new Point(this.Width - 1, this.Height - 1));
            base.OnPaint(e);
        }

        /// <summary>
        /// 商品点击事件
        /// </summary>
        public event BtnClickHandle UcItemClicked;

        /// <summary>
        /// 点击事件委托
        /// </summary>
        /// <param name="item"></param>
        public delegate void BtnClickHandle(LocalItemInfo item);

        /// <summary>
        /// This handler and the ones for the price, sub number and picture all raise the same event
        /// with the current item, which may be null.
        /// </summary>
        private void txtName_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        private void pImg_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        private void txtBar_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        private void txtPrice_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <returns></returns>
        public LocalItemInfo GetItemInfo()
        {
            return item;
        }

        /// <summary>
        /// 更换商品图片
        /// </summary>
        /// <param name="path2">文件全路径</param>
        public void SetImage(string path2)
        {
            //优先校验是否是PLU图
            if (string.IsNullOrEmpty(path2))
            {
                // An empty path2 means going back to the item's own picture by the same rules
                // LoadItemInfo uses; this branch reads item without a check, so an item must
                // already be loaded.
                if (!string.IsNullOrEmpty(item.ImaPath))
                {
                    if (item.ImaPath.ToLower().EndsWith(".jpg") || item.ImaPath.ToLower().EndsWith(".png") || item.ImaPath.ToLower().EndsWith(".webp"))
                    {
                        if (Km_WmAceSetting.IsShowImage == 1)
                        {
                            //商品图
                            string img_path = Path.Combine(Application.StartupPath, "ScaleAIFile", item.ImaPath.Trim());
                            if (File.Exists(img_path))
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(img_path);
                            }
                            else
                            {
                                pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                            }
                        }
                        else
                        {
                            pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                        }
                    }
                    else
                    {
                        pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                    }
                }
                else
                {
                    pImage.BackgroundImage = ImageHelper.GetImageFromFile(Path.Combine(Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
                }
                // Tag is left as it was, so the last swapped-in photo file stays recorded and is
                // deleted by the next non-empty call.
                return;
            }
            //非此处视为更换了临时拍照图，需且只能删除上次的拍照图
            string old_path = this.Tag?.ToString();
            //删除之前的桌秤图
            if (!string.IsNullOrEmpty(old_path) && File.Exists(old_path))
            {
                // Tag is the only record of the earlier photo, so removing its file here keeps
                // just one swapped-in photo on disk per tile.
                FileHelper.DeleteFile(old_path);
                LoggerAI.LogDetail("删除原配图:" + old_path);
            }
            pImage.BackgroundImage = ImageHelper.GetImageFromFile(path2);
            // Saved after loading so the next call, or GetImagePathByTag, sees the file now on
            // screen.
            this.Tag = path2;
        }
        /// <summary>
        /// 更换商品图片
        /// </summary>
        /// <param name="pic">图片流</param>
        public void SetImage(byte[] pic)
        {
            // A failed conversion returns null, which clears the picture.
            pImage.BackgroundImage = ByteToBitmap(pic);
            // "Stream" marks that the picture came from bytes with no file; GetImagePathByTag
            // returns it unchanged and a later SetImage treats it as the old path.
            this.Tag = "Stream";
        }

        /// <summary>
        /// 从图片流转为图片
        /// </summary>
        /// <param name="ImageByte">图片字节</param>
        /// <returns>创建的位图</returns>
        private Bitmap ByteToBitmap(byte[] ImageByte)
        {
            Bitmap mBitmap = null;
            try
            {
                //定义一个内存流对象 MemoryStream构造函数的参数是一个byte类型数组，参数出是图片文件的二进制表现形式。
                using (MemoryStream mMemoryStream = new MemoryStream(ImageByte))
                {
                    //复制一份位图，使其不再依赖内存流
                    mBitmap = new Bitmap(new Bitmap(mMemoryStream));
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, so callers get null back instead of an exception.
                LoggerAI.LogError("加载图片流异常:" + ex.Message);
            }
            return mBitmap;
        }

        private void pImage_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        /// <summary>
        /// 获取商品的图片
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            // Returns the picture shown now, whether from LoadItemInfo, either SetImage overload,
            // or DEFAULT.jpg.
            return pImage.BackgroundImage;
        }
        /// <summary>
        /// 获取tag信息
        /// </summary>
        /// <returns></returns>
        public string GetImagePathByTag()
        {
            // Gives a file path after SetImage with a path, "Stream" after SetImage with bytes, or
            // null if neither has run.
            return this.Tag?.ToString();
        }

        /// <summary>
        /// 更改金额提示
        /// </summary>
        public void SetMoney(double weight)
        {
            // With no item there is nothing to price, so the line is hidden.
            if (item == null)
            {
                txtMoney.Visible = false;
                return;
            }
            // Only ItemType 0, weighed by the scale, gets an estimate; fixed-price items keep the
            // line hidden.
            if (item.ItemType == 0)
            {
                //称重商品显示金额
               var m= CommonHelper.GetMoney(item, weight);
                // A zero or negative amount, such as with an empty scale, hides the line instead
                // of showing 0; a positive amount is printed with its default number format.
                if (m > 0)
                {
                    txtMoney.Text = string.Format("预估金额: {0} 元",m);
                    txtMoney.Visible = true;
                }
                else
                {
                    txtMoney.Visible = false;
                }
            }
            else
            {
                //固价商品不显示
                txtMoney.Visible = false;
            }
        }
    }
}
