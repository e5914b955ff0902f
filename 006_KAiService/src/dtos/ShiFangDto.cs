/*
 * Commands and replies for the ShiFang process. Each request carries an integer cmd taken from
 * ShiFangServerCMDType. Replies come back in ShiFangRequestDto, where status 0 means success and
 * data holds the typed payload. Several classes use lower-case property names, but the
 * JsonProperty attribute sets the key either way. ShiFangParam has no JSON attributes and only
 * carries setup values and the data service.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace K.AiService.dtos
{
    #region 激活
    /// <summary>
    /// The shop information is written under the data key, not under shopInfo.
    /// </summary>
    public class ShiFangActiveDto
    {
        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int cmd { get; set; }

        /// <summary>
        /// 店铺信息
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public ShiFangActiveShopInfo shopInfo { get; set; }
    }

    /// <summary>
    /// 店铺信息
    /// </summary>
    public class ShiFangActiveShopInfo
    {
        /// <summary>
        /// 商户信息
        /// </summary>
        [JsonProperty(PropertyName = "merchant")]
        public string Merchant { get; set; }
        /// <summary>
        /// 店铺名称
        /// </summary>
        [JsonProperty(PropertyName = "shopName")]
        public string ShopName { get; set; }
        /// <summary>
        /// 设备编号
        /// </summary>
        [JsonProperty(PropertyName = "posNo")]
        public string PosNo { get; set; }
        /// <summary>
        /// 激活码
        /// </summary>
        [JsonProperty(PropertyName = "license")]
        public string License { get; set; }
    }
    #endregion

    #region 学习数据导出
    /// <summary>
    /// 机器学习数据导出
    /// </summary>
    public class ShiFangAiLerningDataExportDto
    {
        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int cmd { get; set; }
        /// <summary>
        /// 导出到目录(目录中文件:sa sm sc...)
        /// </summary>
        [JsonProperty(PropertyName = "outputDir")]
        public string outputDir { get; set; }
    }
    #endregion

    #region 导入机器学习数据
    /// <summary>
    /// 导入机器学习数据
    /// </summary>
    public class ShiFangAiLerningDataImportDto
    {
        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int cmd { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        [JsonProperty(PropertyName = "file")]
        public string file { get; set; }
    }
    #endregion


    #region 删除学习数据
    /// <summary>
    /// Deletes learning data for a single product code per request, with the code sent as a string.
    /// </summary>
    public class ShiFangAiDeleteLerningDataDto
    {
        [JsonProperty(PropertyName = "cmd")]
        public int cmd { get; set; }
        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }
    }

    #endregion

    #region 成都识方管理
    /// <summary>
    /// The marked product goes under the data key, and RequestId is a string.
    /// </summary>
    public class ShiFangAiMarkDto
    {
        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int Cmd { get; set; }
        /// <summary>
        /// 请求ID
        /// </summary>
        [JsonProperty(PropertyName = "requestId")]
        public string RequestId { get; set; }
        /// <summary>
        /// 标注数据
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public ShiFangAiMatchingPlu Plu { get; set; }
    }
    #endregion

    #region 成都识方匹配

    /// <summary>
    /// TopK sets how many candidates to return, and the image is sent as a string under img.
    /// </summary>
    public class ShiFangAiMatchingDto
    {
        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int Cmd { get; set; }
        /// <summary>
        /// 返回结果数
        /// </summary>
        [JsonProperty(PropertyName = "topK")]
        public int TopK { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        [JsonProperty(PropertyName = "img")]
        public string Img { get; set; }
    }

    public class ShiFangAiMatchingPlu
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The image address is read from the lower-case key imageurl.
    /// </summary>
    public class ShiFangAiMatchImage
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        [JsonProperty(PropertyName = "imageurl")]
        public string Imageurl { get; set; }
    }
    #endregion

    /// <summary>
    /// Confidence arrives as a string, so comparing it to a threshold needs parsing by the caller.
    /// </summary>
    public class ShiFangDetectDto
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string ProductCode { get; set; }
        /// <summary>
        /// 商品检测可信度
        /// </summary>
        [JsonProperty(PropertyName = "confidence")]
        public string Confidence { get; set; }
    }

    #region 初始化
    /// <summary>
    /// 初始化
    /// </summary>
    public class ShiFangInitDto
    {
        /// <summary>
        /// 是否激活：0未激活, 1已激活
        /// </summary>
        [JsonProperty(PropertyName = "activated")]
        public int Activated { get; set; }

        /// <summary>
        /// 激活码
        /// </summary>
        [JsonProperty(PropertyName = "license")]
        public string License { get; set; }

        /// <summary>
        /// 店铺编号
        /// </summary>
        [JsonProperty(PropertyName = "storeNo")]
        public string StoreNo { get; set; }

        /// <summary>
        /// Maps the activation flag and the licence to 0, 1 or 2. Activated 0 gives 0, whatever the
        /// licence. Activated 1 with a licence starting "TRIL" gives 1, for example "TRIL123".
        /// Activated 1 with any other licence gives 2, and so does any other Activated value. When
        /// Activated is 1, License must not be null, because StartsWith is called on it.
        /// </summary>
        public int GetActiveState()
        {
            if (this.Activated == 0)
            {
                return 0;
            }
            else if (this.Activated == 1 && this.License.StartsWith("TRIL"))
            {
                return 1;
            }
            else if (this.Activated == 1 && !this.License.StartsWith("TRIL"))
            {
                return 2;
            }

            return 2;
        }
    }
    #endregion

    #region 激活查询
    /// <summary>
    /// State and RemainingDays are integers; no values for State are defined in this file.
    /// </summary>
    public class ShiFangLicenseQueryDto
    {
        [JsonProperty(PropertyName = "msg")]
        public string Msg { get; set; }

        /// <summary>
        /// 激活状态
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public int State { get; set; }

        /// <summary>
        /// 试用剩余天数
        /// </summary>
        [JsonProperty(PropertyName = "remainingDays")]
        public int RemainingDays { get; set; }
    }
    #endregion

    /// <summary>
    /// Setup values passed in code rather than sent as JSON: company, branch and POS names plus the
    /// data service.
    /// </summary>
    public class ShiFangParam
    {
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// POS机编码
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 数据服务接口
        /// </summary>
        public Service.IDataService DataService { get; set; }
    }

    #region POS信息
    /// <summary>
    /// Here Activated is a string, while ShiFangInitDto reads the same key as an integer, so the
    /// two shapes are not interchangeable.
    /// </summary>
    public class ShiFangPosInfo
    {
        /// <summary>
        /// 激活信息
        /// </summary>
        [JsonProperty(PropertyName = "activated")]
        public string Activated { get; set; }
        /// <summary>
        /// license
        /// </summary>
        [JsonProperty(PropertyName = "license")]
        public string License { get; set; }
        /// <summary>
        /// 店铺号
        /// </summary>
        [JsonProperty(PropertyName = "storeNo")]
        public string StoreNo { get; set; }
    }
    #endregion

    #region 预学习

    public class ShiFangPreLearningDataDto
    {
        public ShiFangPreLearningDataDto()
        {
            // Data starts empty so items can be added straight away, and it serializes as [] when
            // no items are given.
            this.Data = new List<PreLearningData>();
        }

        [JsonProperty(PropertyName = "cmd")]
        public int Cmd { get; set; }
        /// <summary>
        /// 是否重置
        /// </summary>
        [JsonProperty(PropertyName = "reset")]
        public bool Reset { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<PreLearningData> Data { get; set; }
    }

    /// <summary>
    /// One product for pre-learning, given by its name and code, both strings.
    /// </summary>
    public class PreLearningData
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }
    }

    #endregion

    #region 标准代理请求
    /// <summary>
    /// 标准代理请求
    /// </summary>
    public class ShiFangRequestDto<T>
    {
        /// <summary>
        /// 接口命令
        /// </summary>
        [JsonProperty(PropertyName = "cmd")]
        public int Cmd { get; set; }

        /// <summary>
        /// 状态 0, 成功 非0, 失败
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        /// <summary>
        /// 失败原因
        /// </summary>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// 请求ID
        /// </summary>
        [JsonProperty(PropertyName = "requestId")]
        public string RequestID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        [JsonProperty(PropertyName = "file")]
        public string File { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        [JsonProperty(PropertyName = "img")]
        public string Img { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }
    }
    #endregion

    /// <summary>
    /// These numbers are the values sent in cmd, and they are not consecutive, so each member must
    /// keep its explicit number. Renumbering a member or inserting one without a value would change
    /// what is sent.
    /// </summary>
    public enum ShiFangServerCMDType
    {
        INITAI = 100,
        WEIGHTCHANGED = 101,
        SHOWOPTIONWND = 103,
        RECOGNIZE = 200,
        CONFIRM = 201,
        ACTIVE = 202,
        ISACTIVE = 203,
        GETONEPIC = 204,
        REMOVEFEATURE = 207,
        DEACTIVATE = 208,
        INITCAMERA = 210,
        EXPORTFTDB = 211,
        IMPORTFTDB = 212,
        LEARN = 216,
        CLEAN = 217,
        CAMERALIST = 218,
        QUIT = 219,
        MATCHBASICMODEL = 220,
        BatchImageUrl = 224,
        QUERYLICENSESTATE = 228,
        FREETRIAL = 229
    }
}
