using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Km_CalculateWeightScale;
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Newtonsoft.Json;

namespace KmScaleHost
{
    /// <summary>
    /// The till's part, in the order Km_CalculateWeightScale expects it: kmjxc.ini, the scale
    /// ([Scale] ScaleType, WeighPort, BaudRate, DataLength, StopLength, OddEven) polled into
    /// Km_ScaleCommon.km_scalefun, the items (ERPItems.json beside the program) in
    /// Km_WmAceSetting.ERPItems, AI recognition on a stable weight, the sale list.
    /// </summary>
    public class FrmHost : Form
    {
        /// <summary>
        /// A Forms timer, so ticks run on the UI thread and may touch the labels directly.
        /// </summary>
        private readonly Timer timer = new Timer();
        private readonly Label lbWeight = new Label { Name = "lbWeight", Font = new Font(FontFamily.GenericMonospace, 28F), Location = new Point(10, 10), Size = new Size(360, 50) };
        private readonly Label lbState = new Label { Name = "lbState", Location = new Point(10, 65), Size = new Size(560, 22) };
        private readonly ListBox lstSale = new ListBox { Name = "lstSale", Location = new Point(10, 130), Size = new Size(560, 200) };
        private string scaleType = "";
        /// <summary>
        /// True once recognition opened for the current load; cleared when the weight falls below
        /// WeigthToMatch.
        /// </summary>
        private bool matched;

        public List<string> SaleCodes { get; } = new List<string>();
        /// <summary>
        /// Set by StartTill; the engine starts in the background and nothing here waits for its
        /// result.
        /// </summary>
        public Task<int> AiInit { get; private set; }
        public string Status => lbState.Text;

        public FrmHost()
        {
            Text = "KmScaleHost";
            ClientSize = new Size(580, 340);
            Controls.AddRange(new Control[] { lbWeight, lbState, lstSale });
            // Names and actions pair by index; keep both arrays the same length and order.
            string[] names = { "置零", "去皮", "清皮", "打印", "钱箱", "AI设置" };
            EventHandler[] actions = {
                (s, e) => weightCalculateFactory.SendZero(scaleType),
                (s, e) => weightCalculateFactory.SendTare(scaleType, Km_ScaleCommon.km_scalefun.ScaleParm.Weight),
                (s, e) => weightCalculateFactory.CleanTare(scaleType, "0"),
                (s, e) => PrintSale(),
                (s, e) => weightCalculateFactory.OpenCashDrawer(scaleType),
                (s, e) => { using (FrmAISetting f = new FrmAISetting()) f.ShowDialog(this); } };
            for (int i = 0; i < names.Length; i++)
            {
                Button b = new Button { Name = "btn" + i, Text = names[i], Location = new Point(10 + i * 93, 92), Size = new Size(88, 32) };
                b.Click += actions[i];
                Controls.Add(b);
            }
            // The scale is read first so matching sees this tick's weight and stability.
            timer.Tick += (s, e) => { ReadScale(); MatchOnStableWeight(); };
            Load += (s, e) => StartTill();
            FormClosed += (s, e) => StopTill();
        }

        private static string Ini(string section, string key, string def)
        {
            // kmjxc.ini beside the program is opened again on every read.
            return new veltaren.Km_IniFile(Path.Combine(Application.StartupPath, "kmjxc.ini")).ReadString(section, key, def);
        }

        /// <summary>Settings, scale, items, AI engine: the till's start-up.</summary>
        public void StartTill()
        {
            Km_WmAceSetting.LoadIniValue();
            scaleType = Ini("Scale", "ScaleType", "0");
            // Passed in this order: baud rate, data length, port, stop length, parity; the
            // defaults are 9600, 8, COM1, 1, 0.
            string[] comParams = { Ini("Scale", "BaudRate", "9600"), Ini("Scale", "DataLength", "8"), Ini("Scale", "WeighPort", "COM1"), Ini("Scale", "StopLength", "1"), Ini("Scale", "OddEven", "0") };
            weightCalculateFactory.ScaleInit(scaleType, comParams);
            // A failed open leaves the timer stopped, so neither weighing nor recognition runs;
            // items and the AI engine still load.
            if (weightCalculateFactory.scales == null || weightCalculateFactory.Returns == -1)
            {
                lbState.Text = "秤打开失败: " + scaleType + " " + (weightCalculateFactory.Messages ?? "");
            }
            else
            {
                Dictionary<string, string> ui = new Dictionary<string, string>();
                weightCalculateFactory.UIControl(scaleType, ui);
                // km_scalefun is created only when the scale opened; ReadScale uses it, so the
                // timer starts only after this.
                Km_ScaleCommon.km_scalefun = new Km_ScaleFun();
                Km_ScaleCommon.km_scalefun.ScaleParm.IsKeepTaskBar = "1";
                // The driver may give its polling interval in milliseconds, otherwise 300; a
                // non-numeric value makes int.Parse throw.
                timer.Interval = ui.ContainsKey("Interval") ? int.Parse(ui["Interval"]) : 300;
                timer.Start();
            }
            string items = Path.Combine(Application.StartupPath, "ERPItems.json");
            // Without the file, ERPItems keeps what it held before.
            if (File.Exists(items))
            {
                Km_WmAceSetting.ERPItems = JsonConvert.DeserializeObject<List<LocalItemInfo>>(File.ReadAllText(items));
            }
            DataManager.LoadImagePath();
            // Like the till's item loader: every item gets a picture entry, new ones are saved.
            List<LocalItemInfo> added = Km_WmAceSetting.ERPItems.FindAll(i => !Km_WmAceSetting.ERPItemsPath.Exists(x => x.Itemno == i.ItemNo));
            foreach (LocalItemInfo i in added) Km_WmAceSetting.ERPItemsPath.Add(new ItemImaPath { Itemno = i.ItemNo, ItemName = i.ItemName, ImaPath = "" });
            // Saved only when something was added, so an unchanged list is not rewritten.
            if (added.Count > 0) DataManager.UpdateImagePath();
            // Started last so the engine's init sees the loaded item list.
            AiInit = Task.Factory.StartNew(() => AIScaleFactory.GetAiJob().Init());
        }

