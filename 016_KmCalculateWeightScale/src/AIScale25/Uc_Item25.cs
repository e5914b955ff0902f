/*
 * Shows one item as a tile with picture, name, code, unit price and an optional estimated amount,
 * and reports clicks on any part as the bound LocalItemInfo. LoadItemInfo binds or clears an item
 * on a reused tile, while the two-argument constructor builds a tile already bound. SetImage and
 * SetMoney then update the picture and amount for whatever item is bound, so they are meant to run
 * after binding. The bound item is kept in one field that every click handler and GetItemInfo
 * read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.Common;

namespace Km_CalculateWeightScale.AIScale25
{
	public partial class Uc_Item25 : UserControl
	{
		private LocalItemInfo item;

		/// <summary>
		/// Handlers get the bound item, which is null if the tile was cleared.
		/// </summary>
		public delegate void BtnClickHandle(LocalItemInfo item);

		public event BtnClickHandle UcItemClicked;

		public Uc_Item25()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Passing null clears the tile and hides it, so one tile can be recycled for a changing
		/// item list.
		/// </summary>
		public void LoadItemInfo(LocalItemInfo info = null)
		{
			item = info;
			if (info != null)
			{
				try
				{
					txtName.Text = info.ItemName;
					// Names longer than 11 characters drop from the designer's 14.25pt to 11pt so
					// they fit the two-column cell.
					if (txtName.Text.Length > 11)
					{
						txtName.Font = new Font("微软雅黑", 11F, FontStyle.Bold);
					}
					string unit = info.UnitName?.Trim();
					// Empty unit, "公斤" or "kg" in any case all become "Kg", so "KG" displays as
					// "Kg".
					if (string.IsNullOrEmpty(unit) || unit == "公斤" || unit.ToLower() == "kg")
					{
						unit = "Kg";
					}
					// With PriceWithUnitg on and a Kg unit the price is halved and shown per 斤, so
					// 10.88 shows as "5.44/斤"; otherwise it is "10.88/Kg".
					txtPrice.Text = ((Km_WmAceSetting.PriceWithUnitg && unit == "Kg") ? $"{info.SalePrice / 2.0:0.00}/斤" : $"{info.SalePrice:0.00}/{unit}");
					txtBar.Text = info.ItemSubno;
					// Only .jpg, .png or .webp names, in any case, under StartupPath\ScaleAIFile
					// are loaded, and only when IsShowImage is 1; every other case, or a missing
					// file, falls back to DEFAULT.jpg there.
					if (!string.IsNullOrEmpty(info.ImaPath) && (info.ImaPath.ToLower().EndsWith(".jpg") || info.ImaPath.ToLower().EndsWith(".png") || info.ImaPath.ToLower().EndsWith(".webp")) && Km_WmAceSetting.IsShowImage == 1)
					{
						string path = global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile", info.ImaPath.Trim());
						if (global::System.IO.File.Exists(path))
						{
							pImage.BackgroundImage = ImageHelper.GetImageFromFile(path);
						}
						else
						{
							pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
						}
					}
					else
					{
						pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
					}
				}
				catch (Exception e)
				{
					LoggerAI.LogError("加载控件错误：" + e.Message);
				}
				// Shown even if loading threw, since the catch only logs.
				base.Visible = true;
			}
			else
			{
				base.Visible = false;
			}
		}

		/// <summary>
		/// Returns true when no item is bound.
		/// </summary>
		public bool IsShow()
		{
			return item == null;
		}

		public Uc_Item25(LocalItemInfo info, int y)
		{
			InitializeComponent();
			try
			{
				item = info;
				txtName.Text = info.ItemName;
				string unit = info.UnitName?.Trim();
				if (string.IsNullOrEmpty(unit) || unit == "公斤" || unit.ToLower() == "kg")
				{
					unit = "Kg";
				}
				// Unlike LoadItemInfo, always shows the price per the normalized unit, with no 斤
				// conversion.
				txtPrice.Text = $"{info.SalePrice:0.00}/{unit}";
				txtBar.Text = info.ItemSubno;
				if (!string.IsNullOrEmpty(info.ImaPath) && (info.ImaPath.ToLower().EndsWith(".jpg") || info.ImaPath.ToLower().EndsWith(".png") || info.ImaPath.ToLower().EndsWith(".webp")) && Km_WmAceSetting.IsShowImage == 1)
				{
					string path = global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile", info.ImaPath.Trim());
					if (global::System.IO.File.Exists(path))
					{
						pImage.BackgroundImage = ImageHelper.GetImageFromFile(path);
					}
					else
					{
						pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
					}
				}
				else
				{
					pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
				}
			}
			catch (Exception e)
			{
				LoggerAI.LogError("加载控件错误：" + e.Message);
			}
		}

		/// <summary>
		/// Right and bottom lines sit at Width-1 and Height-1 so the 1px gray border stays inside
		/// the client area.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Pen pen = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1f);
			e.Graphics.DrawLine(pen, new Point(0, 0), new Point(base.Width, 0));
			e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, base.Height));
			e.Graphics.DrawLine(pen, new Point(base.Width - 1, 0), new Point(base.Width - 1, base.Height - 1));
			e.Graphics.DrawLine(pen, new Point(0, base.Height - 1), new Point(base.Width - 1, base.Height - 1));
			base.OnPaint(e);
		}

		private void txtName_Click(object sender, EventArgs e)
		{
			if (this.UcItemClicked != null)
			{
				this.UcItemClicked(item);
			}
		}

		private void pImg_Click(object sender, EventArgs e)
		{
			if (this.UcItemClicked != null)
			{
				this.UcItemClicked(item);
			}
		}

		private void txtBar_Click(object sender, EventArgs e)
		{
			if (this.UcItemClicked != null)
			{
				this.UcItemClicked(item);
			}
		}

		private void txtPrice_Click(object sender, EventArgs e)
		{
			if (this.UcItemClicked != null)
			{
				this.UcItemClicked(item);
			}
		}

		public void SetLoadingImage()
		{
		}

		public LocalItemInfo GetItemInfo()
		{
			return item;
		}

		/// <summary>
		/// With no argument the picture is reloaded from the bound item's ImaPath, so an item must
		/// be bound first.
		/// </summary>
		internal void SetImage(string path2 = null)
		{
			if (string.IsNullOrEmpty(path2))
			{
				if (!string.IsNullOrEmpty(item.ImaPath) && (item.ImaPath.ToLower().EndsWith(".jpg") || item.ImaPath.ToLower().EndsWith(".png") || item.ImaPath.ToLower().EndsWith(".webp")) && Km_WmAceSetting.IsShowImage == 1)
				{
					string path = global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile", item.ImaPath.Trim());
					if (global::System.IO.File.Exists(path))
					{
						pImage.BackgroundImage = ImageHelper.GetImageFromFile(path);
					}
					else
					{
						pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
					}
				}
				else
				{
					pImage.BackgroundImage = ImageHelper.GetImageFromFile(global::System.IO.Path.Combine(global::System.Windows.Forms.Application.StartupPath, "ScaleAIFile\\DEFAULT.jpg"));
				}
				return;
			}
			// Tag holds the file set by the previous call; that file is deleted before the new one
			// is shown. After SetImage(byte[]) Tag is "Stream", which fails File.Exists, so
			// nothing is deleted.
			string oldPath = base.Tag?.ToString();
			if (!string.IsNullOrEmpty(oldPath) && global::System.IO.File.Exists(oldPath))
			{
				FileHelper.DeleteFile(oldPath);
				LoggerAI.LogDetail("删除原配图:" + oldPath);
			}
			pImage.BackgroundImage = ImageHelper.GetImageFromFile(path2);
			base.Tag = path2;
		}

		internal void SetImage(byte[] pic)
		{
			pImage.BackgroundImage = ByteToBitmap(pic);
			base.Tag = "Stream";
		}

		public Bitmap ByteToBitmap(byte[] ImageByte)
		{
			Bitmap result = null;
			try
			{
				using (global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream(ImageByte))
				{
					// The copy detaches the result from the stream, which the using block closes
					// right after. GDI+ needs a stream-backed Bitmap's stream to stay open.
					result = new Bitmap(new Bitmap(stream));
				}
			}
			catch (Exception e)
			{
				LoggerAI.LogError("加载图片流异常:" + e.Message);
			}
			// Null when the bytes cannot be decoded; the error is only logged.
			return result;
		}

		private void pImage_Click(object sender, EventArgs e)
		{
			if (this.UcItemClicked != null)
			{
				this.UcItemClicked(item);
			}
		}

		public Image GetImage()
		{
			return pImage.BackgroundImage;
		}

		/// <summary>
		/// Only items with ItemType 0 get an estimate from CommonHelper.GetMoney. A result of zero
		/// or less hides the label, as does having no item bound.
		/// </summary>
		public void SetMoney(double weight)
		{
			if (item == null)
			{
				txtMoney.Visible = false;
			}
			else if (item.ItemType == 0)
			{
				double money = CommonHelper.GetMoney(item, weight);
				if (money > 0.0)
				{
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
