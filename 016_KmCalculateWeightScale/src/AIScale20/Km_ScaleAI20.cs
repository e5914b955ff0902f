namespace Km_CalculateWeightScale.AIScale20
{
    /// <summary>识别请求 (Km_ScaleAI_Base)</summary>
    public class Km_AIRequest
    {
    }

    /// <summary>识别结果 (Km_ScaleAI_Base)</summary>
    public class Km_AIResult
    {
    }

    /// <summary>
    /// AI 2.0 控制器 used by the AI 2.5 test form: PutItemInfo puts the two items that form
    /// shows (3020192, 3020193) into Km_WmAceSetting.ERPItems.
    /// </summary>
    public class Km_ScaleAI20
    {
        public void PutItemInfo()
        {
            foreach (string no in new[] { "3020192", "3020193" })
            {
                if (!Km_WmAceSetting.ERPItems.Exists(x => x.ItemNo == no))
                {
                    Km_WmAceSetting.ERPItems.Add(new LocalItemInfo { ItemNo = no, ItemSubno = no, ItemName = "测试商品" + no, SalePrice = 1, ItemType = 0, UnitName = "kg" });
                }
            }
        }
    }
}
