/*
 * A product tile for the scale screen. LoadItemInfo fills the labels from a LocalItemInfo, formats
 * the price with its unit, and decides whether the middle area shows a picture (pImage) or a green
 * block with the name (txtImg), moving the two between table columns so only one fills that space.
 * Clicks on the name, barcode, price, name block or picture all raise UcItemClicked with the
 * stored item. The SetImage overloads replace the picture and record its source in the control's
 * Tag, which GetImagePathByTag returns and SetImage(string) reads to delete the previous file.
 * SetMoney shows an estimated amount for a weight, and only for items whose ItemType is 0.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Drawing.Drawing2D;

namespace Km_CalculateWeightScale.AIScale20
{
    public partial class Uc_Item20 : UserControl, Inf_BaseUcItemOper
    {
        /// <summary>
        /// Handlers receive the item stored by the last LoadItemInfo call, which can be null.
        /// </summary>
        public delegate void BtnClickHandle(LocalItemInfo item);
        public event BtnClickHandle UcItemClicked;
        /// <summary>
        /// Set on every LoadItemInfo call, including to null; IsNeedShow, SetMoney and
        /// SetImage(string) read it.
        /// </summary>
        LocalItemInfo item;

        public Uc_Item20()
        {
            InitializeComponent();
        }
        /// <summary>
        /// y is the 1-based position on the screen, shown as a circled digit when it is 1 to 4.
        /// </summary>
        public Uc_Item20(LocalItemInfo info, int y)
        {
            InitializeComponent();
            LoadItemInfo(info, y);
        }

        public void LoadItemInfo(LocalItemInfo info, int y)
        {
            try
            {
                // The item is stored before the null check, so a null info clears the stored item
                // but leaves the labels showing their earlier text.
                this.item = info;
                if (info == null) return;
                txtName.Text = info.ItemName;
                // Names longer than 8 characters drop from the designer's 14.25pt to 12pt so they
                // fit; a tile reloaded with a shorter name keeps the smaller font.
                if (txtName.Text.Length > 8)
                {
                    txtName.Font = new Font("微软雅黑", 12, FontStyle.Bold);
                }
                // A null or blank unit, "公斤", or "kg" in any case all become "Kg", so the
                // half-price branch below catches every one of them; for example, " KG " trims to
                // "KG" and becomes "Kg".
                string unit = info.UnitName?.Trim();
                if (string.IsNullOrEmpty(unit) || unit == "公斤" || unit.ToLower() == "kg")
                {
                    unit = "Kg";
                }
                // 克模式下，显示用斤替代kg，乘以0.5
                if (Km_WmAceSetting.PriceWithUnitg && unit == "Kg")
                {
                    // The price per Kg is halved for a per-jin display, e.g. SalePrice 10.88 shows
                    // "5.44/斤".
                    txtPrice.Text = (info.SalePrice / 2).ToString("0.00") + "/斤";
                }
                else
                {
                    txtPrice.Text = info.SalePrice.ToString("0.00") + "/" + unit;
                }
                txtBar.Text = info.ItemSubno;
                switch (y)
                {
                    case 1: txtIndex.Text = "①"; break;
                    case 2: txtIndex.Text = "②"; break;
                    case 3: txtIndex.Text = "③"; break;
                    case 4: txtIndex.Text = "④"; break;
                    default: txtIndex.Text = ""; break;
                }
                // A picture is used only when the item names an image and IsShowImage is 1; the
                // file is looked up under the ScaleAIFile folder next to the executable.
                if (!string.IsNullOrEmpty(info.ImaPath) && Km_WmAceSetting.IsShowImage == 1)
                {
                    string path = Path.Combine(Application.StartupPath, "ScaleAIFile", info.ImaPath.Trim());
                    string ext = Path.GetExtension(path).ToLower();
                    // Only existing .webp, .jpg or .png files qualify, and the extension is
                    // lower-cased first, so ".JPG" also passes.
                    if (File.Exists(path) && (ext == ".webp" || ext == ".jpg" || ext == ".png"))
                    {
                        txtImg.Visible = false;
                        // Parking txtImg in the narrow column 0 with span 1 and putting pImage
                        // into columns 1 to 4 lets the picture take the space the name block
                        // covered; the other branches restore the designer layout.
                        tableLayoutPanel1.SetColumn(txtImg, 0);
                        tableLayoutPanel1.SetColumnSpan(txtImg, 1);
                        pImage.Visible = true;
                        // The picture arrives later from a background task, so LoadItemInfo
                        // returns before it appears.
                        LoadImageAsync(path);
                        tableLayoutPanel1.SetColumn(pImage, 1);
                        tableLayoutPanel1.SetColumnSpan(pImage, 4);
                    }
                    else
                    {
                        pImage.Visible = false;
                        tableLayoutPanel1.SetColumn(pImage, 5);
                        tableLayoutPanel1.SetColumnSpan(pImage, 1);
                        txtImg.Visible = true;
                        tableLayoutPanel1.SetColumn(txtImg, 1);
                        tableLayoutPanel1.SetColumnSpan(txtImg, 4);
                        txtImg.Text = txtName.Text;
                    }
                }
                else
                {
                    pImage.Visible = false;
                    tableLayoutPanel1.SetColumn(pImage, 5);
                    tableLayoutPanel1.SetColumnSpan(pImage, 1);
                    txtImg.Visible = true;
                    tableLayoutPanel1.SetColumn(txtImg, 1);
                    tableLayoutPanel1.SetColumnSpan(txtImg, 4);
                    txtImg.Text = txtName.Text;
                }
            }
            catch (Exception e)
            {
                LoggerAI.LogError("加载控件错误：" + e.Message);
            }
        }

        private void LoadImageAsync(string imagePath)
        {
            // Decoding runs on a thread-pool task, and the assignment is posted to the UI thread
            // with BeginInvoke when needed; any failure is only logged, leaving the picture empty.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Image img = Common.ImageHelper.GetImageFromFile(imagePath);
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new Action(() => { pImage.BackgroundImage = img; }));
                    }
                    else
                    {
                        pImage.BackgroundImage = img;
                    }
                }
                catch (Exception ex)
                {
                    LoggerAI.LogError("LoadImageAsync异常:" + ex.Message);
                }
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws a 1px #C0C0C0 border; the right and bottom lines use Width - 1 and Height - 1
            // so they stay inside the client area.
            Pen p = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1);
            e.Graphics.DrawLine(p, new Point(0, 0), new Point(this.Width, 0));
            e.Graphics.DrawLine(p, new Point(0, 0), new Point(0, this.Height));
            e.Graphics.DrawLine(p, new Point(this.Width - 1, 0), new Point(this.Width - 1, this.Height - 1));
            e.Graphics.DrawLine(p, new Point(0, this.Height - 1), new Point(this.Width - 1, this.Height - 1));
            base.OnPaint(e);
        }

        /// <summary>
        /// Every click handler in this control forwards the same stored item, so the whole tile
        /// behaves as one button.
        /// </summary>
        private void txtName_Click(object sender, EventArgs e)
        {
            if (UcItemClicked != null)
            {
                UcItemClicked(item);
            }
        }

        private void pImg_Click(object sender, EventArgs e)
        {
            if (UcItemClicked != null)
            {
                UcItemClicked(item);
            }
        }

        private void txtBar_Click(object sender, EventArgs e)
        {
            if (UcItemClicked != null)
            {
                UcItemClicked(item);
            }
        }

        private void txtPrice_Click(object sender, EventArgs e)
        {
            if (UcItemClicked != null)
            {
                UcItemClicked(item);
            }
        }

        public LocalItemInfo GetItemInfo()
        {
            return item;
        }

        /// <summary>
        /// With an empty path, the choice between picture and name block is redone from the item's
        /// ImaPath, loading the file on the calling thread; with a path, the file recorded in Tag
        /// is deleted and the new picture shown.
        /// </summary>
        public void SetImage(string path2)
        {
            if (string.IsNullOrEmpty(path2))
            {
                if (!string.IsNullOrEmpty(item.ImaPath) && Km_WmAceSetting.IsShowImage == 1)
                {
                    string path = Path.Combine(Application.StartupPath, "ScaleAIFile", item.ImaPath.Trim());
                    string ext = Path.GetExtension(path).ToLower();
                    if (File.Exists(path) && (ext == ".webp" || ext == ".jpg" || ext == ".png"))
                    {
                        txtImg.Visible = false;
                        tableLayoutPanel1.SetColumn(txtImg, 0);
                        tableLayoutPanel1.SetColumnSpan(txtImg, 1);
                        pImage.Visible = true;
                        pImage.BackgroundImage = Common.ImageHelper.GetImageFromFile(path);
                        tableLayoutPanel1.SetColumn(pImage, 1);
                        tableLayoutPanel1.SetColumnSpan(pImage, 4);
                    }
                    else
                    {
                        pImage.Visible = false;
                        tableLayoutPanel1.SetColumn(pImage, 5);
                        tableLayoutPanel1.SetColumnSpan(pImage, 1);
                        txtImg.Visible = true;
                        tableLayoutPanel1.SetColumn(txtImg, 1);
                        tableLayoutPanel1.SetColumnSpan(txtImg, 4);
                        txtImg.Text = txtName.Text;
                    }
                }
                else
                {
                    pImage.Visible = false;
                    tableLayoutPanel1.SetColumn(pImage, 5);
                    tableLayoutPanel1.SetColumnSpan(pImage, 1);
                    txtImg.Visible = true;
                    tableLayoutPanel1.SetColumn(txtImg, 1);
                    tableLayoutPanel1.SetColumnSpan(txtImg, 4);
                    txtImg.Text = txtName.Text;
                }
            }
            else
            {
                // Tag holds the path given to the previous call; the value "Stream" set by the
                // byte-array overload is not an existing file, so nothing is deleted in that case.
                string oldPath = this.Tag?.ToString();
                if (!string.IsNullOrEmpty(oldPath) && File.Exists(oldPath))
                {
                    Common.FileHelper.DeleteFile(oldPath);
                    LoggerAI.LogDetail("删除原配图:" + oldPath);
                }
                txtImg.Visible = false;
                tableLayoutPanel1.SetColumn(txtImg, 0);
                tableLayoutPanel1.SetColumnSpan(txtImg, 1);
                pImage.Visible = true;
                pImage.BackgroundImage = Common.ImageHelper.GetImageFromFile(path2);
                tableLayoutPanel1.SetColumn(pImage, 1);
                tableLayoutPanel1.SetColumnSpan(pImage, 4);
                // Saved so the next call can delete this file and so GetImagePathByTag can report
                // it.
                this.Tag = path2;
            }
        }

        /// <summary>
        /// Shows a picture decoded from bytes and marks Tag with "Stream" since there is no file
        /// behind it.
        /// </summary>
        public void SetImage(byte[] pic)
        {
            txtImg.Visible = false;
            tableLayoutPanel1.SetColumn(txtImg, 0);
            tableLayoutPanel1.SetColumnSpan(txtImg, 1);
            pImage.Visible = true;
            pImage.BackgroundImage = ByteToBitmap(pic);
            tableLayoutPanel1.SetColumn(pImage, 1);
            tableLayoutPanel1.SetColumnSpan(pImage, 4);
            this.Tag = "Stream";
        }

        private Bitmap ByteToBitmap(byte[] ImageByte)
        {
            Bitmap map = null;
            try
            {
                using (MemoryStream stream = new MemoryStream(ImageByte))
                {
                    // Copying into a second Bitmap lets the image outlive the MemoryStream closed
                    // by the using block; if decoding fails the method returns null and the
                    // picture box shows nothing.
                    map = new Bitmap(new Bitmap(stream));
                }
            }
            catch (Exception exception) { LoggerAI.LogError("加载图片流异常:" + exception.Message); }
            return map;
        }

        private void PImage_Click(object sender, EventArgs e)
        {
            UcItemClicked?.Invoke(item);
        }

        public Image GetImage()
        {
            return pImage.BackgroundImage;
        }

        /// <summary>
        /// True only once a non-null item has been loaded.
        /// </summary>
        public bool IsNeedShow()
        {
            return item != null;
        }

        public string GetImagePathByTag()
        {
            return this.Tag?.ToString();
        }

        /// <summary>
        /// The amount is hidden when no item is loaded, when ItemType is not 0, or when the
        /// computed money is zero or negative.
        /// </summary>
        public void SetMoney(double weight)
        {
            if (item == null)
            {
                txtMoney.Visible = false;
                return;
            }
            if (item.ItemType == 0)
            {
                double money = Common.CommonHelper.GetMoney(item, weight);
                if (money > 0)
                {
                    // The amount is printed with the default double formatting, so it is not
                    // rounded to two decimals here.
                    txtMoney.Text = $"预估金额: {money} 元";
                    txtMoney.Visible = true;
                }
                else
                {
                    txtMoney.Visible = false;
                }
            }
            else
            {
                txtMoney.Visible = false;
            }
        }
    }
}