        /// <summary>One weighing tick: ask the scale, keep its answer in km_scalefun.</summary>
        public void ReadScale()
        {
            weightCalculateFactory.SendFirstCommandToScale(scaleType);
            Dictionary<string, string> d;
            weightCalculateFactory.GetScaleReturnParams(scaleType, out d);
            ScaleParm p = Km_ScaleCommon.km_scalefun.ScaleParm;
            // A missing key reads as an empty string through Get, never as an exception.
            p.Weight = Get(d, "Weight");
            p.Stable = Get(d, "IsStable");
            p.Zero = Get(d, "IsZero");
            p.NetWeight = Get(d, "IsSuttle");
            p.OverLoad = Get(d, "IsOverLoad");
            p.UnderLoad = Get(d, "IsBelowLoad");
            p.Retruns = weightCalculateFactory.Returns;
            lbWeight.Text = p.Weight + " kg";
            // Flags count as set only when they are the text "True".
            lbState.Text = (p.Stable == "True" ? "稳定" : "不稳定") + (p.Zero == "True" ? " 零位" : "") + (p.NetWeight == "True" ? " 净重" : "") + " " + Get(d, "ErrorMessage");
        }

        private static string Get(Dictionary<string, string> d, string key)
        {
            return d.ContainsKey(key) ? d[key] : "";
        }

        /// <summary>A stable load of at least WeigthToMatch opens recognition once per load.</summary>
        public void MatchOnStableWeight()
        {
            double w;
            // An unparsable weight stays 0 and so counts as an empty pan.
            double.TryParse(Km_ScaleCommon.km_scalefun.ScaleParm.Weight, out w);
            // Dropping below the threshold rearms recognition for the next load.
            if (w < Km_WmAceSetting.WeigthToMatch) { matched = false; return; }
            // ProductCode "NONE" turns recognition off; an unstable reading waits for a later
            // tick.
            if (matched || Km_WmAceSetting.ProductCode == "NONE" || Km_ScaleCommon.km_scalefun.ScaleParm.Stable != "True") return;
            matched = true;
            // The modal dialog still pumps messages, so the timer is stopped to keep ticks from
            // reading and matching meanwhile.
            timer.Stop();
            Km_WmAceSetting.dtBeginMatch = DateTime.Now;
            using (FrmAIMatch f = new FrmAIMatch())
            {
                f.ShowDialog(this);
                // Only OperRet 2 with a product code adds a sale line; any other result adds
                // nothing.
                if (f._rsp.OperRet == 2 && !string.IsNullOrEmpty(f._rsp.ProductCode))
                {
                    SaleCodes.Add(f._rsp.ProductCode);
                    LocalItemInfo item = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == f._rsp.ProductCode);
                    // The line shows the weight seen when matching began; an unknown code gives a
                    // blank name.
                    lstSale.Items.Add(f._rsp.ProductCode + "  " + item?.ItemName + "  " + w.ToString("0.000") + " kg");
                }
            }
            timer.Start();
        }

        /// <summary>The sale list printed through the scale's printer.</summary>
        private void PrintSale()
        {
            string xml = Path.Combine(Application.StartupPath, "ScalePrint.xml");
            // The file is rewritten on every print.
            using (StreamWriter sw = new StreamWriter(xml))
            {
                sw.WriteLine("<print>");
                // Escape keeps less-than signs, ampersands and quotes in item names from breaking
                // the XML.
                sw.WriteLine("<ele row=\"head\">" + System.Security.SecurityElement.Escape(lbWeight.Text) + "</ele>");
                foreach (object line in lstSale.Items) sw.WriteLine("<ele row=\"line\">" + System.Security.SecurityElement.Escape(line.ToString()) + "</ele>");
                sw.WriteLine("<ele row=\"br\"></ele></print>");
            }
            weightCalculateFactory.Print(scaleType, new Dictionary<string, string> { { "charWidth", "32" }, { "PrintXmlName", xml } }, "false");
        }

        public void StopTill()
        {
            // The timer stops before the scale closes so no tick reads a closed scale.
            timer.Stop();
            weightCalculateFactory.Close(scaleType);
            AIScaleFactory.GetAiJob().UnInit();
        }
    }
}
