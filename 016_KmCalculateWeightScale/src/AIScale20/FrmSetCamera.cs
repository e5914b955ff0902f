using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Lib_Common.Control;

namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>
    /// 识别区域设置: shows the camera picture (IAiJob.GetBitmap), the user drags the area, 保存 stores it
    /// with SaveCameraPoint(x, y, width, height) in camera pixels.
    /// </summary>
    public class FrmSetCamera : Form
    {
        protected readonly IAiJob Aijob = AIScaleFactory.GetAiJob();
        protected readonly PictureBox picCamera = new PictureBox { Name = "picCamera", Location = new Point(10, 10), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.StretchImage };
        protected readonly Button btnSave = new Button { Name = "btnSave", Text = "保存", Size = new Size(100, 36) };
        protected readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Size = new Size(100, 36), DialogResult = DialogResult.Cancel };
        private Rectangle area;
        private Point dragFrom;
        private bool dragging;

        /// <summary>显示比例: camera pixels × ViewScale = screen pixels</summary>
        protected virtual double ViewScale => 1.0;

        public FrmSetCamera()
        {
            Text = "识别区域设置";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            UIInfo ui = Aijob.GetUIInfo();
            // ViewScale is read inside the base constructor, so an override must return a constant
            // that needs no subclass field. For example, 1280×720 at 0.5 gives a 640×360 box.
            picCamera.Size = new Size((int)(ui.CameraPoint_Width * ViewScale), (int)(ui.CameraPoint_Height * ViewScale));
            // 20 leaves a 10 px margin on each side; 66 is the 15 px gap, the 36 px button row and
            // 15 px below it.
            ClientSize = new Size(picCamera.Width + 20, picCamera.Height + 66);
            btnSave.Location = new Point(ClientSize.Width - 220, picCamera.Bottom + 15);
            btnCancel.Location = new Point(ClientSize.Width - 110, picCamera.Bottom + 15);
            Controls.AddRange(new Control[] { picCamera, btnSave, btnCancel });
            CancelButton = btnCancel;
            // A new press drops the previous area and starts a zero-size one at the press point.
            picCamera.MouseDown += (s, e) => { dragging = true; dragFrom = e.Location; area = new Rectangle(e.Location, Size.Empty); };
            // Min and Max keep width and height positive when the drag goes up or left.
            picCamera.MouseMove += (s, e) => { if (dragging) { area = Rectangle.FromLTRB(Math.Min(dragFrom.X, e.X), Math.Min(dragFrom.Y, e.Y), Math.Max(dragFrom.X, e.X), Math.Max(dragFrom.Y, e.Y)); picCamera.Invalidate(); } };
            picCamera.MouseUp += (s, e) => dragging = false;
            picCamera.Paint += PicCamera_Paint;
            btnSave.Click += BtnSave_Click;
            Load += FrmSetCamera_Load;
        }

        protected virtual void FrmSetCamera_Load(object sender, EventArgs e)
        {
            LoadPicture();
            int x = 0, y = 0, w = 0, h = 0;
            // The stored area is shown only when the job returns 0; otherwise area stays empty
            // until the user drags.
            if (Aijob.GetCameraPoint(ref x, ref y, ref w, ref h) == 0)
            {
                area = new Rectangle(ToView(x), ToView(y), ToView(w), ToView(h));
            }
        }

        protected void LoadPicture()
        {
            byte[] pic;
            if (Aijob.GetBitmap(out pic) == 0 && pic != null && pic.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(pic))
                {
                    // Copying into a new Bitmap lets the stream be disposed, since an Image from
                    // FromStream needs its stream for its whole life.
                    picCamera.Image = new Bitmap(Image.FromStream(ms));
                }
            }
        }

        /// <summary>
        /// Math.Round rounds halves to even: at 0.5, camera 101 shows at 50 and saves back as 100.
        /// </summary>
        protected int ToView(int v) { return (int)Math.Round(v * ViewScale); }

        protected int ToCamera(int v) { return (int)Math.Round(v / ViewScale); }

        protected virtual void PicCamera_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.Red, 2))
            {
                e.Graphics.DrawRectangle(pen, area);
            }
        }

        protected virtual void BtnSave_Click(object sender, EventArgs e)
        {
            // A click without a drag leaves a zero-size area, which is refused before anything is
            // saved.
            if (area.Width <= 0 || area.Height <= 0)
            {
                MessageBoxEx.ShowAlert("请先拖动鼠标选择识别区域", this);
                return;
            }
            // At 0.5, a 320×180 drag is stored as 640×360 camera pixels.
            int ret = Aijob.SaveCameraPoint(ToCamera(area.X), ToCamera(area.Y), ToCamera(area.Width), ToCamera(area.Height));
            if (ret != 0)
            {
                // The form stays open after a failed save so the user can try again.
                MessageBoxEx.ShowAlert(string.Format("保存失败，返回码:{0} \n{1}", ret, Aijob.ConvertMsgByCode(ret)), this);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>1280 宽的摄像头: the same area form shown at half size.</summary>
    public class FrmSetCamera1280 : FrmSetCamera
    {
        /// <summary>
        /// A 1280-wide camera picture shows 640 wide.
        /// </summary>
        protected override double ViewScale => 0.5;
    }

    /// <summary>
    /// 多边形识别区域: four corners (drag the nearest one), saved with SaveCameraPoint(CameraPointSetting).
    /// </summary>
    public class FrmSetCameraext : FrmSetCamera
    {
        private Point[] corners;
        private int moving = -1;

        public FrmSetCameraext()
        {
            Text = "识别区域设置(多边形)";
            // The base drag handlers still run too, but their rectangle is neither drawn nor saved
            // by this form.
            picCamera.MouseDown += (s, e) => moving = Nearest(e.Location);
            // moving is -1 except between press and release, so moving without a button does
            // nothing.
            picCamera.MouseMove += (s, e) => { if (moving >= 0) { corners[moving] = e.Location; picCamera.Invalidate(); } };
            picCamera.MouseUp += (s, e) => moving = -1;
        }

        private int Nearest(Point p)
        {
            // Every press grabs some corner, however far away; on equal distance the lower index
            // wins.
            int best = 0;
            for (int i = 1; i < 4; i++)
            {
                if (Dist(corners[i], p) < Dist(corners[best], p)) best = i;
            }
            return best;
        }

        /// <summary>
        /// Squared distance orders the corners the same way as true distance without a square root.
        /// </summary>
        private static int Dist(Point a, Point b) { return (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y); }

        protected override void FrmSetCamera_Load(object sender, EventArgs e)
        {
            LoadPicture();
            Entity.CameraPointSetting p = Aijob.GetCameraPoint();
            // Minus 1 puts the default corners on the last visible pixel row and column.
            int w = picCamera.Width - 1, h = picCamera.Height - 1;
            // The index order 0 LeftTop, 1 RightTop, 2 RightBottom, 3 LeftBottom must match
            // BtnSave_Click.
            corners = p == null
                ? new[] { new Point(0, 0), new Point(w, 0), new Point(w, h), new Point(0, h) }
                : new[] { View(p.LeftTop), View(p.RightTop), View(p.RightBottom), View(p.LeftBottom) };
        }

        private Point View(Point p) { return new Point(ToView(p.X), ToView(p.Y)); }

        private Point Camera(Point p) { return new Point(ToCamera(p.X), ToCamera(p.Y)); }

        protected override void PicCamera_Paint(object sender, PaintEventArgs e)
        {
            // Paint can run before Load has built corners.
            if (corners == null) return;
            using (Pen pen = new Pen(Color.Red, 2))
            {
                e.Graphics.DrawPolygon(pen, corners);
            }
        }

        protected override void BtnSave_Click(object sender, EventArgs e)
        {
            // Unlike the base form there is no size check; the four corners are saved as they
            // stand, in camera pixels.
            int ret = Aijob.SaveCameraPoint(new Entity.CameraPointSetting
            {
                LeftTop = Camera(corners[0]),
                RightTop = Camera(corners[1]),
                RightBottom = Camera(corners[2]),
                LeftBottom = Camera(corners[3])
            });
            if (ret != 0)
            {
                MessageBoxEx.ShowAlert(string.Format("保存失败，返回码:{0} \n{1}", ret, Aijob.ConvertMsgByCode(ret)), this);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
